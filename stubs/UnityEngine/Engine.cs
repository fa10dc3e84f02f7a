// Stand-in for the Unity engine: the player loop that Unity runs. Not a Unity type: host/ and the tests
// call Frame to run one frame (Start, rigidbodies, Update, coroutines, LateUpdate), register the scenes
// that Application.LoadLevelAsync loads, and call Reset to start again from an empty world.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances by this fixed step times Time.timeScale, unlike Unity, where
		/// deltaTime is measured from real time; a timeScale of 0.5 gives 0.01 s a frame.
		/// </summary>
		public const float FrameTime = 0.02f;

		// What builds each scene, by name.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static string loadingScene;
		static AsyncOperation loading;
		static int frame;

		public static IEnumerable<GameObject> roots { get { return objects.Where (g => (object)g.transform.parent == null).ToList (); } }

		public static void Reset ()
		{
			foreach (GameObject g in roots)
				Destroy (g);
			scenes.Clear ();
			loading = null;
			frame = 0;
			Time.timeScale = 1;
			Physics.gravity = new Vector3 (0, -9.81f, 0);
			AudioListener.pause = false;
			Input.Clear ();
			PlayerPrefs.Load ();
		}

		public static void Frame ()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			if (loading != null)
				FinishLoading ();

			for (bool any = true; any;) {
				any = false;
				foreach (MonoBehaviour script in Scripts ().Where (s => s.awoken && !s.started)) {
					if (script.isActiveAndEnabled) {
						script.started = any = true;
						Call (script, "Start", null);
					}
				}
			}

			// Physics.gravity is never applied to bodies here, unlike Unity, where a Rigidbody
			// falls by default; only added forces change the velocity, once a frame.
			foreach (Rigidbody body in objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Rigidbody> ()).ToList ()) {
				body.velocity = body.velocity + body.force / body.mass * Time.deltaTime;
				body.force = Vector3.zero;
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}

			Run ("Update");

			foreach (MonoBehaviour script in Scripts ()) {
				foreach (Routine r in script.routines.ToList ()) {
					if (script && script.gameObject.activeInHierarchy && script.routines.Contains (r) && r.frame < frame)
						Resume (script, r);
				}
			}

			Run ("LateUpdate");
			Input.EndFrame ();
		}

		static List<MonoBehaviour> Scripts ()
		{
			return objects.SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();
		}

		static void Run (string method)
		{
			foreach (MonoBehaviour script in Scripts ()) {
				if (script.started && script.isActiveAndEnabled)
					Call (script, method, null);
			}
		}

		internal static AsyncOperation Load (string sceneName)
		{
			if (!scenes.ContainsKey (sceneName)) {
				Debug.LogError ("Level '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			loadingScene = sceneName;
			loading = new AsyncOperation ();
			return loading;
		}

		static void FinishLoading ()
		{
			foreach (GameObject g in roots.Where (g => !g.keep))
				Destroy (g);
			scenes [loadingScene] ();
			loading.isDone = true;
			loading = null;
		}

		// Awake for each script not yet woken, once the object is active in the hierarchy.
		internal static void Wake (GameObject g)
		{
			if (!g || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour> ()) {
				if (!script.awoken && g)
					Awake (script);
			}
			foreach (Transform child in g.transform.children.ToList ())
				Wake (child.gameObject);
		}

		internal static void Awake (MonoBehaviour script)
		{
			script.awoken = true;
			Call (script, "Awake", null);
		}

		// Calls a script's method by name, public or not, with the value converted to its parameter;
		// false when the script has no such method. An exception is logged, as Unity does.
		internal static bool Call (MonoBehaviour script, string method, object value)
		{
			MethodInfo m = null;
			for (Type t = script.GetType (); m == null && t != typeof (MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length <= 1);
			}
			if (m == null || !script)
				return false;
			ParameterInfo[] parameters = m.GetParameters ();
			try {
				m.Invoke (script, parameters.Length == 0 ? null : new[] { Convert (value, parameters [0].ParameterType) });
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
			return true;
		}

		static object Convert (object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance (type) : null;
			if (type.IsInstanceOfType (value))
				return value;
			return System.Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
		}

		static void Resume (MonoBehaviour script, Routine r)
		{
			object wait = r.steps.Current;
			if (wait is WaitForSeconds seconds) {
				r.waited += Time.deltaTime;
				if (r.waited < seconds.seconds - 0.0001f)
					return;
			}
			Step (script, r);
		}

		// Runs a coroutine to its next yield; a coroutine that ends or throws is dropped.
		internal static void Step (MonoBehaviour script, Routine r)
		{
			r.frame = frame;
			r.waited = 0;
			bool more = false;
			try {
				more = r.steps.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e);
			}
			if (!more)
				script.routines.Remove (r);
		}

		// Copies the whole hierarchy with every component; references into the copied hierarchy
		// point into the copy afterwards.
		internal static Object Clone (Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree (source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (Component c in map.Values.OfType<Component> ()) {
				// Every field of the game's own component types, public or private, is remapped
				// here, while fields declared in this engine's own types are left as Copy made
				// them; Unity remaps only serialized fields.
				for (Type t = c.GetType (); t.Assembly != typeof (Object).Assembly; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (c, Remap (f.GetValue (c), map));
				}
			}
			Wake (copy);
			return map [original];
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject (source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map [source] = g;
			map [source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where (c => !(c is Transform))) {
				Component copy = (Component)c.Copy ();
				copy.owner = g;
				if (copy is MonoBehaviour script) {
					script.awoken = script.started = false;
					script.routines = new List<Routine> ();
				}
				g.components.Add (copy);
				map [c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CopyTree (child.gameObject, map).transform.SetParent (g.transform);
			return g;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue (o, out Object copy) ? copy : o;
			if (value is Array array) {
				Array items = (Array)array.Clone ();
				for (int i = 0; i < items.Length; i++)
					items.SetValue (Remap (items.GetValue (i), map), i);
				return items;
			}
			if (value is System.Collections.IList list && value.GetType ().IsGenericType) {
				System.Collections.IList items = (System.Collections.IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					items.Add (Remap (item, map));
				return items;
			}
			return value;
		}

		internal static void Destroy (Object o)
		{
			if (!o)
				return;
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToList ())
					Destroy (child.gameObject);
				g.transform.SetParent (null);
				foreach (Component c in g.components) {
					c.destroyed = true;
					(c as MonoBehaviour)?.routines.Clear ();
				}
				objects.Remove (g);
			} else {
				((Component)o).gameObject.components.Remove ((Component)o);
			}
			o.destroyed = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Keys and touches are set by host/ and the tests; a touch lasts one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		static readonly List<Touch> touches = new List<Touch> ();

		public static bool GetKey (KeyCode key) { return held.Contains (key); }

		// True in the first frame that the key is held only.
		public static bool GetKeyDown (KeyCode key) { return pressed.Contains (key); }

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch (int index) { return touches [index]; }

		public static void SetKey (KeyCode key, bool down)
		{
			if (!down) {
				held.Remove (key);
				pressed.Remove (key);
			} else if (held.Add (key)) {
				pressed.Add (key);
			}
		}

		public static void AddTouch (Touch touch) { touches.Add (touch); }

		internal static void EndFrame ()
		{
			pressed.Clear ();
			touches.Clear ();
		}

		internal static void Clear ()
		{
			held.Clear ();
			EndFrame ();
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Application
	{
		// Done in a later frame, once the objects of the old scene are gone and the new one is built.
		public static AsyncOperation LoadLevelAsync (string name) { return Engine.Load (name); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine ("Log: " + message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}
}
