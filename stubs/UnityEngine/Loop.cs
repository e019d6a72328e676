// Stand-in for Unity's player loop: Awake/Start, the fixed step with physics, Update, coroutines, Invoke,
// LateUpdate, timed Destroy and scene loads, one 0.02 s frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The stand-in's own host members: run frames, and start a run afresh.</summary>
	public static class EngineLoop
	{
		internal static int frameCount { get; private set; }

		public static void Run(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Drops every object, timer, saved pref and input: a fresh run (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject g in World.objects.ToList()) World.DestroyNow(g);
			World.coroutines.Clear();
			World.invokes.Clear();
			World.timedDestroys.Clear();
			Physics.Clear();
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			Advertisement.isInitialized = false;
			SceneManager.Clear();
		}

		static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			bool any = true;
			while (any)
			{
				any = false;
				// Awake runs here, at the start of the next frame, for scripts not yet awoken.
				// Unity instead calls Awake at once when a component is added or an object is
				// created, so code relying on another script's Awake within the same frame behaves
				// differently in this stub.
				foreach (MonoBehaviour b in World.Behaviours(true).Where(b => !b.awoken).ToList())
				{
					b.awoken = true;
					any = true;
					World.Call(b, "Awake");
				}
				foreach (MonoBehaviour b in World.Behaviours(true).Where(b => b.awoken && !b.started && b.enabled).ToList())
				{
					b.started = true;
					any = true;
					World.Call(b, "Start");
				}
			}
			// Exactly one fixed step runs per frame whenever timeScale is above zero, whatever its
			// value. Unity runs as many fixed steps as the elapsed scaled time calls for, which
			// can be none or several in one frame.
			if (Time.timeScale > 0)
			{
				World.Each("FixedUpdate");
				Physics.Step();
				World.Resume(c => c.wait is WaitForFixedUpdate);
			}
			var pending = World.coroutines.Where(c => !(c.wait is WaitForFixedUpdate) && c.frame < frameCount).ToList();
			World.Each("Update");
			World.Resume(c => pending.Contains(c) && (!(c.wait is WaitForSeconds) || Time.time >= c.until - 1e-4f));
			foreach (var inv in World.invokes.Where(v => Time.time >= v.at - 1e-4f).ToList())
			{
				World.invokes.Remove(inv);
				if (inv.owner) World.Call(inv.owner, inv.method);
			}
			World.Each("LateUpdate");
			foreach (var d in World.timedDestroys.Where(d => Time.time >= d.at - 1e-4f).ToList())
			{
				World.timedDestroys.Remove(d);
				World.DestroyNow(d.obj);
			}
			SceneManager.Apply();
		}
	}

	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Scene objects: not destroyed, not prefabs.</summary>
		internal static IEnumerable<GameObject> Live() => objects.ToList().Where(g => !g.destroyed && !g.isPrefab);

		internal static IEnumerable<MonoBehaviour> Behaviours(bool all) =>
			Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
				.Where(b => all || (b.started && b.enabled));

		internal static MethodInfo Find(Type t, string name, int args = 0)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(t, name)] = m;
		}

		/// <summary>Calls a script's method; an exception is logged, as Unity does, and the frame goes on.</summary>
		internal static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), name, args.Length);
			if (m == null) return false;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}

		internal static bool Message(GameObject g, string name, params object[] args)
		{
			bool any = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				any |= Call(b, name, args);
			return any;
		}

		internal static void Each(string name)
		{
			foreach (MonoBehaviour b in Behaviours(false).ToList())
				if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, name);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs a routine to its next yield; false when it has ended.</summary>
		static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			c.wait = c.routine.Current;
			c.frame = EngineLoop.frameCount;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
			return true;
		}

		internal static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.Where(ready).ToList())
			{
				if (!coroutines.Contains(c)) continue;
				coroutines.Remove(c);
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) continue;
				if (Step(c)) coroutines.Add(c);
			}
		}

		internal static void StopCoroutinesUnder(GameObject g)
		{
			foreach (MonoBehaviour b in g.GetComponentsDeep()) b.StopAllCoroutines();
		}

		static IEnumerable<MonoBehaviour> GetComponentsDeep(this GameObject g) =>
			g.components.OfType<MonoBehaviour>().Concat(g.transform.children.SelectMany(c => c.gameObject.GetComponentsDeep())).ToList();

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(k => k.owner == c);
				return;
			}
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			foreach (Transform ch in g.transform) DestroyNow(ch.gameObject);
			g.transform.parentT?.children.Remove(g.transform);
			g.transform.parentT = null;
			foreach (Component k in g.components) k.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
			coroutines.RemoveAll(k => k.owner.gameObject == g);
		}

		/// <summary>Copies a hierarchy with its components; references inside it point at the copies.</summary>
		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject root = Copy(src, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (t == typeof(Transform) || v == null) continue;
						if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
						else if (v is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(v.GetType()));
						else if (v is IList list && v.GetType().IsGenericType) f.SetValue(c, Activator.CreateInstance(v.GetType(), list));
					}
			return root;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.SetActive(src.activeSelf);
			map[src] = g;
			var t = (Transform)src.transform.Copy();
			t.owner = g;
			t.children = new List<Transform>();
			t.parentT = parent;
			parent?.children.Add(t);
			g.components[0] = t;
			map[src.transform] = t;
			foreach (Component c in src.components.Skip(1))
			{
				Component k = c.Copy();
				if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
				g.Attach(k);
				map[c] = k;
			}
			foreach (Transform ch in src.transform.children) Copy(ch.gameObject, t, map);
			return g;
		}
	}
}
