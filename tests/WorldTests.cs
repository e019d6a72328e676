using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldTests : Scene
{
	/// <summary>A target that counts the messages it gets.</summary>
	class Counter : MonoBehaviour
	{
		public int on, off;
		void triggerthing() => on++;
		void triggerback() => off++;
	}

	static GameObject Crate(Vector3 pos, string name = "crate")
	{
		var c = Box(name, pos, new Vector3(0.5f, 0.5f, 0.5f));
		Add<Rigidbody>(c).isKinematic = true;
		return c;
	}

	static (triggerbutton plate, Counter target) Plate()
	{
		var g = Box("plate", Vector3.zero, new Vector3(2, 1, 2), true);
		Add<AudioSource>(g);
		var plate = Add<triggerbutton>(g);
		plate.button = new GameObject("pusher") { transform = { parent = g.transform } };
		plate.triggertarget = new GameObject("target");
		// With turnback, leaving the plate sends triggerback.
		plate.turnback = true;
		return (plate, Add<Counter>(plate.triggertarget));
	}

	[Fact]
	public void PressurePlate()
	{
		var (plate, target) = Plate();
		var a = Crate(Vector3.zero);
		Run(0.1f);
		Assert.Equal(-0.1f, plate.button.transform.localPosition.y);
		var b = Crate(new Vector3(0.5f, 0, 0));
		Run(0.1f);
		a.transform.position = new Vector3(9, 0, 0);
		Run(0.1f);
		// The plate stays down while any body is on it.
		Assert.Equal(-0.1f, plate.button.transform.localPosition.y);
		b.transform.position = new Vector3(9, 0, 9);
		Run(0.1f);
		Assert.Equal(0, plate.button.transform.localPosition.y);
		// Two bodies on and off give only one press and one release.
		Assert.Equal((1, 1), (target.on, target.off));
	}

	[Fact]
	public void PlateIgnoresTriggersHatsAndCountsABodyOnce()
	{
		var (plate, target) = Plate();
		// Colliders named "hatcollider" and trigger colliders do not press the plate.
		Crate(Vector3.zero, "hatcollider");
		Crate(new Vector3(0.5f, 0, 0)).GetComponent<Collider>().isTrigger = true;
		Run(0.1f);
		Assert.Equal(0, target.on);
		var body = Crate(new Vector3(-0.5f, 0, 0));
		var part = Box("part", new Vector3(-0.5f, 0, 0.5f), new Vector3(0.2f, 0.2f, 0.2f), parent: body.transform);
		Run(0.1f);
		// The body and its child collider count as one thing.
		Assert.Single(plate.insidethings);
		// One of its colliders leaves: the body still rests on the plate.
		part.transform.position = new Vector3(9, 0, 9);
		Run(0.1f);
		Assert.Equal((1, 0), (target.on, target.off));
	}

	[Fact]
	public void Rebuild()
	{
		var g = Add<gate>(new GameObject("gate"));
		g.gatedoor = new GameObject("door");
		for (int i = 0; i < 2; i++)
		{
			var slot = new GameObject("slot" + i) { transform = { parent = g.gatedoor.transform } };
			new GameObject("old") { transform = { parent = slot.transform } };
		}
		g.gate3dmodel = new GameObject("block") { prefab = true };
		Add<MeshRenderer>(new GameObject("refcolor") { transform = { parent = g.gate3dmodel.transform } });
		g.refmat = new Material();
		// Each slot's old child is replaced by one copy of the model, coloured with refmat.
		g.rebuild();
		foreach (Transform slot in g.gatedoor.transform)
		{
			Assert.Equal(1, slot.childCount);
			Assert.Equal(g.refmat, slot.GetChild(0).Find("refcolor").GetComponent<MeshRenderer>().material);
		}
	}

	[Fact]
	public void JumpPad()
	{
		Floor();
		Add<jumpplatform>(Box("pad", new Vector3(0, 1, 0), new Vector3(2, 2, 2), true)).upforce = 30;
		var crate = Box("crate", new Vector3(0, 0.25f, 0), new Vector3(0.5f, 0.5f, 0.5f));
		Add<Rigidbody>(crate);
		Run(0.3f);
		// The pad lifts the crate off the floor within 0.3 s.
		Assert.True(crate.transform.position.y > 0.4f);
	}

	[Fact]
	public void Enemy()
	{
		Floor();
		Box("wall", new Vector3(-3.5f, 0.5f, 0), Vector3.one);
		Box("wall", new Vector3(3.5f, 0.5f, 0), Vector3.one);
		var e = Box("enemy", new Vector3(-0.5f, 0.2f, 0), new Vector3(0.4f, 0.4f, 0.4f));
		Add<Rigidbody>(e);
		Add<forwardenemy>(e).movespeed = 3;
		e.transform.forward = -Vector3.right;
		// From -0.5 at speed 3 the enemy reaches the left wall within 1.5 s and turns round.
		Run(1.5f);
		Assert.True(Vector3.right == e.transform.forward);
		Run(0.5f);
		Assert.True(e.transform.position.x > 0);
	}

	[Fact]
	public void Zone()
	{
		var zone = Add<checkzone>(Box("zone", Vector3.zero, new Vector3(2, 2, 2), true));
		var a = Crate(Vector3.zero);
		var b = Crate(new Vector3(0.5f, 0, 0));
		Run(0.1f);
		Assert.True(zone.containthings);
		a.transform.position = new Vector3(9, 0, 0);
		Run(0.1f);
		// The zone stays full until the last body has left.
		Assert.True(zone.containthings);
		b.transform.position = new Vector3(9, 0, 0);
		Run(0.1f);
		Assert.False(zone.containthings);
	}

	[Fact]
	public void Drop()
	{
		Load("level01");
		var wizard = GameObject.Find("wizard");
		wizard.transform.position = new Vector3(9, 0, 0);
		Run(1.5f);
		Assert.True(GameObject.Find("LosePanel").activeSelf);
		// The drop sound plays once, not for every frame spent falling.
		Assert.Single(GameObject.Find("Dropzone").GetComponent<AudioSource>().played);
	}

	[Fact]
	public void ResultPanel()
	{
		Load("level01");
		var manage = Object.FindObjectOfType<levelpanelmanage>();
		Assert.True(manage.GetComponent<UnityEngine.UI.Image>().color.a > 0.9f);
		Run(1.1f);
		Assert.Equal(0, manage.GetComponent<UnityEngine.UI.Image>().color.a);
		manage.Nextlevel();
		Run(1.1f);
		Assert.Equal("level02", SceneManager.GetActiveScene().name);
		Object.FindObjectOfType<levelpanelmanage>().Restartlevel();
		Run(1.1f);
		// Restarting reloads level02, build index 3.
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Object.FindObjectOfType<levelpanelmanage>().Returnlevelselect();
		Run(1.1f);
		Assert.Equal("levelselect", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Camera()
	{
		Load("level01");
		var rig = Object.FindObjectOfType<TouchCamera>();
		Assert.Equal(new Vector3(5, 1, 0), rig.transform.position);
		Assert.False(rig.enabled);
		// The camera rig stays off during the level's opening and is on after three seconds.
		Run(3);
		Assert.True(rig.enabled);
		var wizard = GameObject.Find("wizard");
		wizard.transform.position = new Vector3(1, 0, 1);
		Run(0.04f);
		Assert.True(wizard.transform.position == rig.transform.position);
		UnityEngine.Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(60, 0) });
		Run(0.02f);
		// A 60 pixel one-finger drag turns the rig 30 degrees.
		Assert.Equal(30, rig.transform.eulerAngles.y, 2);
		UnityEngine.Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(300, 0), deltaPosition = new Vector2(100, 0) },
			new Touch { phase = TouchPhase.Moved, position = new Vector2(0, 0) });
		Run(0.02f);
		// A two-finger pinch zooms the camera to size 4.
		Assert.Equal(4, UnityEngine.Camera.main.orthographicSize, 2);
	}

	[Fact]
	public void Skip()
	{
		Load("level01");
		PlayerPrefs.SetInt("levelcleared", 2);
		var wizard = GameObject.Find("wizard");
		wizard.transform.position = new Vector3(3, 0, 3);
		Click("Skip");
		Run(0.04f);
		Assert.Equal(3, PlayerPrefs.GetInt("levelcleared"));
		// Skipping raises progress by one and reloads the level, making a new wizard.
		Assert.NotEqual(wizard, GameObject.Find("wizard"));
	}

	[Fact]
	public void FailedAdGivesNoReward()
	{
		var skip = Add<Skiplevel>(new GameObject("ads"));
		skip.showad();
		Run(0.04f);
		Assert.Equal(0, PlayerPrefs.GetInt("levelcleared"));
	}

	[Fact]
	public void GoalCountsOnlyPlayersPresentAtStart()
	{
		Add<goal>(Box("goal", Vector3.zero, new Vector3(4, 2, 4), true));
		Add<resultcanvas>(new GameObject("result")).Optionstint = new GameObject("tint");
		var a = Character("a", new Vector3(9, 0, 0));
		Run(0.04f);
		// A player that appears after the start is not needed for the goal.
		Character("late", new Vector3(9, 0, 9));
		a.transform.position = Vector3.zero;
		Run(0.04f);
		Assert.True(PlayerPrefs.HasKey("levelcleared"));
	}
}
