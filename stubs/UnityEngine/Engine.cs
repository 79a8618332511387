// Stand-in for the Unity engine: the frame loop (host), time, input, scenes, player prefs and logs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	/// <summary>
	/// (host) Runs frames of 0.02 s in the engine's order and loads scenes.
	/// </summary>
	public static class Engine {

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wake;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		static int frame;
		static bool loading;

		/// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
		public static bool quit;

		public static void Step () {
			foreach (MonoBehaviour b in Active<MonoBehaviour> ())
				if (!b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
				}
			foreach (MonoBehaviour b in Active<MonoBehaviour> ())
				if (b.awoken && !b.started && b.enabled) {
					b.started = true;
					Send (b, "Start");
				}
			Broadcast (Active<MonoBehaviour> (), "FixedUpdate");
			Physics.Step ();
			Broadcast (Active<MonoBehaviour> (), "Update");
			foreach (Routine r in routines.ToArray ())
				if (routines.Contains (r) && r.frame < frame && Time.time >= r.wake)
					Resume (r);
			foreach (AI.NavMeshAgent agent in Active<AI.NavMeshAgent> ())
				agent.Move ();
			foreach (Animator animator in Active<Animator> ()) {
				Broadcast (animator.gameObject.components.OfType<MonoBehaviour> (), "OnAnimatorMove");
				Broadcast (animator.gameObject.components.OfType<MonoBehaviour> (), "OnAnimatorIK", 0);
			}
			Broadcast (Active<MonoBehaviour> (), "LateUpdate");
			Input.Clear ();
			Time.time += Time.deltaTime;
			frame++;
			string scene = SceneManager.pending;
			if (scene != null) {
				SceneManager.pending = null;
				objects.Clear ();
				routines.Clear ();
				loading = true;
				SceneManager.builders [scene] ();
				loading = false;
			}
		}

		public static void Run (float seconds) {
			for (int i = (int)Math.Round (seconds / Time.deltaTime); i > 0; i--)
				Step ();
		}

		internal static List<T> Active<T> () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		internal static void Resume (Routine r) {
			if (r.body.MoveNext ()) {
				WaitForSeconds wait = r.body.Current as WaitForSeconds;
				r.wake = Time.time + (wait == null ? 0 : wait.seconds);
				r.frame = frame;
			} else {
				routines.Remove (r);
			}
		}

		/// <summary>
		/// Calls a message method, found by name once per type, on enabled behaviours of active objects.
		/// </summary>
		internal static void Broadcast (IEnumerable<MonoBehaviour> to, string message, params object[] args) {
			foreach (MonoBehaviour b in to.ToList ())
				if (b.enabled && b.gameObject.activeInHierarchy)
					Send (b, message, args);
		}

		static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo method;
			if (!messages.TryGetValue ((b.GetType (), message), out method))
				messages [(b.GetType (), message)] = method = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>A screen line on stdout, once the scene is loaded.</summary>
		internal static void Print (string line) {
			if (!loading)
				Console.WriteLine ("[" + Time.time.ToString ("F2", CultureInfo.InvariantCulture) + "] " + line);
		}
	}

	public static class Time {

		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A press by the host reads as down during the next frame.
	/// </summary>
	public static class Input {

		static HashSet<int> buttons = new HashSet<int> ();
		static HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetMouseButtonDown (int button) {
			return buttons.Contains (button);
		}

		public static bool GetKeyDown (KeyCode key) {
			return keys.Contains (key);
		}

		/// <summary>(host)</summary>
		public static void PressMouseButton (int button) {
			buttons.Add (button);
		}

		/// <summary>(host)</summary>
		public static void PressKey (KeyCode key) {
			keys.Add (key);
		}

		internal static void Clear () {
			buttons.Clear ();
			keys.Clear ();
		}
	}

	public static class Random {

		static System.Random random = new System.Random ();

		/// <summary>(host)</summary>
		public static void InitState (int seed) {
			random = new System.Random (seed);
		}

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	/// <summary>
	/// Whole numbers kept in memory, read from playerprefs.txt on first use and written there by Save.
	/// </summary>
	public static class PlayerPrefs {

		const string file = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int> ();
					if (File.Exists (file))
						foreach (string[] pair in File.ReadAllLines (file).Select (line => line.Split ('=')))
							values [pair [0]] = int.Parse (pair [1]);
				}
				return values;
			}
		}

		public static bool HasKey (string key) {
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key) {
			int value;
			Values.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value) {
			Values [key] = value;
		}

		public static void Save () {
			File.WriteAllLines (file, Values.Select (pair => pair.Key + "=" + pair.Value));
		}

		public static void DeleteAll () {
			values = new Dictionary<string, int> ();
		}
	}

	public static class Application {

		/// <summary>Saves PlayerPrefs, as the engine does, and ends the host's loop.</summary>
		public static void Quit () {
			PlayerPrefs.Save ();
			Engine.quit = true;
		}
	}

	/// <summary>The player log, on stderr.</summary>
	public static class Debug {

		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}

		public static void DrawRay (Vector3 start, Vector3 dir, Color color) {
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		internal static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static string pending;

		/// <summary>(host) The builder that creates a scene's objects when it loads.</summary>
		public static void Register (string sceneName, Action build) {
			builders [sceneName] = build;
		}

		/// <summary>At the end of the frame every object is dropped and the scene is built anew.</summary>
		public static void LoadScene (string sceneName) {
			pending = sceneName;
		}
	}
}

namespace UnityEngine.Analytics {

	public static class Analytics {

		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData = null) {
			Console.Error.WriteLine ("analytics: " + customEventName + (eventData == null ? "" : " " + string.Join (", ", eventData.Select (pair => pair.Key + "=" + pair.Value))));
		}
	}
}
