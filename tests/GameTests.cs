using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, and plays it with typed input.</summary>
public class GameTests {

	public GameTests () {
		MoveScript.isPaused = true;
		MoveScript.isGameOver = false;
		Score.score = Score.highScore = 0;
		Globals.reset();
		Globals.isFireTv = false;
		PlayerPrefs.path = Path.GetTempFileName();
		Example.Build(1920, 1080, "PC");
		Example.Step("");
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

		Example.Step("click 100 100");
		Assert.False(MoveScript.isPaused);
		Assert.Null(Shown("StartGame"));
		Assert.Null(Shown("Info"));
	}
}
