/*
 * Covers the level mechanics, each in a small scene built for it: walking through arrowbutton and
 * an input rig, lasers bounced off mirrors or passed through portals to a crystal that drives a
 * gate, the goal saving progress, ice sliding, pause, riding platforms, breaking bricks and
 * tutorial steps. Most tests place objects with Box and Character, advance simulated time with
 * Run, and then check positions, velocities, flags or PlayerPrefs. Teaching builds the tutorial
 * object inactive, fills in its arrows, camera, pivot and step lists, and activates it only once
 * every field is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelTests : Scene
{
	[Fact]
	public void Walk()
	{
		Floor();
		var wizard = Character("wizard", Vector3.zero);
		var arrow = new GameObject("up");
		var steps = Add<AudioSource>(arrow);
		var ab = Add<arrowbutton>(arrow);
		// The arrow button drives the wizard through the controls returned by Controls on a fresh
		// Rig.
		ab.inputObj = Controls(wizard, Rig());
		Run(0.1f);
		// horsetaxis and versetaxis set the stick to (1, 1), and input() then applies it.
		ab.horsetaxis(1);
		ab.versetaxis(1);
		ab.input();
		Run(0.5f);
		var rb = wizard.GetComponent<Rigidbody>();
		// Camera yaw 0: dir 90, so up (1, 1) walks along +x.
		Assert.True(wizard.transform.position.x > 0.2f);
		Assert.Equal(90, wizard.transform.eulerAngles.y, 1);
		Assert.NotEmpty(steps.played);
		// Releasing the button drops the input. Within 0.5 s the speed is expected to fall below
		// half of what it was at release.
		ab.releasebutton();
		float speed = rb.velocity.magnitude;
		Run(0.5f);
		Assert.True(rb.velocity.magnitude < speed / 2);
	}

	[Fact]
	public void LaserMirrorCrystalGate()
	{
		// The laser at height 0.5 fires along +z into the mirror at z 5, which is turned 225° and
		// sends the beam toward +x. The beam stops at the crystal centred at x 5, so its third
		// point is x 4.5, the crystal's near face.
		var box = new GameObject("laserbox");
		box.transform.position = new Vector3(0, 0.5f, 0);
		var lr = Add<LineRenderer>(box);
		Add<laserbox>(box);
		var mirror = Box("mirror", new Vector3(0, 0.5f, 5), new Vector3(1, 1, 0.1f));
		mirror.transform.eulerAngles = new Vector3(0, 225, 0);
		Add<objectstat>(mirror).reflectable = true;
		var crystal = Box("crystal", new Vector3(5, 0.5f, 4.95f), Vector3.one);
		Add<AudioSource>(crystal);
		var acc = Add<laseraccpeter>(crystal);
		var gateObj = new GameObject("gate");
		var door = Box("door", Vector3.zero, Vector3.one, parent: gateObj.transform);
		Add<Rigidbody>(door).isKinematic = true;
		var g = Add<gate>(gateObj);
		g.gatedoor = door;
		// The gate moves its door between targetpos[0] at the origin and targetpos[1] at height
		// 2.5. The lit crystal opens it through triggertarget.
		g.targetpos = new[] { new GameObject("closed"), new GameObject("open") };
		// 2.5 at 2 per second: the last step of each way is a part step.
		g.targetpos[1].transform.position = new Vector3(0, 2.5f, 0);
		g.speed = 2;
		acc.triggertarget = gateObj;
		// Two seconds is more than the 1.25 s the door needs to cover 2.5 at speed 2.
		Run(2);
		Assert.Equal(3, lr.positionCount);
		Assert.Equal(4.5f, lr.GetPosition(2).x, 2);
		Assert.True(acc.lasercastonme);
		Assert.Equal(2.5f, door.transform.position.y, 3);
		// A block in the beam: the crystal goes dark and the gate closes.
		Box("block", new Vector3(2, 0.5f, 4.95f), Vector3.one);
		Run(2);
		Assert.False(acc.lasercastonme);
		Assert.Equal(0, door.transform.position.y, 3);
	}

	[Fact]
	public void Goal()
	{
		// The callback passed to SetScenes builds a floor, two characters, a goal trigger and a
		// result canvas whose tint and win panel start hidden. a, b and win are assigned again on
		// each build.
		GameObject a = null, b = null, win = null;
		SceneManager.SetScenes(name =>
		{
			Floor();
			a = Character("a", Vector3.zero);
			b = Character("b", new Vector3(0, 0, 2));
			Add<goal>(Box("goal", new Vector3(5, 1, 1), new Vector3(2, 2, 4), true));
			var rc = Add<resultcanvas>(new GameObject("result"));
			rc.Optionstint = new GameObject("tint");
			rc.winpanel = win = new GameObject("win");
			rc.losepanel = new GameObject("lose");
			rc.Optionstint.SetActive(false);
			win.SetActive(false);
		}, "menu", "levelselect", "level07");
		SceneManager.LoadScene("level07");
		Run(0.1f);
		// With only a inside the goal, nothing is saved yet.
		a.transform.position = new Vector3(5, 0, 0);
		Run(0.1f);
		Assert.False(PlayerPrefs.HasKey("level07"));
		// Once b also stands inside, levelcleared becomes 2, level07 is marked 1 and a's animator
		// cheers. The win panel appears only after a further second.
		b.transform.position = new Vector3(5, 0, 2);
		Run(0.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("levelcleared"));
		Assert.Equal(1, PlayerPrefs.GetInt("level07"));
		Assert.True(a.GetComponentInChildren<Animator>().GetBool("hooray"));
		Assert.False(win.activeSelf);
		Run(1);
		Assert.True(win.activeSelf);
	}

	[Fact]
	public void Ice()
	{
		Floor();
		// A 6 by 6 ice area centred on the origin spans x -3 to 3.
		Add<iceslideground>(Box("ice", new Vector3(0, 0.5f, 0), new Vector3(6, 1, 6), true));
		var chef = Character("chef", Vector3.zero);
		var gi = chef.GetComponent<getinput>();
		var rb = chef.GetComponent<Rigidbody>();
		var ci = Controls(chef, Rig());
		Run(0.1f);
		Assert.True(gi.oniceground);
		// The first move (1, 0, 0.3) starts the slide. The later forward input changes nothing.
		ci.m_Move = new Vector3(1, 0, 0.3f);
		Run(0.1f);
		ci.m_Move = Vector3.forward;
		Run(0.1f);
		// Slides on at speed, the turn ignored, z locked.
		Assert.Equal(0.05f, rb.velocity.magnitude, 3);
		Assert.Equal(0, chef.transform.position.z);
		Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, rb.constraints);
		// Slides off the ice, then walks along the axis that was locked.
		chef.transform.position = new Vector3(3.2f, 0, 0);
		Run(3);
		Assert.False(gi.oniceground);
		Run(0.2f);
		Assert.True(chef.transform.position.z > 0);
	}

	[Fact]
	public void LaserThroughPortal()
	{
		var box = new GameObject("laserbox");
		box.transform.position = new Vector3(0, 0.5f, 0);
		Add<LineRenderer>(box);
		Add<laserbox>(box);
		// A and B are unit boxes, and B's line is expected to start at 9.5, half a unit behind B's
		// centre at x 10.
		var a = Box("A", new Vector3(0, 0.5f, 5), Vector3.one, true);
		var b = Box("B", new Vector3(10, 0.5f, 0), Vector3.one, true);
		b.transform.forward = Vector3.right;
		Add<LineRenderer>(a);
		var blr = Add<LineRenderer>(b);
		Add<portaldoor>(a).anotherdoor = b.transform;
		Add<portaldoor>(b).anotherdoor = a.transform;
		Run(0.1f);
		// Out of B along its forward, ending 100 units on.
		Assert.Equal(9.5f, blr.GetPosition(0).x, 2);
		Assert.Equal(109.5f, blr.GetPosition(1).x, 2);
		// The crystal at x 15 stands in the beam that continues out of B. It is expected to be
		// lit, so a beam sent through a portal can still trigger its target.
		var crystal = Box("crystal", new Vector3(15, 0.5f, 0), Vector3.one);
		Add<AudioSource>(crystal);
		var acc = Add<laseraccpeter>(crystal);
		acc.triggertarget = new GameObject("target");
		Add<gate>(acc.triggertarget);
		Run(0.1f);
		Assert.True(acc.lasercastonme);
	}

	[Fact]
	public void Pause()
	{
		// The object named UI is hidden while paused. The first clickpause sets timeScale to 0 and
		// hides it; the second sets it back to 1 and shows it.
		var ui = new GameObject("UI");
		var pb = Add<pausebutton>(new GameObject("Pause"));
		pb.clickpause();
		Assert.Equal(0, Time.timeScale);
		Assert.False(ui.activeSelf);
		pb.clickpause();
		Assert.Equal(1, Time.timeScale);
		Assert.True(ui.activeSelf);
	}

	[Fact]
	public void Ride()
	{
		var platform = Box("platform", new Vector3(0, 1, 0), new Vector3(2, 1, 2), true);
		Add<gatetriggerarea>(platform);
		// A kinematic crate in the gatetriggerarea platform becomes its child. Raising the
		// platform by 1 carries the crate to y 2 at once, and moving the crate to x 5 unparents it
		// on the next run.
		var body = Box("crate", new Vector3(0, 1, 0), new Vector3(0.5f, 0.5f, 0.5f));
		Add<Rigidbody>(body).isKinematic = true;
		Run(0.1f);
		Assert.Equal(platform.transform, body.transform.parent);
		platform.transform.position = new Vector3(0, 2, 0);
		Assert.Equal(2, body.transform.position.y, 3);
		body.transform.position = new Vector3(5, 0, 0);
		Run(0.1f);
		Assert.Null(body.transform.parent);
	}

	[Fact]
	public void Brick()
	{
		var brick = Box("brick", Vector3.zero, Vector3.one);
		Add<Rigidbody>(brick).isKinematic = true;
		Add<breakbrick>(brick);
		// The crate falls onto the kinematic brick. Sampling x over 100 single engine steps must
		// find the brick on both sides of 0.
		Add<Rigidbody>(Box("crate", new Vector3(0, 1, 0), new Vector3(0.5f, 0.5f, 0.5f)));
		float lo = 0, hi = 0;
		for (int i = 0; i < 100; i++)
		{
			EngineLoop.Run(1);
			lo = Mathf.Min(lo, brick.transform.position.x);
			hi = Mathf.Max(hi, brick.transform.position.x);
		}
		Assert.True(lo < 0 && hi > 0);
		// After 1.1 s more the brick is back at x 0 and has dropped below -0.5.
		Run(1.1f);
		Assert.Equal(0, brick.transform.position.x);
		Assert.True(brick.transform.position.y < -0.5f);
	}

	[Fact]
	public void TutorialTurnLeft()
	{
		// A single rotateY- step. At yaw 90 it is still pending, and turning the pivot to 55
		// clears it.
		var t = Teaching(new[] { "rotateY-" }, new[] { new GameObject("swipe") });
		t.pivot.transform.eulerAngles = new Vector3(0, 90, 0);
		Run(0.1f);
		Assert.Single(t.teachList);
		t.pivot.transform.eulerAngles = new Vector3(0, 55, 0);
		Run(0.1f);
		Assert.Empty(t.teachList);
	}

	[Fact]
	public void Tutorial()
	{
		var player = Character("wizard", new Vector3(5, 0, 0));
		var spot = new GameObject("spot");
		var button = new GameObject("Jump");
		Add<RectTransform>(button).sizeDelta = new Vector2(50, 50);
		Add<CanvasRenderer>(button);
		button.transform.position = new Vector3(100, 100, 0);
		Add<UnityEngine.EventSystems.EventSystem>(new GameObject("events"));
		// Five steps: bring a Player-tagged body to the spot, click the Jump button, zoom in,
		// swipe to rotate, then Jump again.
		var t = Teaching(new[] { "Player", "Jump", "zoomIn", "rotate", "Jump" }, new[] { spot, button, new GameObject("eventImg"), new GameObject("swipe"), button });
		Add<BoxCollider>(t.gameObject).isTrigger = true;
		Run(0.2f);
		// After 0.2 s the marker stands at height 1.5, with its arrow above 1.6.
		Assert.Equal(1.5f, t.point.transform.position.y);
		Assert.True(t.pointArrow.transform.position.y > 1.6f);
		// Only its own tag or name moves a step on.
		var crate = Box("crate", new Vector3(5, 0, 5), Vector3.one);
		Add<Rigidbody>(crate).isKinematic = true;
		crate.transform.position = Vector3.zero;
		Run(0.04f);
		Assert.Equal(5, t.teachList.Count);
		// The player entering the trigger clears the first step. The next step is a UI step, so
		// uiPoint moves under the button and shows.
		player.transform.position = Vector3.zero;
		Run(0.04f);
		Assert.Equal(button.transform, t.uiPoint.transform.parent);
		Assert.True(t.uiPoint.activeSelf);
		// The button is 50 by 50 and centred at (100, 100), so it spans 75 to 125 on both axes.
		// The click at (200, 200) misses; the one at (110, 90) hits and clears the step, leaving
		// 3.
		UnityEngine.Input.Click(new Vector3(200, 200, 0));
		Run(0.04f);
		UnityEngine.Input.Click(new Vector3(110, 90, 0));
		Run(0.04f);
		Assert.Equal(3, t.teachList.Count);
		Assert.True(t.eventImg.enabled);
		// An orthographic size of 3.5 counts as zoomed in, which clears the zoom step and shows
		// the swipe step.
		t.teachCam.orthographicSize = 3.5f;
		Run(0.04f);
		Assert.True(t.teachList[0].activeSelf);
		// A touch that begins and ends 30 to the right is taken as the rotate swipe.
		UnityEngine.Input.SetTouches(new Touch { phase = TouchPhase.Began });
		Run(0.02f);
		UnityEngine.Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(30, 0) });
		Run(0.02f);
		// A UI step after event steps shows its arrow again.
		Assert.Single(t.teachList);
		Assert.True(t.uiPointArrow.activeSelf);
	}

	/// <summary>A tutorial with its arrows, event image, camera and pivot, and these steps.</summary>
	static teaching Teaching(string[] tags, GameObject[] targets)
	{
		var g = new GameObject("tutorial");
		// The object is kept inactive while its fields and lists are filled, and activated at the
		// end.
		g.SetActive(false);
		var t = Add<teaching>(g);
		t.point = new GameObject("point");
		t.pointArrow = new GameObject("arrow") { transform = { parent = t.point.transform } };
		Add<SpriteRenderer>(t.pointArrow);
		t.uiPoint = new GameObject("uiPoint");
		t.uiPointArrow = new GameObject("uiArrow") { transform = { parent = t.uiPoint.transform } };
		t.eventImg = Add<UnityEngine.UI.Image>(new GameObject("eventImg"));
		// One sprite array serves as both the zoom-in and the zoom-out images.
		t.zoomInSpr = t.zoomOutSpr = new[] { new Sprite() };
		var rig = Rig();
		t.pivot = rig.gameObject;
		t.teachCam = rig.GetComponentInChildren<Camera>();
		t.teachList.AddRange(targets);
		t.colTagList.AddRange(tags);
		g.SetActive(true);
		return t;
	}
}
