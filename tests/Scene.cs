using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the few objects a test needs, on a fresh run of the stand-in engine.</summary>
public abstract class Scene
{
	protected Scene() => EngineLoop.Reset();

	protected static GameObject Box(string name, Vector3 pos, Vector3 size, bool trigger = false, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.position = pos;
		g.transform.parent = parent;
		var c = g.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return g;
	}

	protected static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

	/// <summary>A playable character: Player tag, body, capsule (feet at the pivot), stats, input, animator child.</summary>
	protected static GameObject Character(string name, Vector3 pos, GameObject ability = null)
	{
		var g = new GameObject(name) { tag = "Player" };
		g.transform.position = pos;
		Add<Rigidbody>(g).constraints = RigidbodyConstraints.FreezeRotation;
		var cc = Add<CapsuleCollider>(g);
		cc.center = new Vector3(0, 0.5f, 0);
		cc.radius = 0.25f;
		cc.height = 1;
		Add<objectstat>(g).transmittable = true;
		var gi = Add<getinput>(g);
		gi.speed = 0.05f;
		gi.abilityobject = ability ?? new GameObject(name + "ability");
		Add<Animator>(new GameObject("model") { transform = { parent = g.transform } });
		return g;
	}

	protected static GameObject Floor() => Box("floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));

	/// <summary>The camera rig (TouchCamera, disabled) with its Main Camera child.</summary>
	protected static TouchCamera Rig()
	{
		var rig = new GameObject("rig");
		var tc = Add<TouchCamera>(rig);
		tc.enabled = false;
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.parent = rig.transform;
		Add<Camera>(cam);
		return tc;
	}

	protected static characterinput Controls(GameObject character, TouchCamera rig)
	{
		var ci = Add<characterinput>(new GameObject("input"));
		ci.m_character = character;
		ci.cam = rig.gameObject;
		return ci;
	}

	protected static void Run(float seconds) => EngineLoop.Run(Mathf.CeilToInt(seconds / 0.02f));

	/// <summary>play/'s scenes: loads one and runs it up to its first Update.</summary>
	protected static void Load(string name)
	{
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(name);
		EngineLoop.Run(2);
	}

	protected static void Click(string name) =>
		System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == name).onClick.Invoke();
}
