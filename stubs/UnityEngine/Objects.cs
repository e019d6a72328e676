// Stand-in for Unity's object model: Object, GameObject, Component, Transform, RectTransform, Behaviour,
// MonoBehaviour. Scenes are built in code with new GameObject and AddComponent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Reference equality: all destroyed objects compare equal to each other and to null.
	/// </summary>
	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get => objName; set => objName = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && Dead(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, true);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original, null, false);
			Transform t = clone is GameObject g ? g.transform : ((Component)(Object)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		static T Instantiate<T>(T original, Transform parent, bool local) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = World.CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			if (local) copy.transform.SetParent(parent, false);
			else
			{
				copy.transform.position = src.transform.position;
				copy.transform.rotation = src.transform.rotation;
			}
			return (T)map[original];
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) World.timedDestroys.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			g.transform.root.gameObject.kept = true;
		}

		/// <summary>
		/// Only components are searched, so asking for GameObject gives nothing here, unlike Unity,
		/// which returns the active GameObjects.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		/// <summary>Stand-in's own (host): a template that is not in the scene; only its clones live.</summary>
		public bool prefab;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Attach(new Transform());
			World.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool isPrefab => prefab || (transform.parent != null && transform.parent.gameObject.isPrefab);

		public void SetActive(bool value)
		{
			active = value;
			if (!value) World.StopCoroutinesUnder(this);
		}

		internal T Attach<T>(T c) where T : Component
		{
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			if (c is Transform t)
			{
				// A RectTransform takes the place of the plain Transform.
				Transform old = transform;
				t.owner = this;
				t.localPosition = old.localPosition;
				t.localRotation = old.localRotation;
				t.localScale = old.localScale;
				t.parentT = old.parentT;
				t.children = old.children;
				foreach (Transform ch in t.children) ch.parentT = t;
				if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
				components[0] = t;
				return c;
			}
			return Attach(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public T GetComponentInChildren<T>()
		{
			// The object's own component is returned even when the object is inactive, unlike
			// Unity, which by default returns a component only from an active GameObject.
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform ch in transform.children)
			{
				if (!ch.gameObject.activeInHierarchy) continue;
				T found = ch.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects on the way up are searched too, unlike Unity, which by default
			// skips components on inactive GameObjects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}

		/// <summary>
		/// A tag that is not defined is simply unequal here, while Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		/// <summary>Calls the named method on every MonoBehaviour here; an error when none has it.</summary>
		public void SendMessage(string method)
		{
			if (!World.Message(this, method)) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// Only whole names are matched; a path with '/' finds nothing here, unlike Unity, which
		/// follows it down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => World.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => World.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
		public bool CompareTag(string t) => owner.CompareTag(t);
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => World.Start(this, routine);
		public Coroutine StartCoroutine(string method) => World.Start(this, (IEnumerator)World.Find(GetType(), method).Invoke(this, null));
		public void StopAllCoroutines() => World.coroutines.RemoveAll(c => c.owner == this);
		public void Invoke(string method, float time) => World.invokes.Add((this, method, Time.time + time));
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value); }

		/// <summary>Keeps the world position, rotation and scale unless told otherwise.</summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (!worldPositionStays) return;
			position = wp;
			rotation = wr;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
		}

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? inParent : parentT.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
		public void Translate(Vector3 v) => position += rotation * v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		/// <summary>
		/// Only direct children with this exact name are matched; a path with '/' is not followed
		/// as it is in Unity.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public Transform GetChild(int i) => children[i];
		public int childCount => children.Count;
		public Transform root => parentT == null ? this : parentT.root;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		/// <summary>
		/// There is no pivot or anchor here, so the rect is always centred, as Unity's is with a
		/// middle pivot.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public class YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed here, while Unity lets it be set; deltaTime likewise counts every frame as one
		/// step of this length, where Unity measures each frame.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Debug
	{
		public static void Log(object m) => Console.WriteLine(m);
		public static void LogWarning(object m) => Console.WriteLine("Warning: " + m);
		public static void LogError(object m) => Console.WriteLine("Error: " + m);
	}

	public static class Application
	{
		/// <summary>No browser here: the address is printed.</summary>
		public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
	}
}
