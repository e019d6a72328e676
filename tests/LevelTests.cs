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
		ab.inputObj = Controls(wizard, Rig());
		Run(0.1f);
		ab.horsetaxis(1);
		ab.versetaxis(1);
		ab.input();
		Run(0.5f);
		var rb = wizard.GetComponent<Rigidbody>();
		// Camera yaw 0: dir 90, so up (1, 1) walks along +x.
		Assert.True(wizard.transform.position.x > 0.2f);
		Assert.Equal(90, wizard.transform.eulerAngles.y, 1);
		Assert.NotEmpty(steps.played);
		ab.releasebutton();
		float speed = rb.velocity.magnitude;
		Run(0.5f);
		Assert.True(rb.velocity.magnitude < speed / 2);
	}

	[Fact]
	public void LaserMirrorCrystalGate()
	{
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
		g.targetpos = new[] { new GameObject("closed"), new GameObject("open") };
		g.targetpos[1].transform.position = new Vector3(0, 3, 0);
		g.speed = 5;
		acc.triggertarget = gateObj;
		Run(1);
		Assert.Equal(3, lr.positionCount);
		Assert.Equal(4.5f, lr.GetPosition(2).x, 2);
		Assert.True(acc.lasercastonme);
		Assert.Equal(3, door.transform.position.y, 1);
		// A block in the beam: the crystal goes dark and the gate closes.
		Box("block", new Vector3(2, 0.5f, 4.95f), Vector3.one);
		Run(1);
		Assert.False(acc.lasercastonme);
		Assert.Equal(0, door.transform.position.y, 1);
	}

	[Fact]
	public void Goal()
	{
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
		a.transform.position = new Vector3(5, 0, 0);
		Run(0.1f);
		Assert.False(PlayerPrefs.HasKey("level07"));
		b.transform.position = new Vector3(5, 0, 2);
		Run(0.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("levelcleared"));
		Assert.Equal(1, PlayerPrefs.GetInt("level07"));
		Assert.True(a.GetComponentInChildren<Animator>().GetBool("hooray"));
		Assert.False(win.activeSelf);
		Run(1);
		Assert.True(win.activeSelf);
	}
}
