/*
 * Plays the game through the example host in xUnit tests. Each test's constructor resets the
 * scripts' statics and the prefs file, builds the 1920x1080 PC scene and runs its first frame. The
 * test then feeds typed lines to Example.Step and checks the scene, the shown texts and the
 * statics. Console output is captured in printed, so Debug.Log lines such as the leaderboard ones
 * can be asserted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, and plays it with typed input.</summary>
public class GameTests {

	SpawnScript spawner;
	StringWriter printed = new StringWriter();

	public GameTests () {
		// Debug.Log and the host both write to Console, so the stubs' leaderboard and achievement
		// lines land in printed.
		System.Console.SetOut(printed);
		// Build clears only the engine and the host's shown texts, so the scripts' static fields
		// are reset here by hand before each test.
		MoveScript.isPaused = true;
		MoveScript.isGameOver = false;
		Score.score = Score.highScore = 0;
		Globals.reset();
		Globals.isFireTv = false;
		// The prefs file lives in the temp folder and is deleted first, so each test starts with
		// no saved high score and the working folder's file is left alone.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "space-shooter-test-prefs.txt");
		File.Delete(PlayerPrefs.path);
		Example.Build(1920, 1080, "PC");
		Example.Step("");
		spawner = GameObject.Find("spawner").GetComponent<SpawnScript>();
	}

	/// <summary>Starts play from the start screen (or goes on from a game over to it).</summary>
	static void Click () {
		// The empty frame releases any button held by the previous line; without it, a click right
		// after a click would count as still held, and GetMouseButtonDown would not fire.
		Example.Step("");
		Example.Step("click 1 1");
	}

	/// <summary>Drops a copy of a prefab at a point and runs a frame.</summary>
	static GameObject Drop (GameObject prefab, Vector2 at) {
		var copy = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
		// One frame lets the copy's scripts get Start and lets the overlap check send
		// OnTriggerEnter2D.
		Example.Step("");
		return copy;
	}

	static Vector3 Ship { get { return GameObject.Find("spaceship").transform.position; } }

	/// <summary>Out of the enemies' way, for tests that play for long.</summary>
	static void ShipAway () { GameObject.Find("spaceship").transform.position = new Vector2(0, -100); }

	/// <summary>Frames between the next two enemies to spawn.</summary>
	static int SpawnGap () {
		// Objects already in the scene count as seen, so only enemies spawned during the loop are
		// recorded.
		var seen = new HashSet<GameObject>(Engine.scene);
		var spawned = new List<int>();
		for (int frame = 0; frame < 300 && spawned.Count < 2; frame++) {
			Example.Step("");
			if (Engine.scene.Any(g => g.name == "Enemy(Clone)" && seen.Add(g))) spawned.Add(frame);
		}
		// At 60 frames a second, a gap of 60 is one second; if fewer than two enemies appear
		// within 300 frames, spawned[1] throws and the test fails.
		return spawned[1] - spawned[0];
	}

	static string Shown (string name) {
		var text = GameObject.Find(name).guiText;
		return text.enabled ? text.text : null;
	}

	[Fact]
	public void StartScreenShowsUntilAClickStartsPlay () {
		Assert.Equal("Start Game", Shown("StartGame"));
		Assert.Equal("Touch to Continue, Back to Exit Game.", Shown("Info"));
		Assert.True(MoveScript.isPaused);
		Assert.True(GameObject.Find("Gun").GetComponent<SpriteRenderer>().enabled);

		Example.Step("click 100 100");
		Assert.False(MoveScript.isPaused);
		Assert.Null(Shown("StartGame"));
		Assert.Null(Shown("Info"));
	}

	[Fact]
	public void GameOverSubmitsTheScoreAndOnlyANewHighScoreGivesTheAchievement () {
		Click();
		Score.AddPoint();
		Drop(spawner.Enemy, Ship);
		Assert.Contains("Leaderboard DEEPS_SPCESHOT_L_1: 1", printed.ToString());
		Assert.Contains("Achievement DEEP_SPACESHOT_A_HS: 100%", printed.ToString());

		// Emptied so the second game's checks see only its own lines.
		printed.GetStringBuilder().Clear();
		// The first click goes from the game over screen to the start screen, and the second
		// starts play.
		Click();
		Click();
		Drop(spawner.Enemy, Ship);
		Assert.Contains("Leaderboard DEEPS_SPCESHOT_L_1: 0", printed.ToString());
		Assert.DoesNotContain("Achievement", printed.ToString());
	}

	[Fact]
	public void AFireTvModelHidesTheButtonsAndShowsTheRemoteText () {
		Example.Build(1920, 1080, "Amazon AFTM");
		Example.Step("");
		foreach (var name in new[] { "RightArrow", "LeftArrow", "Gun" })
			Assert.False(GameObject.Find(name).GetComponent<SpriteRenderer>().enabled);
		Assert.StartsWith("Press D-Pad Center or A button to Continue", Shown("Info"));

		Example.Step("JoystickButton0");
		Assert.False(MoveScript.isPaused);
	}

	[Fact]
	public void EnemiesComeFasterAfter10PointsAndAtTheStartPaceAfterAGameOver () {
		ShipAway();
		Click();
		Assert.Equal(60, SpawnGap());
		for (int point = 0; point < 10; point++) Score.AddPoint();
		Assert.True(SpawnGap() < 60);

		Drop(spawner.Enemy, Ship);
		Click();
		Click();
		Assert.Equal(60, SpawnGap());
	}

	[Fact]
	public void ArrowKeysAndOnScreenArrowsMoveTheShipUpTo20PixelsFromTheEdges () {
		Object.Destroy(spawner.gameObject);
		Click();
		float x = Ship.x;
		Example.Step("RightArrow");
		Example.Step("JoystickButton1");
		// 0.26 is two frames of 0.13, one frame on each key.
		Assert.Equal(x + 0.26f, Ship.x, 3);
		Example.Step("LeftArrow");
		Example.Step("JoystickButton2");
		Assert.Equal(x, Ship.x, 3);
		// A held touch moves every frame; its first frame also raises a click, so it moves twice.
		Example.Step("3 touch 1715 165");
		Assert.Equal(x + 0.52f, Ship.x, 3);
		Example.Step("");
		Example.Step("click 1571 165");
		Assert.Equal(x + 0.39f, Ship.x, 3);

		Example.Step("200 RightArrow");
		// At 1080 pixels high there are 108 pixels per unit, so screen x is world x times 108 plus
		// 960; the ship is expected to stop between 5 and 20 pixels short of each edge.
		Assert.InRange(Camera.main.WorldToScreenPoint(Ship).x, 1900, 1915);
		Example.Step("200 LeftArrow");
		Assert.InRange(Camera.main.WorldToScreenPoint(Ship).x, 5, 20);
	}

	[Fact]
	public void SpaceRightShiftAAndTheGunFireBulletsThatRiseExceptWhilePausedUpToTheCountAfterACooldown () {
		Object.Destroy(spawner.gameObject);
		Click();
		Example.Step("Space");
		var bullet = GameObject.Find("bullet(Clone)").transform;
		float y = bullet.position.y;
		Example.Step("RightShift");
		Assert.True(bullet.position.y > y);
		Example.Step("Escape");
		y = bullet.position.y;
		Example.Step("10");
		Assert.Equal(y, bullet.position.y);
		Click();
		Assert.Single(GameObject.FindGameObjectsWithTag("BulletTag"));

		var fires = new[] { "RightShift", "JoystickButton0", "click 223 110", "Space", "Space" };
		for (int fire = 0; fire < fires.Length; fire++) {
			// With 12 frames between shots the cooldown passes, so the count is expected to grow
			// by one per shot (2 after the first) until it stops at Globals.bulletCount.
			Example.Step("12");
			Example.Step(fires[fire]);
			Assert.Equal(System.Math.Min(fire + 2, Globals.bulletCount), GameObject.FindGameObjectsWithTag("BulletTag").Length);
		}
		Example.Step("90");
		Assert.Empty(GameObject.FindGameObjectsWithTag("BulletTag"));
	}

	[Fact]
	public void EnemiesSpawnOnlyInPlayAcrossTheTopAndFallUntilPausedOrOutOfView () {
		ShipAway();
		Example.Step("100");
		Assert.DoesNotContain(Engine.scene, g => g.name == "Enemy(Clone)");
		Click();
		Example.Step("60");
		var enemy = GameObject.Find("Enemy(Clone)").transform;
		// The spawner's bounds are 10 * 1920 / 1080, about 17.78 units wide, so spawns are
		// expected within about 8.89 of the centre.
		Assert.InRange(enemy.position.x, -8.9f, 8.9f);
		float y = enemy.position.y;
		Example.Step("");
		// Velocity is added times 1/60 each frame, so one frame moves the enemy by enemySpeed /
		// 60.
		Assert.Equal(y + Globals.enemySpeed / 60f, enemy.position.y, 3);

		// The shot is dropped at 3,0 and the ship sits at 0,-2.5, so their 1x1 boxes do not
		// overlap.
		var shot = Drop(spawner.EnemyBullet, new Vector2(3, 0));
		Example.Step("Escape");
		y = enemy.position.y;
		float shotY = shot.transform.position.y;
		Example.Step("10");
		Assert.Equal(y, enemy.position.y);
		Assert.Equal(shotY, shot.transform.position.y);

		Click();
		// The 120 frames (two seconds) are expected to take both the enemy and the shot out of the
		// scene.
		Example.Step("120");
		Assert.DoesNotContain(enemy.gameObject, Engine.scene);
		Assert.DoesNotContain(shot, Engine.scene);
	}

	[Fact]
	public void ABulletRemovesAnEnemyForAPointAndAnEnemyShotForNone () {
		Click();
		Example.Step("Space");
		// Dropped 3 units above the ship, in the path of the bullet fired a frame earlier.
		var enemy = Drop(spawner.Enemy, new Vector2(Ship.x, Ship.y + 3));
		Example.Step("12");
		Assert.Empty(GameObject.FindGameObjectsWithTag("BulletTag"));
		Assert.DoesNotContain(enemy, Engine.scene);
		Assert.Equal("Score: 1\nHigh Score: 1", Shown("Score"));

		Example.Step("Space");
		var shot = Drop(spawner.EnemyBullet, new Vector2(Ship.x, Ship.y + 3));
		Example.Step("12");
		Assert.Empty(GameObject.FindGameObjectsWithTag("BulletTag"));
		Assert.DoesNotContain(shot, Engine.scene);
		Assert.Equal(1, Score.score);
	}

	[Fact]
	public void TenPointsStepUpTheDifficultyAndBringEnemyShotsThatAreSureFrom50 () {
		ShipAway();
		Click();
		for (int point = 0; point < 9; point++) Score.AddPoint();
		// Nine points leave the starting values; the tenth is expected to raise each by one step.
		Assert.Equal((5, 6, -5), (Globals.bulletCount, Globals.spaceSpeed, Globals.enemySpeed));
		Example.Step("130");
		Assert.DoesNotContain(Engine.scene, g => g.name == "EnemyBullet(Clone)");

		Score.AddPoint();
		Assert.Equal((6, 7, -6), (Globals.bulletCount, Globals.spaceSpeed, Globals.enemySpeed));
		Score.score = 50;
		Example.Step("60");
		Assert.Contains(Engine.scene, g => g.name == "EnemyBullet(Clone)");
	}

	[Fact]
	public void AnEnemyOrAShotOnTheShipEndsTheGameWithTheDifficultyResetAndAClickGoesToTheStart () {
		Click();
		for (int point = 0; point < 10; point++) Score.AddPoint();
		Drop(spawner.Enemy, Ship);
		Assert.Equal("Game Over", Shown("StartGame"));
		Assert.Equal("New High Score : 10", Shown("TotalScore"));
		// Game over is expected to put the values back to where nine points left them, with
		// SpanTime at 1.
		Assert.Equal((5, 6, -5, 1f), (Globals.bulletCount, Globals.spaceSpeed, Globals.enemySpeed, Globals.SpanTime));

		Click();
		Assert.Equal("Start Game", Shown("StartGame"));
		Assert.Equal("Score: 0\nHigh Score: 10", Shown("Score"));
		Click();
		Score.AddPoint();
		Drop(spawner.EnemyBullet, Ship);
		Assert.Equal("Score : 1", Shown("TotalScore"));
	}

	[Fact]
	public void EscapeLeftShiftOrSuspendingPausesPlayAClickResumesAndEscapeThenQuits () {
		Example.Step("suspend");
		Assert.Equal("Start Game", Shown("StartGame"));
		Click();
		foreach (var pause in new[] { "Escape", "LeftShift", "suspend" }) {
			Example.Step(pause);
			Assert.Equal("Game Paused", Shown("StartGame"));
			Click();
			Assert.False(MoveScript.isPaused);
		}
		Example.Step("Escape");
		Example.Step("");
		// The empty frame before this one releases Escape, so this press is a new key-down.
		Example.Step("Escape");
		Assert.False(Engine.running);
	}

	[Fact]
	public void TheHighScoreIsKeptForTheNextStart () {
		Click();
		for (int point = 0; point < 3; point++) Score.AddPoint();
		// End destroys the scene, and highScore is then zeroed, so only the saved prefs file can
		// bring back the 3.
		Engine.End();
		Score.highScore = 0;
		Example.Build(1920, 1080, "PC");
		Example.Step("");
		Assert.Equal("Score: 0\nHigh Score: 3", Shown("Score"));
	}

	[Fact]
	public void TheBackgroundGrowsEverySecondFrameAndReturnsAfter200 () {
		var background = GameObject.Find("background").transform;
		Example.Step("");
		Assert.Equal(1.01f, background.localScale.x, 3);
		Example.Step("198");
		Assert.Equal(2f, background.localScale.x, 3);
		Example.Step("");
		Assert.Equal(1f, background.localScale.x, 3);
	}
}
