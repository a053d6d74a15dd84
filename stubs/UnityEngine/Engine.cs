// Stand-in for the Unity engine (UnityEngine): time, screen, input, application, settings, resources and
// the console, plus EngineHost, the frame loop that the host (the example, the tests) drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is 1280 by 800 unless the host sets it; Unity's Screen.width and
		/// Screen.height report the real display and cannot be set.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 800;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode { Escape, Q, LeftShift, RightShift, Joystick1Button7 }

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static HashSet<string> buttonsDown = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Touch> touchList = new List<Touch>();
		internal static bool mouseDown;
		internal static string typed;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		/// <summary>
		/// Only the left button, 0, can ever report a press here, while Unity also reports the
		/// right (1) and middle (2) buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		/// <summary>
		/// An unknown button name gives false here, and an unknown axis gives 0, where Unity throws
		/// an ArgumentException for a name not set up in the input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static void ResetInputAxes() { axes.Clear(); keysDown.Clear(); buttonsDown.Clear(); mouseDown = false; }
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		/// <summary>
		/// Always answers Android whatever machine runs it, while Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(EngineHost.Scenes[index]); }
		/// <summary>
		/// Loads just as LoadLevel does and returns nothing, while Unity's LoadLevelAsync returns
		/// an AsyncOperation that tracks the load.
		/// </summary>
		public static void LoadLevelAsync(string name) { LoadLevel(name); }
		public static void LoadLevelAsync(int index) { LoadLevel(index); }

		public static void Quit()
		{
			// Only prints and sets QuitRequested, which stops EngineHost.Frames; unlike Unity, the
			// process keeps running.
			Console.WriteLine("[app] Application.Quit");
			EngineHost.QuitRequested = true;
		}
	}

	/// <summary>
	/// Settings kept in a JSON file, written at each change, so a second start sees what the first saved.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		private static Dictionary<string, JsonElement> values;

		private static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return values;
			}
		}
		private static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Each set rewrites the whole file at once, while Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static void DeleteAll()
		{
			values = new Dictionary<string, JsonElement>();
			File.Delete(FilePath);
		}
	}

	/// <summary>
	/// Finds assets in the Resources folder beside the built game, by path without extension.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string found in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(found) != file) continue;
				// With no type asked for, a .ttf gives an empty Font and any other file an empty
				// Material; with a type asked for, that type is made whatever the file holds,
				// while Unity returns the imported asset, or null if it is not of that type.
				Type type = systemTypeInstance != typeof(Object) ? systemTypeInstance : Path.GetExtension(found) == ".ttf" ? typeof(Font) : typeof(Material);
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = file;
				return asset;
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	/// <summary>
	/// The engine's part that a host drives: scenes, frames of a fixed 0.02 s, input, and the screen list
	/// that OnGUI draws.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = 0.02f;
		/// <summary>Scene names by build index.</summary>
		public static string[] Scenes = new string[0];
		/// <summary>Builds the named scene's objects; answers false for a scene it does not know.</summary>
		public static Func<string, bool> SceneBuilder;
		public static bool QuitRequested;
		/// <summary>What the last frame drew: one line a texture, label or control.</summary>
		public static List<string> ScreenList = new List<string>();

		internal static string pendingLevel;
		private static List<GameObject> roots = new List<GameObject>();
		private static List<Object> pendingDestroy = new List<Object>();
		private static Dictionary<Object, float> timedDestroy = new Dictionary<Object, float>();
		private static bool building;
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Starts from a fresh engine: no objects, time 0, no input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) Kill(go);
			roots.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
			pendingLevel = null; QuitRequested = false; ScreenList.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.realtimeSinceStartup = 0; Time.frameCount = 0;
			Input.keysHeld.Clear(); Input.axes.Clear(); Input.touchList.Clear(); Input.typed = null;
			Input.keysDown.Clear(); Input.buttonsDown.Clear(); Input.mouseDown = false;
			GUI.color = Color.white; GUI.focused = -1;
			Application.loadedLevel = -1; Application.loadedLevelName = "";
		}

		/// <summary>Destroys every object not kept and builds the named scene now.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			if (Array.IndexOf(Scenes, name) < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the list of scenes.");
				return;
			}
			foreach (GameObject go in roots.ToArray())
				if (!go.keep) Kill(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = Array.IndexOf(Scenes, name);
			Console.WriteLine("[scene] " + name);
			building = true;
			try { SceneBuilder(name); }
			finally { building = false; }
			foreach (GameObject go in roots.ToArray()) AwakeAll(go);
		}

		/// <summary>A prefab: an object outside the scene that only Instantiate brings in.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += FrameTime;
			// Every frame lasts exactly 0.02 s, so deltaTime is 0.02 times timeScale (0.01 at
			// timeScale 0.5) and realtimeSinceStartup counts frames rather than the clock, unlike
			// Unity's measured times.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> behaviours = LiveBehaviours();
			StartNew(behaviours);
			// Only Update runs in this loop; the frame calls no FixedUpdate or LateUpdate, which
			// Unity calls every frame.
			foreach (MonoBehaviour b in behaviours)
				if (Live(b)) Call(b, "Update", null);
			foreach (MonoBehaviour b in LiveBehaviours(false))
				foreach (Coroutine c in b.coroutines.ToArray())
					if (c.Due && !b.destroyed) c.Step(b);

			ScreenList = new List<string>();
			GUI.BeginFrame();
			GUI.inOnGUI = true;
			// OnGUI runs once a frame here, while Unity calls it at least twice a frame, for
			// layout and repaint, plus once per input event.
			foreach (MonoBehaviour b in LiveBehaviours())
				Call(b, "OnGUI", null);
			GUI.inOnGUI = false;
			Camera camera = Camera.main;
			foreach (GameObject go in AllObjects())
			{
				Renderer renderer = go.GetComponent<Renderer>();
				if (renderer != null && renderer.enabled && renderer.material != null && go.activeInHierarchy)
				{
					Vector3 p = camera != null ? camera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
					ScreenList.Add("renderer " + go.name + " material " + renderer.material.name
						+ (p.z > 0 ? " at (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(Screen.height - p.y) + ")" : ""));
				}
				GUITexture t = go.GetComponent<GUITexture>();
				if (t == null || !t.enabled || !go.activeInHierarchy) continue;
				Rect r = t.GetScreenRect();
				ScreenList.Add("guitexture " + go.name + " " + new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height) + " alpha " + t.color.a.ToString("0.##"));
			}

			foreach (KeyValuePair<Object, float> timed in new List<KeyValuePair<Object, float>>(timedDestroy))
				if (timed.Value <= Time.time) { timedDestroy.Remove(timed.Key); pendingDestroy.Add(timed.Key); }
			// Objects destroyed during Update or OnGUI go only here, after OnGUI and the screen
			// list, so they still draw this frame; Unity removes them after Update and before
			// rendering.
			foreach (Object obj in pendingDestroy.ToArray()) Kill(obj);
			pendingDestroy.Clear();
			if (pendingLevel != null) LoadLevel(pendingLevel);

			Input.keysDown.Clear(); Input.buttonsDown.Clear(); Input.mouseDown = false; Input.typed = null;
			foreach (KeyCode key in releaseAfterFrame) Input.keysHeld.Remove(key);
			releaseAfterFrame.Clear();
			List<Touch> still = new List<Touch>();
			foreach (Touch t in Input.touchList)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) { Touch s = t; s.phase = TouchPhase.Stationary; still.Add(s); }
			Input.touchList = still;
		}

		private static void StartNew(List<MonoBehaviour> behaviours)
		{
			foreach (MonoBehaviour b in behaviours)
				if (Live(b) && !b.started) { b.started = true; Call(b, "Start", null); }
		}

		// ---- input, given before the frame it counts in; points are from the top left, as the screen list prints them

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); Input.keysHeld.Add(key); releaseAfterFrame.Add(key); }
		public static void HoldKey(KeyCode key) { Input.keysDown.Add(key); Input.keysHeld.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.keysHeld.Remove(key); }
		public static void PressButton(string name) { Input.buttonsDown.Add(name); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void Type(string text) { Input.typed = text; }
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.mouseDown = true;
		}
		public static void Touch(int finger, TouchPhase phase, float x, float y)
		{
			Input.touchList.RemoveAll(t => t.fingerId == finger);
			Input.touchList.Add(new Touch { fingerId = finger, phase = phase, position = new Vector2(x, Screen.height - y) });
		}
		private static HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();

		/// <summary>
		/// Objects a and b meet: message (OnTriggerEnter, OnTriggerStay, OnTriggerExit) goes to the scripts of
		/// each with the other's collider, after the Start of scripts that have not started, as physics does.
		/// Only objects that both have an enabled collider meet.
		/// </summary>
		public static void Meet(string message, GameObject a, GameObject b)
		{
			StartNew(LiveBehaviours());
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			if (ca == null || !ca.enabled || cb == null || !cb.enabled) return;
			a.SendMessage(message, cb, SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, ca, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Objects a and b collide: OnCollisionEnter goes to each with a contact on the other.</summary>
		public static void Collide(GameObject a, GameObject b)
		{
			StartNew(LiveBehaviours());
			a.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
		}

		// ---- the engine's inner work

		internal static void AddRoot(GameObject go) { go.registered = true; roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { go.registered = false; roots.Remove(go); }

		internal static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Collect(root.transform, all);
			return all;
		}
		private static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform child in t.children) Collect(child, all);
		}

		private static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		private static List<MonoBehaviour> LiveBehaviours(bool enabledOnly = true)
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.destroyed && (!enabledOnly || ((MonoBehaviour)c).enabled)) live.Add((MonoBehaviour)c);
			return live;
		}

		internal static void AwakeAll(GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				// No OnEnable follows Awake here, while Unity calls OnEnable right after Awake.
				if (b != null && !b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake", null); }
			}
			foreach (Transform child in go.transform) AwakeAll(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name, private ones too; an exception is printed, as Unity does.</summary>
		internal static bool Call(Component target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (result is System.Collections.IEnumerator) ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
			}
			catch (TargetInvocationException e) { LogException(target, e.InnerException); }
			return true;
		}

		internal static void LogException(Component target, Exception e)
		{
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (in " + target.GetType().Name + " of " + target.gameObject.name + ")");
		}

		/// <summary>
		/// A new script gets what Unity's serializer gives it: empty public arrays, "" public strings and new
		/// instances of public Serializable classes and GUIStyles.
		/// </summary>
		internal static void SetSerializedDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			// Only public fields get defaults here; Unity's serializer also fills private fields
			// marked SerializeField.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(c, "");
				else if (t == typeof(GUIStyle) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			if (t <= 0f) { pendingDestroy.Add(obj); return; }
			float at = Time.time + t, earlier;
			if (!timedDestroy.TryGetValue(obj, out earlier) || at < earlier) timedDestroy[obj] = at;
		}

		private static void Kill(Object obj)
		{
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null))
			{
				obj.destroyed = true;
				Component c = obj as Component;
				// A Transform is removed like any other component here, while Unity refuses to
				// destroy a Transform and logs an error.
				if (c != null) c.gameObject.components.Remove(c);
				return;
			}
			if (go.destroyed) return;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else RemoveRoot(go);
			MarkDestroyed(go);
		}
		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			foreach (Object copy in map.Values)
			{
				if (!(copy is Component) || copy is Transform) continue;
				for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(copy) as Object;
						Object mapped;
						if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(copy, mapped);
					}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			AddRoot(clone);
			AwakeAll(clone);
			return map[original];
		}
		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, false);
			clone.tag = source.tag;
			clone.active = source.active;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)c.CloneMembers();
				copy.gameObject = clone;
				MonoBehaviour b = copy as MonoBehaviour;
				if (b != null) { b.awoken = false; b.started = false; b.coroutines = new List<Coroutine>(); }
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentLocal(clone.transform);
			return clone;
		}
	}
}
