// Stand-in for the Unity 4 player loop: the scene's objects, Awake/Start/Update/FixedUpdate,
// coroutines, messages, Instantiate's copy, Destroy at the end of the frame and scene loading
// through the scene builders that the program registers. Virtual time, a fixed step of 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 30f;
		static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static List<Component> pendingAwake;
		internal static int prefabDepth;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		internal static string pendingScene;
		public static string sceneName = "";
		public static bool quit;
		public static List<string> errors = new List<string>();
		public static Action<string> output = Console.WriteLine;
		public static int frame;

		/// <summary>Forgets every object, scene, prefab and pref: a fresh player (tests).</summary>
		public static void Reset()
		{
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); timers.Clear(); prefabCache.Clear();
			pendingScene = null; sceneName = ""; quit = false; errors.Clear(); frame = 0;
			Time.time = 0; Input.Clear(); PlayerPrefs.DeleteAll(); Random.seed = 0;
			Screen.width = 640; Screen.height = 960;
		}

		internal static void Register(GameObject g) { if (prefabDepth == 0) { g.inScene = true; objects.Add(g); } }
		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
		public static IEnumerable<GameObject> All() { return Live(); }

		internal static void Added(Component c)
		{
			if (!c.gameObject.inScene) return;
			if (pendingAwake != null) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Awake(c);
		}

		static void Awake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awoken || m.destroyed) return;
			m.awoken = true;
			Call(m, "Awake");
		}

		internal static void Activated(GameObject g)
		{
			foreach (Transform t in g.transform.Descendants().ToList())
				if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.components.ToList()) Awake(c);
		}
		internal static void Deactivated(GameObject g)
		{
			var set = new HashSet<GameObject>(g.transform.Descendants().Select(t => t.gameObject));
			coroutines.RemoveAll(c => set.Contains(c.owner.gameObject));
		}

		/// <summary>Builds a scene: objects made in it get their Awake after the builder set their fields, as a loaded scene does.</summary>
		public static void Build(Action builder)
		{
			pendingAwake = new List<Component>();
			try { builder(); }
			finally
			{
				var list = pendingAwake; pendingAwake = null;
				foreach (Component c in list) if (c.gameObject.activeInHierarchy) Guard(() => Awake(c));
			}
		}

		public static GameObject Prefab(string path)
		{
			GameObject g;
			if (prefabCache.TryGetValue(path, out g)) return g;
			Func<GameObject> b;
			if (!prefabs.TryGetValue(path, out b)) return null;
			prefabDepth++;
			try { g = b(); } finally { prefabDepth--; }
			return prefabCache[path] = g;
		}

		internal static GameObject Clone(GameObject src)
		{
			var map = new Dictionary<object, object>();
			prefabDepth++;
			GameObject copy;
			try { copy = CloneTree(src, null, map); } finally { prefabDepth--; }
			foreach (var pair in map.ToList())
				if (pair.Value is MonoBehaviour) Remap(pair.Value, map);
			copy.name = src.name + "(Clone)";
			return copy;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.selfActive = src.selfActive;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.SetParentLocal(parent);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			g.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component k = c.CopyTo(g);
					if (k is MonoBehaviour) { ((MonoBehaviour)k).awoken = false; ((MonoBehaviour)k).started = false; }
					map[c] = k;
				}
			foreach (Transform t in src.transform.children.ToList())
				if (!t.destroyed) CloneTree(t.gameObject, g.transform, map);
			return g;
		}
		static void Remap(object o, Dictionary<object, object> map)
		{
			for (Type t = o.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o), n;
					if (v == null) continue;
					if (map.TryGetValue(v, out n)) f.SetValue(o, n);
					else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out n)) a.SetValue(n, i);
						f.SetValue(o, a);
					}
				}
		}
		internal static void Adopt(GameObject g)
		{
			foreach (Transform t in g.transform.Descendants()) if (prefabDepth == 0 && !t.gameObject.inScene) { t.gameObject.inScene = true; objects.Add(t.gameObject); }
			foreach (Transform t in g.transform.Descendants().ToList())
				foreach (Component c in t.gameObject.components.ToList()) Added(c);
		}

		internal static MethodInfo FindMethod(Type t, string name, bool withArg)
		{
			MethodInfo best = null;
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						if ((m.GetParameters().Length == 1) == withArg) return m;
						if (best == null) best = m;
					}
			return best;
		}

		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t == typeof(UnityScript.Lang.Array) && v is string) return new UnityScript.Lang.Array(((string)v).Split(','));
			try { return System.Convert.ChangeType(v, t); } catch { return v; }
		}

		/// <summary>Calls the method on every script of the object, as SendMessage does; true when one had it.</summary>
		internal static bool Send(GameObject g, string method, object value, MonoBehaviour only = null)
		{
			bool found = false;
			foreach (Component c in g.components.ToList())
			{
				if (!(c is MonoBehaviour) || c.destroyed || (only != null && c != only)) continue;
				MethodInfo m = FindMethod(c.GetType(), method, value != null);
				if (m == null) continue;
				found = true;
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
				object r = null;
				if (!Guard(() => r = m.Invoke(c, args))) continue;
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			return found;
		}

		static object Call(MonoBehaviour m, string method)
		{
			MethodInfo mi = FindMethod(m.GetType(), method, false);
			if (mi == null || mi.GetParameters().Length != 0) return null;
			object r = null;
			Guard(() => r = mi.Invoke(m, null));
			if (r is IEnumerator) StartCoroutine(m, (IEnumerator)r);
			return r;
		}

		/// <summary>Runs script code; an exception is logged as Unity logs it and the frame goes on.</summary>
		public static bool Guard(Action a)
		{
			try { a(); return true; }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return false;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waiting;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until - 1e-4f;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Anything else, WaitForFixedUpdate and AsyncOperation included, resumes in the next
			// frame after Update, as null does. Unity resumes WaitForFixedUpdate after
			// FixedUpdate, and an AsyncOperation only when it is done.
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more = false;
				if (!Guard(() => more = e.MoveNext())) { c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				// A coroutine that has already finished does not hold its caller up, as in Unity.
				if (y is Coroutine && ((Coroutine)y).done) continue;
				if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
				c.waiting = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StartTimer(float t, Action a) { timers.Add(new KeyValuePair<float, Action>(Time.time + t, a)); }

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed) yield return (MonoBehaviour)c;
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			if (quit) return;
			frame++;
			// deltaTime is always the fixed Step of 1/30 s, and time advances by it each frame; in
			// Unity both follow real time.
			Time.deltaTime = Step;
			Time.time += Step;
			foreach (MonoBehaviour m in Scripts().ToList())
				if (!m.started && m.awoken && !m.destroyed) { m.started = true; Call(m, "Start"); }
			// FixedUpdate runs exactly once per frame here. Unity runs it on its own fixed
			// timestep, 0.02 s by default, zero or more times a frame.
			foreach (MonoBehaviour m in Scripts().ToList()) if (!m.destroyed) Call(m, "FixedUpdate");
			Physics.Step(Step);
			foreach (MonoBehaviour m in Scripts().ToList()) if (!m.destroyed && m.started) Call(m, "Update");
			foreach (var t in timers.Where(t => t.Key <= Time.time + 1e-4f).ToList()) { timers.Remove(t); Guard(t.Value); }
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && Ready(c, false)) Advance(c);
			iTween.Step(Step);
			foreach (MonoBehaviour m in Scripts().ToList()) if (!m.destroyed && m.started) Call(m, "LateUpdate");
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && Ready(c, true)) Advance(c);
			EndOfFrame();
			Input.EndFrame();
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToList(); destroyQueue.Clear();
				foreach (Object o in list) Kill(o);
			}
			if (pendingScene != null)
			{
				string s = pendingScene; pendingScene = null;
				LoadScene(s);
			}
		}

		/// <summary>
		/// Objects and components are only marked and unlinked here, and no OnDisable or OnDestroy
		/// is sent, as Unity would send.
		/// </summary>
		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				foreach (Transform t in g.transform.Descendants().ToList())
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) c.destroyed = true;
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				var set = new HashSet<GameObject>(g.transform.Descendants().Select(t => t.gameObject));
				coroutines.RemoveAll(c => set.Contains(c.owner.gameObject));
				objects.RemoveAll(x => x.destroyed);
				iTween.Forget(g);
			}
			else if (o is Component)
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
				coroutines.RemoveAll(c => c.owner == o);
			}
			else o.destroyed = true;
		}

		/// <summary>Destroys what DontDestroyOnLoad does not keep and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in Live()) if (g.transform.parent == null && !g.keep) Kill(g);
			// Every pending timer is dropped here, so Invoke and timed Destroy calls on objects
			// kept by DontDestroyOnLoad are lost; Unity keeps them.
			timers.Clear();
			sceneName = name;
			Build(builder);
		}

		/// <summary>Runs frames for that many seconds of stand-in time.</summary>
		public static void Wait(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / Step));
			for (int i = 0; i < n && !quit; i++) Frame();
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds, until; public WaitForSeconds(float s) { seconds = s; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class AsyncOperation : YieldInstruction { }
}
