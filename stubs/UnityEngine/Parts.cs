// Stand-in for Unity's input, rendering, animation, audio, prefs and scene parts: they keep the values
// they are given so that a run can read them; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();
		static Touch[] touches = new Touch[0], nextTouches = new Touch[0];
		static bool mouseDown, nextMouseDown;
		public static Vector3 mousePosition { get; private set; }
		static Vector3 nextMouse;

		public static bool GetButtonDown(string name) => buttons.Contains(name);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];

		/// <summary>Stand-in's own (host): input for the next frame only.</summary>
		public static void PressButton(string name) => nextButtons.Add(name);
		/// <summary>Stand-in's own (host): a left click at a screen point in the next frame.</summary>
		public static void Click(Vector3 position)
		{
			nextMouseDown = true;
			nextMouse = position;
		}
		/// <summary>Stand-in's own (host): the touches of the next frame.</summary>
		public static void SetTouches(params Touch[] t) => nextTouches = t;

		internal static void NextFrame()
		{
			(buttons, nextButtons) = (nextButtons, new HashSet<string>());
			touches = nextTouches;
			nextTouches = new Touch[0];
			mouseDown = nextMouseDown;
			nextMouseDown = false;
			mousePosition = nextMouse;
		}

		internal static void Clear()
		{
			NextFrame();
			NextFrame();
		}
	}

	public class Material : Object { }
	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public float startWidth, endWidth;
		public int positionCount
		{
			get => points.Length;
			set => Array.Resize(ref points, value);
		}
		public void SetPosition(int i, Vector3 p) => points[i] = p;
		public Vector3 GetPosition(int i) => points[i];
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public void SetInteger(string n, int v) => values[n] = v;
		public void SetFloat(string n, float v) => values[n] = v;
		public void SetTrigger(string n) => values[n] = 1;
		public float GetFloat(string n) => values.TryGetValue(n, out float v) ? v : 0;
		/// <summary>A trigger set and not yet used reads true, as in Unity.</summary>
		public bool GetBool(string n) => GetFloat(n) != 0;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>What it played, in order (no sound here).</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip c) => played.Add(c);
		public void Play() => played.Add(clip);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => World.Live().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static void DeleteAll() => ints.Clear();
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
		/// <summary>A mixer with these exposed parameters, each at 0 dB.</summary>
		public AudioMixer(params string[] parameters)
		{
			foreach (string p in parameters) exposed[p] = 0;
		}
		public bool SetFloat(string n, float v)
		{
			if (!exposed.ContainsKey(n)) return false;
			exposed[n] = v;
			return true;
		}
		public bool GetFloat(string n, out float v) => exposed.TryGetValue(n, out v);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static string[] names = new string[0];
		static Action<string> build;
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static int? pending;

		/// <summary>Stand-in's own (host): the scene names in build order, and what builds one by name.</summary>
		public static void SetScenes(Action<string> builder, params string[] buildOrder)
		{
			build = builder;
			names = buildOrder;
		}

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string name)
		{
			int i = Array.IndexOf(names, name);
			if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build.");
			else pending = i;
		}

		public static void LoadScene(int index)
		{
			if (index < 0 || index >= names.Length) Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
			else pending = index;
		}

		/// <summary>At the end of the frame: the old scene goes (but what is kept) and the new one is built.</summary>
		internal static void Apply()
		{
			if (pending is not int i) return;
			pending = null;
			foreach (GameObject g in World.objects.ToList())
				if (!g.transform.root.gameObject.kept) World.DestroyNow(g);
			Physics.Clear();
			active = new Scene { name = names[i], buildIndex = i };
			build(names[i]);
		}

		internal static void Clear()
		{
			names = new string[0];
			active = new Scene { name = "", buildIndex = -1 };
			pending = null;
		}
	}
}
