// Plain stand-in for the Unity engine, which is not on these machines and no registry serves: only what the game's
// scripts, the example and the tests call. One open scene of objects, scripts' messages sent by name, frames and
// coroutines (Frame.Play, the one call that is not the engine's), PlayerPrefs in memory, and the phone
// (AndroidJavaObject: a plain object that keeps the calls it gets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>
		/// Destroy takes effect at once here, so the object compares equal to null on the next
		/// line, while Unity only destroys it after the current Update loop.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) {
				SceneManager.objects.Remove (go);
				foreach (Component c in go.components) c.destroyed = true;
			}
			obj.destroyed = true;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a || b ? ReferenceEquals (a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			SceneManager.objects.Add (this);
			transform = AddComponent<Transform> ();
		}

		public bool activeInHierarchy { get { return active && !destroyed; } }

		/// <summary>
		/// Turning an object off sends no OnDisable here, though Unity sends it to each enabled
		/// script.
		/// </summary>
		public void SetActive (bool value) {
			bool wakes = value && !active;
			active = value;
			if (!value) Frame.routines.RemoveAll (r => r.owner.gameObject == this);
			if (wakes) foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) Wake (b);
		}

		static void Wake (MonoBehaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				b.Send ("Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy) b.Send ("OnEnable");
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour && activeInHierarchy) Wake (c as MonoBehaviour);
			return c;
		}

		/// <summary>
		/// A message that no script has a method for is skipped without a word here, unlike Unity,
		/// which logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) b.Send (methodName, value);
		}

		public static GameObject Find (string name) { return FindAll (o => o.name == name).FirstOrDefault (); }
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) { return FindAll (o => o.tag == tag).ToArray (); }
		static IEnumerable<GameObject> FindAll (Func<GameObject, bool> match) { return SceneManager.objects.Where (o => o.active && match (o)); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) { Frame.Start (this, routine); }

		internal bool live { get { return enabled && gameObject.activeInHierarchy; } }

		internal void Send (string message, params object[] args) {
			MethodInfo m = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters ().Length == args.Length) m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	// Not the engine's: plays one frame of the open scene, as the engine would.
	public static class Frame {
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public DateTime resumeAt; }
		internal static List<Routine> routines = new List<Routine> ();

		internal static void Start (MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			if (Step (r)) routines.Add (r);
		}

		static bool Step (Routine r) {
			if (!r.body.MoveNext ()) return false;
			WaitForSecondsRealtime wait = r.body.Current as WaitForSecondsRealtime;
			r.resumeAt = wait == null ? DateTime.MinValue : DateTime.Now.AddSeconds (wait.seconds);
			return true;
		}

		// Start once on each enabled script not yet started, Update on the started ones, then the coroutines whose wait is over.
		public static void Play () {
			List<MonoBehaviour> scripts = SceneManager.objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in scripts) {
				if (!b.started && b.live) {
					b.started = true;
					b.Send ("Start");
				}
			}
			foreach (MonoBehaviour b in scripts) if (b.started && b.live) b.Send ("Update");
			foreach (Routine r in routines.ToList ()) {
				if (!r.owner.gameObject.activeInHierarchy || r.resumeAt <= DateTime.Now && !Step (r)) routines.Remove (r);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position, eulerAngles;
		/// <summary>
		/// There are no parents here, so localPosition is position itself.
		/// </summary>
		public Vector3 localPosition { get { return position; } set { position = value; } }
		/// <summary>
		/// Angles are added as they are, with no wrapping into 0 to 360 as Unity's eulerAngles do.
		/// </summary>
		public void Rotate (float xAngle, float yAngle, float zAngle) { eulerAngles = new Vector3 (eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle); }
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3 ();
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public static Color white { get { return new Color (1f, 1f, 1f); } }
	}

	public class SpriteRenderer : Behaviour { }
	public class Camera : Behaviour { public Color backgroundColor; }
	public class Collider2D : Behaviour { }
	public class Rigidbody2D : Component { public bool isKinematic; }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	/// <summary>
	/// Plays nothing: Unity makes a short-lived object with an AudioSource to play the clip.
	/// </summary>
	public class AudioSource : Behaviour { public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { } }
	public class WaitForEndOfFrame { }
	public class WaitForSecondsRealtime { public float seconds; public WaitForSecondsRealtime (float time) { seconds = time; } }

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static T Get<T> (string key, T defaultValue) { object v; return values.TryGetValue (key, out v) ? (T)v : defaultValue; }
		public static int GetInt (string key, int defaultValue) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue) { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Application {
		public static bool isEditor { get { return false; } }
		public static string openedURL;
		public static void OpenURL (string url) { openedURL = url; Console.WriteLine ("OpenURL " + url); }
	}

	public class WWW {
		public static string EscapeURL (string s) { return System.Net.WebUtility.UrlEncode (s); }
	}

	// The phone: a plain object that keeps the calls it gets, as "method(arguments)".
	public class AndroidJavaObject {
		public string className;
		public List<string> calls = new List<string> ();
		public Dictionary<string, object> answers = new Dictionary<string, object> ();

		/// <summary>
		/// The arguments are dropped and no Java constructor runs.
		/// </summary>
		public AndroidJavaObject (string className, params object[] args) { this.className = className; }

		public void Call (string methodName, params object[] args) { Call<object> (methodName, args); }

		// Answers what a test's own call put in answers, else itself (as an intent's setters do), else nothing.
		public T Call<T> (string methodName, params object[] args) {
			calls.Add (methodName + "(" + string.Join (", ", args) + ")");
			object answer;
			if (answers.TryGetValue (methodName, out answer)) return (T)answer;
			return this is T ? (T)(object)this : default (T);
		}

		public override string ToString () { return className + "{" + string.Join ("; ", calls) + "}"; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		// UnityPlayer's one shared activity: it was installed from no referrer unless a test's own call answers one.
		public static AndroidJavaObject currentActivity = new AndroidJavaObject ("android.app.Activity");
		static Dictionary<string, object> constants = new Dictionary<string, object> {
			{ "ACTION_SEND", "android.intent.action.SEND" }, { "EXTRA_TEXT", "android.intent.extra.TEXT" } };

		public AndroidJavaClass (string className) : base (className) { }

		/// <summary>
		/// A static field other than currentActivity and the two constants throws
		/// KeyNotFoundException here, where Unity reads any Java static.
		/// </summary>
		public T GetStatic<T> (string fieldName) { return (T)(fieldName == "currentActivity" ? currentActivity : constants[fieldName]); }
	}
}
