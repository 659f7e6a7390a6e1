// Stand-in engine's host side: frame loop, input and level hook for the host; scene registry, messages, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayed = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Script exceptions caught (and written to standard error) since the last Reset.</summary>
		public static int ExceptionCount { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }
		/// <summary>Called with the level's name after a level load has destroyed the old scene; the host builds the new one.</summary>
		public static Action<string> LevelLoaded;

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void PressButton(string name) { Input.pressed.Add(name); }
		public static void SetKey(string name, bool held) { if (held) Input.keys.Add(name); else Input.keys.Remove(name); }

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; g.StopTree(); }
			objects.Clear();
			destroyQueue.Clear();
			delayed.Clear();
			Input.axes.Clear(); Input.keys.Clear(); Input.pressed.Clear(); Input.down.Clear();
			Time.time = 0f; Time.deltaTime = 0f; Time.timeScale = 1f; Time.frameCount = 0;
			Application.pendingLevel = null; Application.pendingOperation = null; Application.loadedLevelName = "";
			ExceptionCount = 0;
			QuitRequested = false;
			LevelLoaded = null;
		}

		/// <summary>Runs frames of dt seconds until the given seconds have passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, Destroy, level load.</summary>
		public static void Step(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.down = Input.pressed;
			Input.pressed = new HashSet<string>();

			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour m in list)
				if (!m.started && m.enabled && Live(m)) { m.started = true; Invoke(m, "Start", null, false); }
			// FixedUpdate runs exactly once per Step, whatever dt is. In the engine it runs on its
			// own fixed timestep, so one frame can have no FixedUpdate call or several.
			Call(list, "FixedUpdate");
			RunCoroutines(true);
			Call(list, "Update");
			RunCoroutines(false);
			Call(list, "LateUpdate");
			// OnGUI is sent once per frame here. The engine can call it several times in a frame,
			// once for each GUI event such as layout and repaint.
			Call(list, "OnGUI");

			for (int i = delayed.Count - 1; i >= 0; i--)
				if (delayed[i].Key <= Time.time) { destroyQueue.Add(delayed[i].Value); delayed.RemoveAt(i); }
			Flush();
			if (Application.pendingLevel != null) LoadLevelNow();
			Input.down.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Live(MonoBehaviour m) { return !m.IsGone && m.gameObject.activeInHierarchy; }

		static void Call(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour m in list)
				if (m.started && m.enabled && Live(m)) Invoke(m, message, null, false);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > found.GetParameters().Length)) found = m;
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name; an IEnumerator result runs as a coroutine. False when there is none.</summary>
		internal static bool Invoke(MonoBehaviour target, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { withArg ? arg : null });
				if (result is IEnumerator) target.StartCoroutine((IEnumerator)result);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			ExceptionCount++;
			Console.Error.WriteLine(e);
		}

		static void RunCoroutines(bool fixedPhase)
		{
			foreach (MonoBehaviour m in Behaviours())
			{
				if (!Live(m)) continue;
				foreach (Coroutine c in m.coroutines.ToArray())
					if (!c.done && Ready(c, fixedPhase) && m.coroutines.Contains(c)) Advance(m, c);
			}
		}

		static bool Ready(Coroutine c, bool fixedPhase)
		{
			object w = c.waitFor;
			if (w is WaitForFixedUpdate) return fixedPhase && c.frame < Time.frameCount;
			if (fixedPhase) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-4f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return c.frame < Time.frameCount;
		}

		internal static void Advance(MonoBehaviour owner, Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more)
			{
				c.done = true;
				owner.coroutines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.waitFor = y;
			c.frame = Time.frameCount;
			if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) c.waitFor = owner.StartCoroutine((IEnumerator)y);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			if (t > 0f) delayed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else destroyQueue.Add(obj);
		}

		static void Flush()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				if (g.destroyed) return;
				g.transform.SetParentRaw(null);
				Kill(g);
			}
			else if (o is Component && !(o is Transform))
			{
				Component c = (Component)o;
				c.destroyed = true;
				if (c.go != null) c.go.components.Remove(c);
				if (c is MonoBehaviour) ((MonoBehaviour)c).coroutines.Clear();
			}
			else if (!(o is Transform)) o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform ch in g.transform.ChildList()) Kill(ch.gameObject);
			g.StopTree();
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			objects.Remove(g);
		}

		static void LoadLevelNow()
		{
			string name = Application.pendingLevel;
			Application.pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keep) { g.transform.SetParentRaw(null); Kill(g); }
			Application.loadedLevelName = name;
			try { if (LevelLoaded != null) LevelLoaded(name); }
			catch (Exception e) { Report(e); }
			if (Application.pendingOperation != null) { Application.pendingOperation.isDone = true; Application.pendingOperation = null; }
		}

		internal static GameObject Find(string path)
		{
			if (path.IndexOf('/') < 0) return objects.Find(g => g.name == path && g.activeInHierarchy);
			bool absolute = path.StartsWith("/");
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject g in objects)
			{
				if (g.name != parts[0] || (absolute && g.transform.parent != null)) continue;
				Transform t = g.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>A component class by its name: the game's, the engine's or a stand-in's.</summary>
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				if (pass == 1) try { Assembly.Load("Game"); } catch (Exception) { }
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] all;
					try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
					foreach (Type t in all)
						if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
					if (found != null) break;
				}
			}
			if (found != null) types[name] = found;
			return found;
		}
	}
}
