// Stand-in for the Unity engine: the frame loop, scenes, time, input, saved preferences and the page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Plays Unity's part: a world of game objects, fixed 0.02 s frames, coroutines, delayed calls,
	/// destroys and scene loads, and the messages Unity sends by name.
	/// </summary>
	public static class Engine
	{
		public const float step = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Component owner, double at, Action act)> later = new List<(Component, double, Action)>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static double time;
		internal static int loaded = -1;
		static int pendingLoad = -1;
		static bool building;

		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		internal static string SceneName(int i) => i >= 0 && i < scenes.Count ? scenes[i].name : "";

		internal static void Load(string name)
		{
			pendingLoad = scenes.FindIndex(s => s.name == name);
			if (pendingLoad < 0) Debug.Log("Scene not found: " + name);
		}
		internal static void Load(int index) => pendingLoad = index;

		/// <summary>Empties the world: objects, waits, time, input and the loaded scene.</summary>
		public static void Clear()
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			routines.Clear(); later.Clear(); doomed.Clear();
			Physics.touching.Clear();
			time = 0; loaded = pendingLoad = -1;
			Input.Clear();
		}

		/// <summary>One frame: Awake, Start, FixedUpdate, physics and contacts, Update, coroutines and
		/// Invokes, LateUpdate, end-of-frame waits, then destroys and a pending scene load.</summary>
		public static void Step()
		{
			time += step;
			AwakePending();
			foreach (Behaviour b in Live())
				if (!b.started) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per frame here, whereas Unity may run it zero or
			// several times in a frame.
			foreach (Behaviour b in Live()) Call(b, "FixedUpdate");
			Physics.Simulate();
			foreach (Behaviour b in Live()) Call(b, "Update");
			foreach (Coroutine c in routines.Where(c => !c.endOfFrame && time + 1e-6 >= c.wake).ToList()) Resume(c);
			foreach (var l in later.Where(l => time + 1e-6 >= l.at).ToList())
			{
				later.Remove(l);
				if ((object)l.owner == null || (!l.owner.destroyed && l.owner.gameObject.activeInHierarchy)) l.act();
			}
			foreach (Behaviour b in Live()) Call(b, "LateUpdate");
			foreach (Coroutine c in routines.Where(c => c.endOfFrame).ToList()) Resume(c);
			foreach (Object o in doomed.ToList()) DestroyNow(o);
			doomed.Clear();
			if (pendingLoad >= 0) LoadNow();
			Input.EndFrame();
		}

		static IEnumerable<Behaviour> Live()
		{
			foreach (GameObject g in objects.ToList())
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
					if (b.enabled && !b.destroyed && g.activeInHierarchy) yield return b;
		}

		static void LoadNow()
		{
			int index = pendingLoad;
			pendingLoad = -1;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			loaded = index;
			Debug.Log("Loaded scene " + scenes[index].name);
			building = true;
			try { scenes[index].build(); }
			finally { building = false; }
			AwakePending();
		}

		static void AwakePending()
		{
			foreach (GameObject g in objects.ToList()) AwakeTree(g);
		}

		internal static void AwakeTree(GameObject g)
		{
			if (building || !g.activeInHierarchy || g.destroyed) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (Transform t in g.transform.children.ToList()) AwakeTree(t.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			routines.Remove(c);
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) return;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.wake = time + (c.routine.Current is WaitForSeconds w ? w.seconds : step / 2);
			routines.Add(c);
		}

		internal static void Later(Component owner, float seconds, Action act) => later.Add((owner, time + seconds, act));

		internal static void Destroy(Object o, float t)
		{
			if (t > 0) Later(null, t, () => doomed.Add(o));
			else doomed.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o is Component c && !(o is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
			GameObject g = (o as Transform)?.gameObject ?? o as GameObject;
			if (g == null) return;
			foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.gameObject);
			g.transform.Attach(null);
			g.destroyed = true;
			foreach (Component k in g.components) k.destroyed = true;
			objects.Remove(g);
		}

		internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = (original as Component)?.gameObject ?? original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.Clone(null, map);
			// Fields that pointed inside the original point at the copy's own parts.
			foreach (Component k in map.Values.OfType<Component>())
				for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(k) is Object v && map.TryGetValue(v, out Object m)) f.SetValue(k, m);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Activate();
			return (T)map[original];
		}

		/// <summary>Calls the named method, public or not, on a behaviour; an exception is printed, as
		/// Unity's console shows it, and the frame goes on.</summary>
		internal static void Call(Behaviour b, string name, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), name, args.Length);
			if (m == null && args.Length == 1) { m = Find(b.GetType(), name, 0); args = new object[0]; }
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static MethodInfo Find(Type type, string name, int count)
		{
			if (methods.TryGetValue((type, name, count), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
			return methods[(type, name, count)] = found;
		}

		internal static void Send(GameObject g, string name, object arg)
		{
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				if (arg == null) Call(b, name); else Call(b, name, arg);
		}

		static void Report(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Always 0.02 in this stub; in Unity deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => Engine.step;
		public static float time => (float)Engine.time;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
	}

	/// <summary>Scene loads and the web page around the game: what the page is asked is printed.</summary>
	public static class Application
	{
		public static void LoadLevel(string name) => Engine.Load(name);
		public static void LoadLevel(int index) => Engine.Load(index);
		public static int loadedLevel => Engine.loaded;
		public static string loadedLevelName => Engine.SceneName(Engine.loaded);
		/// <summary>
		/// The script is only printed here; in a Unity web player ExternalEval runs it in the page.
		/// </summary>
		public static void ExternalEval(string script) => Console.WriteLine("page eval: " + script);
		public static void ExternalCall(string functionName, params object[] args) =>
			Console.WriteLine("page call: " + functionName + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
	}

	/// <summary>Typed saved values; Save writes them to the file that Open names, or nowhere.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void Open(string path)
		{
			values.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length == 3) values[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
		}

		public static void Save()
		{
			// Writes only when Save is called, as tab-separated type, key and value lines in the
			// file Open named; Unity keeps preferences in its own platform storage.
			if (file != null)
				File.WriteAllLines(file, values.Select(v => (v.Value is int ? "i" : "s") + "\t" + v.Key + "\t" + v.Value));
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The player's input as the start sets it: held keys, the mouse and the touches.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		/// <summary>
		/// Settable here so the host can place the mouse and the touches; in Unity mousePosition
		/// and touches are read-only.
		/// </summary>
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && held.Contains(k);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) => held.Remove(key);
		internal static void EndFrame() => down.Clear();
		internal static void Clear() { held.Clear(); down.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; }
	}
}
