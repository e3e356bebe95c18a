// Stand-in for the Unity engine, not the engine itself: the frame loop, time, screen, input and
// data. Engine is the stand-in's own entry: the start program and the tests feed input through it,
// run frames and read the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> doomed = new List<Object>();
		static List<Pending> waits = new List<Pending>();
		static List<string> drawn = new List<string>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static int frame;

		class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float due;
			public int frame;
		}

		// Empties the scene, the time, the input and PlayerPrefs, as at a fresh start.
		public static void Reset() {
			foreach (GameObject obj in objects) {
				obj.destroyed = true;
				obj.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			components.Clear();
			doomed.Clear();
			waits.Clear();
			drawn.Clear();
			PlayerPrefs.values.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			frame = 0;
		}

		public static void RegisterLevel(string name, Action build) {
			levels[name] = build;
		}

		internal static void LoadLevel(string name) {
			levels[name]();
		}

		// Takes the object and its children out of the scene: no callbacks, and no Find finds them.
		public static void MakePrefab(GameObject prefab) {
			prefab.inScene = false;
			objects.Remove(prefab);
			components.RemoveAll(c => c.gameObject == prefab);
			foreach (Transform child in prefab.transform) {
				MakePrefab(child.gameObject);
			}
		}

		// Points are in Unity's screen pixels, from the bottom left.
		public static void Tap(Vector2 point) {
			Feed(TouchPhase.Began, point);
			Feed(TouchPhase.Ended, point);
		}

		public static void Swipe(Vector2 from, Vector2 to) {
			Feed(TouchPhase.Began, from);
			Feed(TouchPhase.Moved, to);
			Feed(TouchPhase.Ended, to);
		}

		public static void Key(string name) {
			Input.key = name;
			Frame();
			Input.key = null;
		}

		public static void Wait(float seconds) {
			for (int i = 0; i < Math.Round(seconds * 30); i++) {
				Frame();
			}
		}

		static void Feed(TouchPhase phase, Vector2 point) {
			Input.touches = new Touch[] { new Touch { position = point, phase = phase } };
			Input.mousePosition = point;
			Frame();
			Input.touches = new Touch[0];
		}

		// One frame, in Unity's order.
		public static void Frame() {
			frame++;
			Time.time += Time.deltaTime;
			foreach (Component component in components.ToArray()) {
				if (Live(component) && !component.started) {
					component.started = true;
					Call(component, "Start");
				}
			}
			foreach (Component component in components.ToArray()) {
				if (Live(component) && component.started) {
					Call(component, "Update");
				}
			}
			foreach (Pending pending in waits.ToArray()) {
				if (pending.frame < frame && Time.time >= pending.due) {
					waits.Remove(pending);
					if (pending.owner == null) {
						continue;
					}
					if (pending.routine != null) {
						Guard(() => Step(pending.owner, pending.routine));
					} else {
						Call(pending.owner, pending.method);
					}
				}
			}
			drawn.Clear();
			foreach (Component component in components.ToArray()) {
				if (Live(component) && component.started) {
					Call(component, "OnGUI");
				}
			}
			foreach (Object obj in doomed.ToArray()) {
				obj.Kill();
			}
			doomed.Clear();
		}

		static bool Live(Component component) {
			Behaviour behaviour = component as Behaviour;
			return component != null && component.gameObject.activeInHierarchy && (behaviour == null || behaviour.enabled);
		}

		// What the last frame drew, then the enabled GUITextures and GUITexts.
		public static string Listing() {
			List<string> lines = new List<string>(drawn);
			foreach (Component component in components) {
				GUITexture texture = component as GUITexture;
				GUIText text = component as GUIText;
				if (texture != null && Live(texture)) {
					lines.Add(string.Format("guitexture {0} alpha {1:0.00}", Name(texture.texture), Mathf.Clamp01(texture.color.a)));
				} else if (text != null && Live(text)) {
					lines.Add("guitext \"" + text.text + "\"");
				}
			}
			return string.Join("\n", lines);
		}

		internal static void Draw(string what, Rect r) {
			drawn.Add(string.Format("{0} {1},{2},{3},{4}", what, Math.Round(r.x), Math.Round(r.y), Math.Round(r.width), Math.Round(r.height)));
		}

		internal static string Name(Object obj) {
			return obj == null ? "-" : obj.name;
		}

		internal static void Later(MonoBehaviour owner, string method, IEnumerator routine, float seconds) {
			waits.Add(new Pending { owner = owner, method = method, routine = routine, due = Time.time + seconds, frame = frame });
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Later(owner, null, routine, wait == null ? 0 : wait.seconds);
			}
		}

		// The method of that name on the type or its bases, private ones included.
		internal static MethodInfo Method(Type type, string name) {
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type t = type; method == null && t != null; t = t.BaseType) {
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
				}
				methods[key] = method;
			}
			return method;
		}

		internal static void Call(Component component, string name) {
			MethodInfo method = Method(component.GetType(), name);
			if (method != null) {
				Guard(() => method.Invoke(component, null));
			}
		}

		// As in Unity, a script's exception goes to the log and the frame goes on.
		static void Guard(Action action) {
			try {
				action();
			} catch (Exception e) {
				Debug.Log(e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float time { get; internal set; }

		// A fixed step of 1/30 s of game time.
		public static float deltaTime {
			get { return timeScale / 30f; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 in this stub, whereas Unity reports the size of the device's actual
		/// screen.
		/// </summary>
		public static int width {
			get { return 720; }
		}

		public static int height {
			get { return 1280; }
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always Android and never the editor in this stub, whereas Unity reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor {
			get { return false; }
		}

		public static bool isPlaying {
			get { return true; }
		}

		/// <summary>
		/// Runs the registered build at once, inside the caller's frame, whereas Unity loads an
		/// additive level only in the next frame; a name that was never registered throws here.
		/// </summary>
		public static void LoadLevelAdditive(string name) {
			Engine.LoadLevel(name);
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer,
		Android,
	}

	// The first touch also drives the mouse, as Unity does by default.
	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		internal static string key;

		public static Vector3 mousePosition { get; internal set; }

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		/// <summary>
		/// The button number is ignored in this stub, so any touch counts as any button, while
		/// Unity tells the mouse buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) {
			return touches.Length > 0 && touches[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button) {
			return touches.Length > 0 && touches[0].phase == TouchPhase.Ended;
		}

		public static bool GetMouseButton(int button) {
			return touches.Length > 0 && touches[0].phase != TouchPhase.Ended;
		}

		public static bool GetKeyDown(string name) {
			return string.Equals(key, name, StringComparison.OrdinalIgnoreCase);
		}

		public static bool GetKeyDown(KeyCode code) {
			return GetKeyDown(code.ToString());
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
	}

	public enum KeyCode
	{
		Escape,
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			object value;
			return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
		}
	}

	// Loads from the Resources folder beside the program, whatever the file's extension.
	public static class Resources
	{
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			string[] found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*") : new string[0];
			if (found.Length == 0) {
				return null;
			}
			Object asset;
			switch (Path.GetExtension(found[0]).ToLowerInvariant()) {
				case ".xml":
				case ".txt":
					asset = new TextAsset(File.ReadAllText(found[0]));
					break;
				case ".png":
					asset = Texture2D.FromPng(File.ReadAllBytes(found[0]));
					break;
				case ".wav":
					// The clip carries no sound data in this stub; only the name set below is
					// kept, whereas Unity loads the audio itself.
					asset = new AudioClip();
					break;
				case ".ttf":
					asset = new Font();
					break;
				default:
					return null;
			}
			asset.name = path;
			return asset;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// The device log: standard error, so it never mixes with the screen.
	public static class Debug
	{
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	// The device's activity indicator, which has nothing to show here.
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) {
		}

		public static void StartActivityIndicator() {
		}

		public static void StopActivityIndicator() {
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		Large,
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
