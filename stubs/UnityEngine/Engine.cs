// Stand-in for the Unity engine: the frame loop, level loading, time, input, the console and the
// cloning of prefabs. The start (example/) registers its level builders here and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 0.02f;
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		// What the scripts' OnGUI drew in the last frame, a control a line.
		public static List<string> Drawn = new List<string>();
		public static int Loads { get; private set; }

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double resume; public int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> keysNext = new List<KeyValuePair<KeyCode, bool>>();

		internal static bool building;
		internal static int version;
		internal static double time, levelStart;
		internal static int frame, loadedLevel = -1, pendingLevel = -1;
		internal static string click, typedText;
		internal static int typedField = -1, fieldCount;
		internal static List<string> drawing = new List<string>();

		public static void AddLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }
		public static string LevelName(int index) { return index >= 0 && index < levels.Count ? levels[index].Key : null; }
		public static int LevelIndex(string name) { return levels.FindIndex(l => l.Key == name); }

		// Everything back to an empty engine with no levels, as a new run of the program.
		public static void Reset()
		{
			foreach (GameObject g in objects) Kill(g);
			objects.Clear(); scripts.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear();
			invokes.Clear(); routines.Clear(); doomed.Clear(); levels.Clear(); Logs.Clear(); Errors.Clear();
			held.Clear(); down.Clear(); up.Clear(); keysNext.Clear();
			Drawn = new List<string>();
			time = levelStart = 0; frame = 0; loadedLevel = pendingLevel = -1; click = typedText = null; typedField = -1;
			Physics.Reset(); Network.Reset(); Screen.lockCursor = false;
		}

		// A prefab: a game object kept out of the scene; what is parented to it is out of the scene too.
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			version++;
			return g;
		}

		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.live); }

		public static void LoadLevel(int index)
		{
			if (LevelName(index) == null) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject g in objects)
				if (!g.transform.root.gameObject.keep && !g.transform.root.gameObject.prefab) Kill(g);
			Sweep();
			levelStart = time;
			loadedLevel = index;
			Loads++;
			building = true;
			try { levels[index].Value(); }
			finally { building = false; }
			foreach (MonoBehaviour b in scripts.ToList()) Wake(b);
		}

		// A key goes down, or up, from the next frame on.
		public static void Press(KeyCode key) { keysNext.Add(new KeyValuePair<KeyCode, bool>(key, true)); }
		public static void Release(KeyCode key) { keysNext.Add(new KeyValuePair<KeyCode, bool>(key, false)); }

		public static void Frame()
		{
			frame++;
			time += Step;
			foreach (KeyValuePair<KeyCode, bool> k in keysNext)
				if (k.Value ? held.Add(k.Key) : held.Remove(k.Key)) (k.Value ? down : up).Add(k.Key);
			keysNext.Clear();

			// Start, also for what another Start makes, before any Update of theirs.
			List<MonoBehaviour> starting;
			while ((starting = Live().Where(b => b.awoken && !b.started).ToList()).Count > 0)
				foreach (MonoBehaviour b in starting) { b.started = true; Send(b, "Start", null); }
			Physics.Step();
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update", null);

			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.due > time + 1E-6) continue;
				if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
				Send(i.owner, i.method, null);
			}
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frame && r.resume <= time + 1E-6) Advance(r);
			}

			drawing = new List<string>();
			fieldCount = 0;
			// OnGUI runs once per frame here, after all Updates; Unity calls it at least twice a
			// frame, for layout and repaint, and again for each input event.
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "OnGUI", null);
			Drawn = drawing;
			click = typedText = null;
			typedField = -1;

			if (doomed.Count > 0)
			{
				foreach (Object o in doomed.ToList()) Kill(o);
				doomed.Clear();
				Sweep();
			}
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevel(l); }
			down.Clear(); up.Clear();
		}

		// The button whose text, trimmed, is this one is pressed in the frame that this runs.
		public static void Click(string text) { click = text; Frame(); }

		// The field-th text field drawn gives this text in the frame that this runs.
		public static void Type(int field, string text) { typedField = field; typedText = text; Frame(); }

		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Step); n > 0; n--) Frame();
		}

		static List<MonoBehaviour> Live()
		{
			return scripts.Where(b => !b.destroyed && b.enabled && b.gameObject.live).ToList();
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			if (c is Collider) colliders.Add((Collider)c);
			if (c is Rigidbody) bodies.Add((Rigidbody)c);
			if (c is Camera) cameras.Add((Camera)c);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed || building || !b.gameObject.live) return;
			b.awoken = true;
			Send(b, "Awake", null);
		}

		internal static void WakeTree(GameObject g)
		{
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
		}

		// Destroy takes effect at the end of the frame.
		internal static void Destroy(Object o)
		{
			// Destroying a Transform is dropped silently here; Unity refuses it and logs an error.
			if (o is GameObject || (o is Component && !(o is Transform))) doomed.Add(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			version++;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			if (g.transform.parent != null && !g.transform.parent.destroyed) g.transform.parent.children.Remove(g.transform);
		}

		static void Sweep()
		{
			objects.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(c => c.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				MonoBehaviour from = pair.Key as MonoBehaviour;
				if (from == null) continue;
				MonoBehaviour to = (MonoBehaviour)pair.Value;
				to.enabled = from.enabled;
				// Only public instance fields are carried into the copy here, all of them whatever
				// their type. Unity's Instantiate copies serialized fields instead, which includes
				// private fields marked SerializeField and leaves out public fields of types it
				// cannot serialize.
				foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (f.DeclaringType != typeof(Behaviour)) f.SetValue(to, MapValue(f.GetValue(from), map));
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			WakeTree(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelfFlag = source.activeSelfFlag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.Copy();
				Attach(copy, n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// A reference into the original points into the copy; lists and arrays are copied, not shared.
		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = value as Array;
			if (a != null && a.Rank == 1)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(MapValue(a.GetValue(i), map), i);
				return n;
			}
			IList l = value as IList;
			if (l != null && value.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in l) n.Add(MapValue(e, map));
				return n;
			}
			return value;
		}

		internal static MethodInfo Method(Type type, string name, int argc)
		{
			MethodInfo[] found;
			(Type, string) key = (type, name);
			if (!methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				methods[key] = found = list.ToArray();
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == argc) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0) ?? found.FirstOrDefault();
		}

		// Calls a script's method as the engine does, printing what it throws; missing arguments take their defaults.
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] given = ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
			try { return m.Invoke(b, given); }
			catch (TargetInvocationException e) { Exception(e.InnerException); return null; }
		}

		// Sends a message to one script; a method that returns IEnumerator runs as a coroutine.
		internal static bool Send(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return false;
			Run(b, m, args);
			return true;
		}

		internal static void Run(MonoBehaviour b, MethodInfo m, object[] args)
		{
			IEnumerator e = Call(b, m, args) as IEnumerator;
			if (e != null) StartCoroutine(b, e);
		}

		internal static void SendToObject(GameObject g, string name, object arg)
		{
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Send(b, name, new object[] { arg });
		}

		internal static void Broadcast(string name)
		{
			foreach (MonoBehaviour b in Live()) Send(b, name, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			if (body == null) return null;
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		static void Advance(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (System.Exception e) { Exception(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			// Any yielded value other than WaitForSeconds, a nested coroutine included, only waits
			// until the next frame here; Unity waits for a nested coroutine to finish.
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			r.resume = time + (w == null ? 0 : w.seconds);
			r.frame = frame;
		}

		internal static void Print(string line, bool error)
		{
			Out.WriteLine(line);
			(error ? Errors : Logs).Add(line);
		}

		internal static void Exception(System.Exception e)
		{
			// Only the first stack-trace line is printed here; Unity's console keeps the whole
			// trace.
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Print(e.GetType().Name + ": " + e.Message + "\n  " + at, true);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.LevelName(Engine.loadedLevel); } }
		// The level loads at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name)
		{
			int index = Engine.LevelIndex(name);
			if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = index;
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		/// <summary>
		/// Always 0.02 here, one fixed step per frame; Unity's deltaTime is the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.Step; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelStart); } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 1024 by 768 here, while Unity reports the actual window or
		/// display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString(), false); }
		public static void LogError(object message) { Engine.Print(message == null ? "Null" : message.ToString(), true); }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only these keys exist here, numbered in order from zero; Unity's KeyCode has many more
		/// keys and gives them other numbers, so casts between ints and keys differ.
		/// </summary>
		None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl, RightControl, UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Engine.up.Contains(key); }
	}
}
