// Stand-in for the Unity engine (not Unity itself): the frame loop, messages, levels and the
// engine's static services. Engine is the stand-in's own driver: the start registers the levels
// and steps the game with it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo ("tests")]

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> toDestroy = new List<GameObject> ();
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();
		static Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static bool building, stepping;
		static int? pendingLevel;
		static long steps;

		internal static IEnumerable<GameObject> Scene => objects.Where (o => o.activeInHierarchy);

		/// <summary>An object outside the scene, like a prefab asset: only Instantiate copies it into the scene.</summary>
		public static GameObject Prefab (string name) => new GameObject (name) { prefab = true };

		public static void RegisterLevel (int index, Action build) => levels [index] = build;

		internal static void LoadLevel (int index)
		{
			if (stepping) {
				pendingLevel = index;
				return;
			}
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear ();
			invokes.Clear ();
			Physics.contacts.Clear ();
			building = true;
			levels [index] ();
			building = false;
			foreach (GameObject o in objects.ToList ()) Awake (o);
		}

		/// <summary>One fixed step: Start, FixedUpdate, physics, Update, due Invokes, OnGUI, then Destroy and LoadLevel.</summary>
		public static void Step ()
		{
			stepping = true;
			Time.time = (float)(steps * (double)Time.deltaTime);
			List<MonoBehaviour> toStart;
			while ((toStart = Behaviours ().Where (b => !b.started && b.enabled && b.gameObject.activeInHierarchy).ToList ()).Count > 0)
				foreach (MonoBehaviour b in toStart) {
					b.started = true;
					Call (b, "Start");
				}
			Broadcast ("FixedUpdate");
			Physics.Simulate ();
			Broadcast ("Update");
			foreach (var i in invokes.Where (i => i.time <= Time.time + 0.001f).ToList ())
				if (invokes.Remove (i) && !i.behaviour.gameObject.destroyed) Call (i.behaviour, i.method);
			GameObject camera = GameObject.FindWithTag ("MainCamera");
			if (camera != null)
				foreach (GameObject o in Scene.Where (o => o.GetComponent<ParticleSystem> () != null).ToList ()) {
					// OnBecameInvisible comes only to objects with a particle system, once each
					// time their z falls behind the camera's z; Unity sends it when a renderer is
					// no longer seen by any camera.
					bool behind = o.transform.position.z < camera.transform.position.z;
					if (behind && !o.behindCamera) Send (o, "OnBecameInvisible");
					o.behindCamera = behind;
				}
			GUI.drawn.Clear ();
			Broadcast ("OnGUI");
			Input.Clear ();
			foreach (GameObject o in toDestroy) Remove (o);
			toDestroy.Clear ();
			stepping = false;
			steps++;
			if (pendingLevel is int level) {
				pendingLevel = null;
				LoadLevel (level);
			}
		}

		static void Remove (GameObject o)
		{
			o.destroyed = true;
			objects.Remove (o);
			foreach (Transform child in o.transform.children) Remove (child.gameObject);
		}

		static List<MonoBehaviour> Behaviours () => objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		static void Broadcast (string method)
		{
			foreach (GameObject o in objects.ToList ()) Send (o, method);
		}

		/// <summary>Sends a message to the enabled behaviours of an active object.</summary>
		internal static void Send (GameObject target, string method, object argument = null)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToList ())
				if (b.enabled && target.activeInHierarchy) Call (b, method, argument);
		}

		static void Call (MonoBehaviour b, string name, object argument = null)
		{
			var key = (b.GetType (), name);
			if (!methods.TryGetValue (key, out MethodInfo m))
				methods [key] = m = b.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			try {
				m?.Invoke (b, m.GetParameters ().Length == 0 ? null : new [] { argument });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
			}
		}

		/// <summary>Awake for the behaviours of an active object and its children; while a level is built it waits for the whole level.</summary>
		internal static void Awake (GameObject o)
		{
			if (building || !o.activeInHierarchy) return;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ().ToList ())
				if (!b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
			foreach (Transform child in o.transform.children.ToList ()) Awake (child.gameObject);
		}

		/// <summary>Copies an object with its children and components into the scene; references inside it point to the copy.</summary>
		internal static Object Copy (Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			GameObject root = Clone (source, null, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
						object value = f.GetValue (c);
						if (value is Object o && map.ContainsKey (o)) value = map [o];
						if (value is Object[] array) {
							array = (Object[])array.Clone ();
							for (int i = 0; i < array.Length; i++)
								if (array [i] != null && map.ContainsKey (array [i])) array [i] = map [array [i]];
							value = array;
						}
						f.SetValue (pair.Value, value);
					}
			if (position != null) {
				root.transform.position = position.Value;
				root.transform.rotation = rotation;
			}
			Awake (root);
			return map [original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (source.name) { tag = source.tag, activeSelf = source.activeSelf };
			map [source] = copy;
			map [source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where (c => !(c is Transform))) {
				var component = (Component)Activator.CreateInstance (c.GetType ());
				copy.Attach (component);
				map [c] = component;
			}
			foreach (Transform child in source.transform.children) Clone (child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// deltaTime is a fixed 0.02 here, whereas Unity's deltaTime in Update is the length of the
		/// last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		/// <summary>
		/// Setting timeScale changes nothing here, as Step takes time from the step count alone; in
		/// Unity it scales Time.time and deltaTime.
		/// </summary>
		public static float timeScale = 1;
	}

	public enum KeyCode { A, C, K, T, V, Y, Space }
	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		static float horizontal;
		static int touches;
		public static Vector3 acceleration;

		public static bool GetKeyDown (KeyCode key) => pressed.Contains (key);
		/// <summary>
		/// GetKey is true only during the step that follows a press, because Clear empties the set
		/// each step; in Unity GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey (KeyCode key) => pressed.Contains (key);
		public static float GetAxis (string axisName) => axisName == "Horizontal" ? horizontal : 0;
		public static int touchCount => touches;
		/// <summary>
		/// Every touch reads as Began whatever the index, unlike Unity, which returns that touch's
		/// own phase.
		/// </summary>
		public static Touch GetTouch (int index) => new Touch { phase = TouchPhase.Began };

		// The player's part: a key pressed or a touch begun for the next step, the axis from now on.
		public static void PressKey (KeyCode key) => pressed.Add (key);
		public static void BeginTouch () => touches++;
		public static void SetAxis (string axisName, float value) => horizontal = value;

		internal static void Clear ()
		{
			pressed.Clear ();
			touches = 0;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key) => values.TryGetValue (key, out int value) ? value : 0;
		public static void SetInt (string key, int value) => values [key] = value;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogWarning (object message) => Console.WriteLine (message);
	}

	public static class Application
	{
		public static void LoadLevel (int index) => Engine.LoadLevel (index);
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class GUI
	{
		/// <summary>The labels of the last OnGUI pass, in drawing order.</summary>
		public static readonly List<string> drawn = new List<string> ();
		public static void Label (Rect position, string text) => drawn.Add (text);
	}
}
