// The host's part: it makes the objects that the scripts of src/ look up by name, then runs frames
// from typed input, one line a frame (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Example {
	static Dictionary<GUIText, string> shown = new Dictionary<GUIText, string>();

	public static void Main (string[] args) {
		var size = (args.Length > 0 ? args[0] : "1920x1080").Split('x');
		Build(int.Parse(size[0]), int.Parse(size[1]), args.Length > 1 ? args[1] : "PC");
		// The first frame is shown before any input is read.
		Step("");
		string line;
		while (Engine.running && (line = Console.ReadLine()) != null) Step(line);
		Engine.End();
	}

	/// <summary>A prefab: an object outside the scene that Instantiate copies.</summary>
	static GameObject Prefab (string name) {
		var prefab = new GameObject(name, true);
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<Collider2D>();
		prefab.AddComponent<SpriteRenderer>();
		return prefab;
	}

	public static void Build (int width, int height, string model) {
		Engine.Clear();
		shown.Clear();
		Screen.width = width;
		Screen.height = height;
		SystemInfo.deviceModel = model;

		new GameObject("background").AddComponent<CameraZoom>();
		var bullet = Prefab("bullet");
		bullet.tag = "BulletTag";
		bullet.AddComponent<BulletScript>();
		var enemy = Prefab("Enemy");
		enemy.AddComponent<EnemyScript>();
		var enemyBullet = Prefab("EnemyBullet");
		enemyBullet.AddComponent<BulletEnemyScript>();

		var ship = new GameObject("spaceship");
		ship.transform.position = new Vector2(0, -2.5f);
		ship.AddComponent<Collider2D>();
		var move = ship.AddComponent<MoveScript>();
		move.bullet = bullet;
		move.googleAnalytics = ship.AddComponent<GoogleAnalyticsV3>();

		var spawner = new GameObject("spawner");
		spawner.transform.position = new Vector2(0, 5);
		var spawn = spawner.AddComponent<SpawnScript>();
		spawn.Enemy = enemy;
		spawn.EnemyBullet = enemyBullet;
		spawner.AddComponent<Renderer>().bounds.size = new Vector2(10f * width / height, 1);

		foreach (var name in new[] { "TotalScore", "StartGame", "Info", "Score" })
			new GameObject(name).AddComponent<GUIText>();
		GameObject.Find("Score").AddComponent<Score>();
		foreach (var name in new[] { "RightArrow", "LeftArrow", "Gun" }) {
			var button = new GameObject(name);
			button.AddComponent<SpriteRenderer>();
			button.AddComponent<Collider2D>();
		}
		GameObject.Find("Gun").AddComponent<AudioSource>();
		new GameObject("spawn").AddComponent<AudioSource>();
	}

	/// <summary>Runs one line of input: what is held down in its frames, repeated by a leading number.</summary>
	public static void Step (string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		int frames;
		if (words.Count > 0 && int.TryParse(words[0], out frames)) words.RemoveAt(0);
		else frames = 1;
		bool show = false;
		Input.keys.Clear();
		Input.mouseHeld = Input.touching = false;
		for (int i = 0; i < words.Count; i++) {
			if (words[i] == "click" || words[i] == "touch") {
				// A touch also raises the mouse button, as on a phone.
				Input.touching = words[i] == "touch";
				Input.mouseHeld = true;
				Input.mousePosition = new Vector2(float.Parse(words[++i]), float.Parse(words[++i]));
			}
			else if (words[i] == "suspend") Engine.Pause(true);
			else if (words[i] == "show") show = true;
			else if (Enum.TryParse(words[i], out KeyCode key)) Input.keys.Add(key);
		}
		for (int f = 0; f < frames && Engine.running; f++) {
			Engine.Frame();
			foreach (var text in Engine.All<GUIText>()) {
				var now = text.enabled ? text.text : "(hidden)";
				if (!shown.TryGetValue(text, out var was) || was != now) Console.WriteLine(text.name + ": " + now);
				shown[text] = now;
			}
		}
		if (show)
			foreach (var g in Engine.scene) Console.WriteLine(g.name + " " + g.transform.position);
	}
}
