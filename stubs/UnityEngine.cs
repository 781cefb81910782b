// Stand-in for the Unity engine (Unity 4 API), not Unity itself: it runs the scripts headless
// in frames of 0.02 s, with only the members that they and the start call. Host is the start's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public sealed class SerializeField : Attribute {}

public enum KeyCode { Escape }

public static class SleepTimeout { public const int NeverSleep = -1; }

public struct Vector2 {
	public float x, y;
	public Vector2 (float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion {
	public static Quaternion identity => new Quaternion ();
	/// <summary>
	/// Any angles give the identity rotation in this stub, whereas Unity builds the rotation they
	/// describe.
	/// </summary>
	public static Quaternion Euler (float x, float y, float z) => identity;
}

public struct LayerMask {
	public int value;
	public static implicit operator int (LayerMask mask) => mask.value;
	public static implicit operator LayerMask (int value) => new LayerMask { value = value };
}

#pragma warning disable 660, 661
public class Object {
	internal bool destroyed;

	public virtual string name { get; set; }

	// A destroyed object counts as null, as in Unity.
	static bool Gone (Object o) => o is null || o.destroyed;
	public static implicit operator bool (Object o) => !Gone (o);
	public static bool operator == (Object a, Object b) => Gone (a) ? Gone (b) : ReferenceEquals (a, b);
	public static bool operator != (Object a, Object b) => !(a == b);

	public static void Destroy (Object obj) => Destroy (obj, 0);
	public static void Destroy (Object obj, float t) => Host.destroys.Add ((Host.Owner (obj), Host.time + t));

	public static Object Instantiate (Object original) => Instantiate (original, Host.Owner (original).transform.position, Quaternion.identity);

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject source = Host.Owner (original);
		GameObject copy = source.Clone (null);
		copy.name = source.name + "(Clone)";
		copy.transform.position = position;
		Host.Wake (() => Host.Add (copy));
		return original is GameObject ? copy : copy.components[source.components.IndexOf ((Component)original)];
	}

	public static void DontDestroyOnLoad (Object target) => Host.Owner (target).kept = true;

	internal Object Copy () => (Object)MemberwiseClone ();
}

public class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	internal bool kept;
	internal List<Component> components = new ();

	// Made while a level is built, it is in that scene; made before, it is a prefab.
	public GameObject (string name) {
		this.name = name;
		AddComponent<Transform> ();
		if (Host.loading)
			Host.scene.Add (this);
	}

	public Transform transform => (Transform)components[0];

	public T AddComponent<T> () where T : Component, new () {
		T component = new T ();
		component.gameObject = this;
		components.Add (component);
		if (component is MonoBehaviour)
			Host.scripts.Add (typeof (T));
		return component;
	}

	public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

	public static GameObject Find (string name) => Host.scene.FirstOrDefault (o => o.name == name);

	// A member-wise copy of the object, its components and its children.
	internal GameObject Clone (Transform parent) {
		GameObject copy = (GameObject)Copy ();
		copy.components = components.Select (c => c.CopyFor (copy)).ToList ();
		copy.transform.parent = parent;
		foreach (Transform child in transform.children)
			child.gameObject.Clone (copy.transform);
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject;

	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public Transform transform => gameObject.transform;
	public Rigidbody2D rigidbody2D => gameObject.GetComponent<Rigidbody2D> ();
	public AudioSource audio => gameObject.GetComponent<AudioSource> ();
	public GUIText guiText => gameObject.GetComponent<GUIText> ();

	internal virtual Component CopyFor (GameObject owner) {
		Component copy = (Component)Copy ();
		copy.gameObject = owner;
		return copy;
	}
}

public class Transform : Component {
	Transform parentTransform;
	internal List<Transform> children = new ();
	public Vector3 localPosition;

	public Transform parent {
		get { return parentTransform; }
		set {
			parentTransform = value;
			if (value != null)
				value.children.Add (this);
		}
	}

	// Children follow their parent.
	public Vector3 position {
		// Only the parent's offset is added here, while Unity also applies the parent's rotation
		// and scale.
		get { return parent != null ? parent.position + localPosition : localPosition; }
		set { localPosition = parent != null ? value - parent.position : value; }
	}

	internal override Component CopyFor (GameObject owner) {
		Transform copy = (Transform)base.CopyFor (owner);
		copy.children = new ();
		return copy;
	}
}

public class MonoBehaviour : Component {
	internal bool started;

	public void StartCoroutine (IEnumerator routine) => Host.Resume (this, routine);

	public static void print (object message) => Host.Print (message.ToString ());
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds (float seconds) => this.seconds = seconds;
}

public class Rigidbody2D : Component {
	public Vector2 velocity;
	public float gravityScale = 1;
	public float mass = 1;

	public void AddForce (Vector2 force) {
		velocity.x += force.x / mass * Host.frame;
		velocity.y += force.y / mass * Host.frame;
	}
}

public class Collider2D : Component {
	public bool isTrigger;
}

public class BoxCollider2D : Collider2D {
	public Vector2 size = new Vector2 (1, 1);
}

public static class Physics2D {
	public static Collider2D OverlapPoint (Vector2 point) => OverlapCircle (point, 0, -1);

	public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
		return Host.All<BoxCollider2D> ().FirstOrDefault (b => ((1 << b.gameObject.layer) & layerMask) != 0 && Host.Distance (b, point) <= radius);
	}
}

public class Camera : Component {
	public float orthographicSize = 5;

	public static Camera main => Host.scene.Where (o => o.tag == "MainCamera").Select (o => o.GetComponent<Camera> ()).FirstOrDefault ();

	public Vector3 ScreenToWorldPoint (Vector3 position) {
		float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
		Vector3 c = transform.position;
		return new Vector3 (c.x + (position.x / Screen.width - 0.5f) * width, c.y + (position.y / Screen.height - 0.5f) * height, c.z + position.z);
	}
}

public static class Screen {
	/// <summary>
	/// These are plain writable fields so the start's "screen" command can set them; in Unity they
	/// are read-only.
	/// </summary>
	public static int width = 1920, height = 1080, sleepTimeout;
}

// The pointer: a tap is one frame of button 0 down and held, and one touch.
public static class Input {
	internal static bool down, held;
	internal static HashSet<string> keys = new ();

	public static Vector3 mousePosition { get; internal set; }
	public static int touchCount => held ? 1 : 0;
	public static bool GetMouseButtonDown (int button) => down;
	public static bool GetMouseButton (int button) => held;
	public static bool GetKey (string name) => keys.Contains (name);
	public static bool GetKey (KeyCode key) => GetKey (key.ToString ().ToLower ());
}

public static class Time {
	public static float timeScale = 1;
	/// <summary>
	/// Every frame lasts exactly 0.02 s scaled by timeScale, so a timeScale of 0 gives 0, unlike
	/// Unity's measured frame time.
	/// </summary>
	public static float deltaTime => Host.frame * timeScale;
}

public static class Random {
	static System.Random generator = new System.Random ();
	public static int seed { set { generator = new System.Random (value); } }
	public static int Range (int min, int max) => generator.Next (min, max);
}

public static class Application {
	public static string loadedLevelName { get; internal set; }

	/// <summary>
	/// The level is swapped at the start of the next Frame, not at once.
	/// </summary>
	public static void LoadLevel (string name) => Host.pending = name;

	public static void Quit () {
		Host.Print ("quit");
		Host.quit = true;
	}
}

// Kept in PlayerPrefs.txt in the working folder, or in the file that PLAYERPREFS names.
public static class PlayerPrefs {
	static Dictionary<string, string> values;
	static string path;

	internal static void Load () {
		path = Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "PlayerPrefs.txt";
		values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=', 2)).ToDictionary (p => p[0], p => p[1]) : new ();
	}

	public static string GetString (string key) => values.GetValueOrDefault (key, "");

	public static void SetString (string key, string value) {
		values[key] = value;
		// The whole file is rewritten on every set, whereas Unity writes its preferences on quit
		// or on PlayerPrefs.Save.
		File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
	}

	public static int GetInt (string key) => int.TryParse (GetString (key), out int value) ? value : 0;

	public static void SetInt (string key, int value) => SetString (key, value.ToString ());
}

public static class AudioListener {
	public static float volume = 1;
}

public class AudioClip : Object {}

public class AudioSource : Component {
	/// <summary>
	/// Only prints the clip name, even when AudioListener.volume is 0, while Unity would play the
	/// clip at the listener's volume.
	/// </summary>
	public void PlayOneShot (AudioClip clip) => Host.Print ("sound " + clip.name);
}

public class Sprite : Object {}

public class SpriteRenderer : Component {
	Sprite shown;
	bool on = true;

	public Sprite sprite {
		get { return shown; }
		set { if (value != shown) Host.Show (name + " sprite " + value.name); shown = value; }
	}

	public bool enabled {
		get { return on; }
		set { if (value != on) Host.Show (name + (value ? " shown" : " hidden")); on = value; }
	}
}

public class GUIText : Component {
	string shown;

	public string text {
		get { return shown; }
		set { if (value != shown) Host.Show (name + ": " + value); shown = value; }
	}
}

public class ParticleSystem : Component {
	public float startLifetime = 1;
}

public static class Debug {
	public static void LogError (object message) => Host.Print (message.ToString ());
}

// The start registers the levels' builders, feeds input and runs the frames; what a player
// would see or hear is printed, one line each.
public static class Host {
	public const float frame = 0.02f;
	public static Dictionary<string, Action> levels = new ();
	public static bool quit;

	internal static bool loading;
	internal static double time;
	internal static string pending;
	internal static List<GameObject> scene = new ();
	internal static List<(GameObject obj, double due)> destroys = new ();
	internal static HashSet<Type> scripts = new ();
	static List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new ();
	static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new ();

	// A new run: the scripts' static fields back to their defaults too.
	public static void Reset () {
		foreach (Type type in scripts)
			foreach (FieldInfo f in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue (null, null);
		scene.Clear ();
		destroys.Clear ();
		routines.Clear ();
		quit = false;
		pending = Application.loadedLevelName = null;
		time = 0;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Screen.width = 1920;
		Screen.height = 1080;
		Random.seed = Environment.TickCount;
		ChartboostAndroid.started = false;
		ChartboostAndroid.cached.Clear ();
		PlayerPrefs.Load ();
	}

	public static void Run (float seconds) {
		// The time is rounded to whole frames: 0.1 s gives 5 frames and 0.3 s gives 15.
		for (int i = (int)Math.Round (seconds / frame); i > 0 && !quit; i--)
			Frame ();
	}

	public static void Tap (Vector3 position) {
		Input.mousePosition = position;
		Input.down = Input.held = true;
		Run (frame);
		Input.down = Input.held = false;
	}

	public static void Hold (string key, float seconds) {
		Input.keys.Add (key);
		Run (seconds);
		Input.keys.Remove (key);
	}

	// The stand-in's screen.
	public static void Look () {
		Print ("look: scene " + Application.loadedLevelName + ", time " + Number (time) + " s");
		foreach (GameObject o in scene.Where (o => o.transform.parent == null))
			Print (o.name + " at " + Number (o.transform.position.x) + ", " + Number (o.transform.position.y));
	}

	static string Number (double value) => value.ToString ("0.00", CultureInfo.InvariantCulture);

	static void Frame () {
		if (pending != null)
			Load ();
		foreach (MonoBehaviour b in All<MonoBehaviour> ().Where (b => !b.started)) {
			b.started = true;
			Send (b, "Start");
		}
		// A timeScale of 0 skips FixedUpdate and physics, as in Unity, but Update still runs every
		// frame.
		if (Time.timeScale > 0) {
			Call ("FixedUpdate");
			Step ();
		}
		Call ("Update");
		foreach (var r in routines.Where (r => r.due <= time + 1e-4).ToList ()) {
			routines.Remove (r);
			Resume (r.owner, r.routine);
		}
		foreach (var d in destroys.Where (d => d.due <= time + 1e-4).ToList ()) {
			destroys.Remove (d);
			Kill (d.obj);
		}
		time += Time.deltaTime;
	}

	static void Load () {
		foreach (GameObject o in scene.Where (o => o.transform.parent == null && !o.kept).ToList ())
			Kill (o);
		string name = pending;
		pending = null;
		Application.loadedLevelName = name;
		Wake (() => {
			loading = true;
			levels[name] ();
			loading = false;
			Print ("scene " + name);
		});
	}

	// Awake on the scripts of the objects that make adds to the scene.
	internal static void Wake (Action make) {
		int first = scene.Count;
		make ();
		foreach (GameObject o in scene.Skip (first).ToList ())
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ())
				Send (b, "Awake");
	}

	internal static void Add (GameObject o) {
		scene.Add (o);
		foreach (Transform child in o.transform.children)
			Add (child.gameObject);
	}

	static void Kill (GameObject o) {
		o.destroyed = true;
		o.components.ForEach (c => c.destroyed = true);
		scene.Remove (o);
		o.transform.children.ForEach (c => Kill (c.gameObject));
	}

	internal static GameObject Owner (Object o) => o as GameObject ?? ((Component)o).gameObject;

	static void Call (string message) {
		foreach (MonoBehaviour b in All<MonoBehaviour> ().Where (b => b.started))
			Send (b, message);
	}

	// The scene's components of one kind, as they stand now.
	internal static List<T> All<T> () => scene.SelectMany (o => o.components.OfType<T> ()).ToList ();

	static void Send (MonoBehaviour b, string message, params object[] args) {
		MethodInfo method = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method != null)
			method.Invoke (b, args);
	}

	// Runs a coroutine on to its next wait.
	internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
		if (owner && routine.MoveNext ())
			routines.Add ((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	// Gravity, motion that stops on solid boxes without a body, and trigger overlaps just begun.
	static void Step () {
		float dt = Time.deltaTime;
		List<BoxCollider2D> boxes = All<BoxCollider2D> ();
		HashSet<(BoxCollider2D, BoxCollider2D)> now = new ();
		foreach (Rigidbody2D body in All<Rigidbody2D> ()) {
			// Gravity is a fixed 9.81 downward, scaled per body, and there is no drag, rotation or
			// push between two bodies.
			body.velocity.y -= 9.81f * body.gravityScale * dt;
			BoxCollider2D box = body.gameObject.GetComponent<BoxCollider2D> ();
			Move (body, box, boxes, body.velocity.x * dt, false);
			Move (body, box, boxes, body.velocity.y * dt, true);
			if (box == null)
				continue;
			foreach (BoxCollider2D other in boxes)
				if (other.gameObject != body.gameObject && (box.isTrigger || other.isTrigger) && Overlap (box, other) && now.Add ((box, other)) && !touching.Contains ((box, other)))
					foreach (MonoBehaviour b in box.gameObject.components.Concat (other.gameObject.components).OfType<MonoBehaviour> ().ToList ())
						Send (b, "OnTriggerEnter2D", b.gameObject == body.gameObject ? other : box);
		}
		touching = now;
	}

	static void Move (Rigidbody2D body, BoxCollider2D box, List<BoxCollider2D> boxes, float d, bool vertical) {
		Vector3 p = body.transform.position;
		if (vertical) p.y += d; else p.x += d;
		body.transform.position = p;
		if (box == null || box.isTrigger)
			return;
		foreach (BoxCollider2D other in boxes)
			if (!other.isTrigger && other.gameObject.GetComponent<Rigidbody2D> () == null && Overlap (box, other)) {
				Vector3 c = other.transform.position;
				if (vertical) {
					p.y = c.y - Math.Sign (d) * (box.size.y + other.size.y) / 2;
					body.velocity.y = 0;
				} else {
					p.x = c.x - Math.Sign (d) * (box.size.x + other.size.x) / 2;
					body.velocity.x = 0;
				}
				body.transform.position = p;
			}
	}

	// Below 0, two spans overlap.
	static float Gap (float a, float b, float widths) => Math.Abs (a - b) - widths / 2;

	static bool Overlap (BoxCollider2D a, BoxCollider2D b) {
		Vector3 p = a.transform.position, q = b.transform.position;
		return Gap (p.x, q.x, a.size.x + b.size.x) < -1e-4f && Gap (p.y, q.y, a.size.y + b.size.y) < -1e-4f;
	}

	internal static float Distance (BoxCollider2D box, Vector2 point) {
		Vector3 c = box.transform.position;
		float dx = Math.Max (Gap (point.x, c.x, box.size.x), 0), dy = Math.Max (Gap (point.y, c.y, box.size.y), 0);
		return (float)Math.Sqrt (dx * dx + dy * dy);
	}

	internal static void Print (string line) => Console.WriteLine (line);

	// What a scene is built with is no change.
	internal static void Show (string line) {
		if (!loading)
			Print (line);
	}
}
