// Plain stand-in for the Unity engine: only the members that src/ calls, and the host's frame loop
// (Engine) that sends the scripts their messages, 60 frames a second. It draws nothing and plays no
// sound; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		public override string ToString () { return name; }

		/// <summary>Copies a prefab with its components into the scene as "name(Clone)".</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			// The rotation argument is ignored and the copy gets no rotation, unlike Unity, which
			// gives the copy that rotation.
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			copy.transform.position = position;
			copy.transform.localScale = prefab.transform.localScale;
			foreach (var component in prefab.components) {
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj) { Engine.destroyed.Add((GameObject)obj); }
	}

	public class GameObject : Object {
		public string tag;
		public Transform transform;
		public List<Component> components = new List<Component>();

		/// <summary>An asset (a prefab) is not in the scene: Find does not see it and it gets no messages.</summary>
		public GameObject (string name, bool asset = false) {
			this.name = name;
			transform = new Transform { gameObject = this };
			if (!asset) Engine.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public static GameObject Find (string name) { return Engine.scene.Find(g => g.name == name); }
		/// <summary>
		/// A tag that no object carries gives an empty array, and a tag that is not defined does
		/// not throw, unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.scene.Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) { Engine.Resume(this, routine); }
		public void Invoke (string methodName, float time) { StartCoroutine(Later(methodName, time)); }
		IEnumerator Later (string methodName, float time) {
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public void Translate (Vector3 translation) { position += translation; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
	}

	/// <summary>A box of the given size, centred on the object.</summary>
	public class Collider2D : Component { public Vector2 size = new Vector2(1, 1); }

	public class Renderer : Component {
		public bool enabled = true, isVisible;
		public Bounds bounds = new Bounds { size = new Vector3(1, 1, 0) };
	}

	public class SpriteRenderer : Renderer {}

	public struct Bounds { public Vector3 size; }

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
	}

	/// <summary>
	/// Play does nothing in this stub, unlike Unity, which plays the source's clip.
	/// </summary>
	public class AudioSource : Behaviour { public void Play () {} }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator * (Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString () { return string.Format("({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString () { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// The float max is excluded here because NextDouble stays below 1, whereas Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf { public static int Min (int a, int b) { return Math.Min(a, b); } }

	/// <summary>Set by the host.</summary>
	public static class Screen { public static int width = 1920, height = 1080; }

	/// <summary>Set by the host.</summary>
	public static class SystemInfo { public static string deviceModel = "PC"; }

	public enum KeyCode { Space, LeftArrow, RightArrow, Escape, LeftShift, RightShift, JoystickButton0, JoystickButton1, JoystickButton2 }
	public enum DeviceOrientation { Portrait, LandscapeLeft }
	public enum TouchPhase { Began, Stationary }
	public struct Touch { public Vector2 position; public TouchPhase phase; }

	/// <summary>The host sets what is held in a frame; the last frame's is kept for the Down calls.</summary>
	public static class Input {
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool mouseHeld, touching;
		public static Vector3 mousePosition;
		static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static bool lastMouseHeld, lastTouching;

		public static bool GetKey (KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyDown (string name) { return GetKeyDown(Enum.Parse<KeyCode>(name, true)); }
		/// <summary>
		/// The axis name is ignored and the value jumps straight to -1, 0 or 1 from the arrow keys,
		/// unlike Unity's named and smoothed axes.
		/// </summary>
		public static float GetAxis (string axisName) { return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0); }
		/// <summary>
		/// The button number is ignored and any click counts, unlike Unity, which tells the left,
		/// right and middle buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return mouseHeld && !lastMouseHeld; }
		public static Touch[] touches {
			// This gives at most one touch, at the mouse position, in phase Began or Stationary
			// only, whereas Unity also reports Moved and Ended.
			get { return touching ? new[] { new Touch { position = mousePosition, phase = lastTouching ? TouchPhase.Stationary : TouchPhase.Began } } : new Touch[0]; }
		}
		public static DeviceOrientation deviceOrientation {
			// Here the orientation follows the screen's shape, unlike Unity, which reads the
			// device's own orientation.
			get { return Screen.height > Screen.width ? DeviceOrientation.Portrait : DeviceOrientation.LandscapeLeft; }
		}
		public static void NextFrame () {
			lastKeys = new HashSet<KeyCode>(keys);
			lastMouseHeld = mouseHeld;
			lastTouching = touching;
		}
	}

	/// <summary>Orthographic, half-height 5 world units, centred on 0,0; screen points in pixels from the bottom left.</summary>
	public class Camera {
		public static Camera main = new Camera();
		public float orthographicSize = 5;
		float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }
		public Vector3 WorldToScreenPoint (Vector3 p) { return new Vector3(p.x * pixelsPerUnit + Screen.width / 2f, p.y * pixelsPerUnit + Screen.height / 2f, 0); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return new Vector3((p.x - Screen.width / 2f) / pixelsPerUnit, (p.y - Screen.height / 2f) / pixelsPerUnit, 0); }
	}

	public struct RaycastHit2D { public Collider2D collider; }

	public static class Physics2D {
		/// <summary>The collider under the point.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			// The direction is ignored, and only the first collider whose box holds the origin is
			// found, while Unity casts a ray along the direction.
			return new RaycastHit2D { collider = Engine.All<Collider2D>().FirstOrDefault(c => Engine.Overlap(c.transform.position, c.size, origin, Vector2.zero)) };
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void DrawLine (Vector3 start, Vector3 end) {}
	}

	/// <summary>
	/// Quit only clears the running flag, which stops the host's loop, whereas Unity closes the
	/// player.
	/// </summary>
	public static class Application { public static void Quit () { Engine.running = false; } }

	/// <summary>Kept as key=value lines in the file at path (PLAYERPREFS, or playerprefs.txt).</summary>
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		static Dictionary<string, int> unsaved;
		static Dictionary<string, int> Load () {
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}
		public static int GetInt (string key, int defaultValue) { return (unsaved ?? Load()).TryGetValue(key, out var value) ? value : defaultValue; }
		public static void SetInt (string key, int value) { (unsaved ??= Load())[key] = value; }
		public static void Save () {
			File.WriteAllLines(path, (unsaved ?? Load()).Select(p => p.Key + "=" + p.Value));
			unsaved = null;
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class UnityException : Exception {}

	/// <summary>The host's side: the scene, its clock and the frame loop.</summary>
	public static class Engine {
		public const float deltaTime = 1 / 60f;
		public static List<GameObject> scene = new List<GameObject>();
		public static HashSet<GameObject> destroyed = new HashSet<GameObject>();
		public static bool running = true;
		public static double time;
		static List<(MonoBehaviour owner, IEnumerator routine, double at)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Empties the scene for a new start.</summary>
		public static void Clear () {
			scene.Clear(); destroyed.Clear(); coroutines.Clear(); started.Clear(); overlapping.Clear();
			time = 0;
			running = true;
			Input.keys.Clear();
			Input.mouseHeld = Input.touching = false;
			Input.NextFrame();
		}

		public static List<T> All<T> () { return scene.SelectMany(g => g.components.OfType<T>()).ToList(); }

		/// <summary>Sends a message by name to the object's scripts, private methods included.</summary>
		public static void Send (GameObject target, string message, params object[] args) {
			foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
				Call(script, message, args);
		}
		public static void Call (MonoBehaviour script, string message, params object[] args) {
			script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
		}

		public static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>Whether two boxes, given by centre and size, overlap or touch.</summary>
		public static bool Overlap (Vector2 a, Vector2 aSize, Vector2 b, Vector2 bSize) {
			return Math.Abs(a.x - b.x) * 2 <= aSize.x + bSize.x && Math.Abs(a.y - b.y) * 2 <= aSize.y + bSize.y;
		}

		public static void Pause (bool paused) {
			foreach (var g in scene.ToList()) Send(g, "OnApplicationPause", paused);
		}

		public static void Frame () {
			// Start and Update go to every script whether enabled or not, and no Awake is sent,
			// whereas Unity sends Awake first and skips Start and Update for disabled scripts.
			foreach (var script in All<MonoBehaviour>())
				if (started.Add(script)) Call(script, "Start");

			// Physics: bodies move, and boxes that begin to overlap, one with a body, trigger.
			foreach (var body in All<Rigidbody2D>())
				body.transform.position += body.velocity * deltaTime;
			var colliders = All<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.rigidbody2D != null || b.rigidbody2D != null) && Overlap(a.transform.position, a.size, b.transform.position, b.size) && now.Add((a, b)) && !overlapping.Contains((a, b))) {
						Send(a.gameObject, "OnTriggerEnter2D", b);
						Send(b.gameObject, "OnTriggerEnter2D", a);
					}
				}
			overlapping = now;

			foreach (var script in All<MonoBehaviour>())
				if (started.Contains(script)) Call(script, "Update");

			// Coroutines (and so Invokes) that are due, give or take a rounding error, run after Update.
			const double early = 1e-4;
			foreach (var c in coroutines.Where(c => c.at <= time + early).ToList()) {
				coroutines.Remove(c);
				Resume(c.owner, c.routine);
			}

			float halfHeight = Camera.main.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
			foreach (var r in All<Renderer>()) {
				bool visible = r.enabled && Overlap(r.transform.position, r.bounds.size, Vector2.zero, new Vector2(2 * halfWidth, 2 * halfHeight));
				if (r.isVisible && !visible) Send(r.gameObject, "OnBecameInvisible");
				r.isVisible = visible;
			}

			Flush();
			Input.NextFrame();
			time += deltaTime;
		}

		/// <summary>Destroys the whole scene, as at quitting.</summary>
		public static void End () {
			destroyed.UnionWith(scene);
			Flush();
		}

		static void Flush () {
			foreach (var g in destroyed.ToList())
				if (scene.Remove(g)) {
					Send(g, "OnDestroy");
					coroutines.RemoveAll(c => c.owner.gameObject == g);
				}
			destroyed.Clear();
		}
	}
}
