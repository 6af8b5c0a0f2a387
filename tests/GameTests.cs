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
	System.IO.StringWriter printed = new StringWriter();

	public GameTests () {
		System.Console.SetOut(printed);
		MoveScript.isPaused = true;
		MoveScript.isGameOver = false;
		Score.score = Score.highScore = 0;
		Globals.reset();
		Globals.isFireTv = false;
		PlayerPrefs.path = Path.GetTempFileName();
		Example.Build(1920, 1080, "PC");
		Example.Step("");
		spawner = GameObject.Find("spawner").GetComponent<SpawnScript>();
	}

	/// <summary>Starts play from the start screen (or goes on from a game over to it).</summary>
	static void Click () {
		Example.Step("");
		Example.Step("click 1 1");
	}

	/// <summary>Drops a copy of a prefab at a point and runs a frame.</summary>
	static GameObject Drop (GameObject prefab, Vector2 at) {
		var copy = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
		Example.Step("");
		return copy;
	}

	static Vector3 Ship { get { return GameObject.Find("spaceship").transform.position; } }

	/// <summary>Out of the enemies' way, for tests that play for long.</summary>
	static void ShipAway () { GameObject.Find("spaceship").transform.position = new Vector2(0, -100); }

	/// <summary>Frames between the next two enemies to spawn.</summary>
	static int SpawnGap () {
		var seen = new HashSet<GameObject>(Engine.scene);
		var spawned = new List<int>();
		for (int frame = 0; frame < 300 && spawned.Count < 2; frame++) {
			Example.Step("");
			if (Engine.scene.Any(g => g.name == "Enemy(Clone)" && seen.Add(g))) spawned.Add(frame);
		}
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

		printed.GetStringBuilder().Clear();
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
}
