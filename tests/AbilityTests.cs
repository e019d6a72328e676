using UnityEngine;
using Xunit;

public class AbilityTests : Scene
{
	static GameObject Find(string name) => GameObject.Find(name);
	static float Height(string name) => Find(name).GetComponent<CapsuleCollider>().height;

	[Fact]
	public void Abilities()
	{
		Load("level01");
		Click("magic");
		UnityEngine.Input.PressButton("Jump");
		Run(1);
		Assert.Equal(2, Height("magician"));
		UnityEngine.Input.PressButton("Fire1");
		Run(1);
		// One press, one use: back to 1, not on down to 0.1.
		Assert.Equal(1, Height("magician"));
	}

	[Fact]
	public void Switch()
	{
		Load("level01");
		var input = Object.FindObjectOfType<characterinput>();
		var bar = Object.FindObjectOfType<changecharacterbutton>();
		Assert.Equal("wizard", input.m_character.name);
		Click("magic");
		Assert.Equal("magician", input.m_character.name);
		Assert.Equal(Find("magician"), Object.FindObjectOfType<TouchCamera>().target);
		Assert.Equal(bar.abilitysprite[3], bar.ability2.GetComponentInChildren<UnityEngine.UI.Image>().sprite);
		Assert.Equal(new Color(126 / 255f, 126 / 255f, 126 / 255f), bar.buttonarray[1].GetComponent<UnityEngine.UI.Image>().color);
		Assert.Equal(Color.white, bar.buttonarray[0].GetComponent<UnityEngine.UI.Image>().color);
	}

	[Fact]
	public void SwitchSkipsMissingAndEaten()
	{
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("level01");
		EngineLoop.Run(1);
		Object.DestroyImmediate(Find("wizardgroup"));
		Run(0.04f);
		var input = Object.FindObjectOfType<characterinput>();
		Assert.Null(Find("wizard"));
		Assert.Equal("magician", input.m_character.name);
		Find("chef").GetComponent<getinput>().enabled = false;
		Click("chef");
		Assert.Equal("magician", input.m_character.name);
	}

	static (ability_portal gun, GameObject wizard) Wizard()
	{
		Floor();
		var gunObj = new GameObject("gun");
		Add<AudioSource>(gunObj);
		Add<LineRenderer>(gunObj);
		var gun = Add<ability_portal>(gunObj);
		var wizard = Character("wizard", Vector3.zero, gunObj);
		gun.thischaracter = wizard;
		gun.ps = new GameObject("ps");
		Add<ParticleSystem>(gun.ps);
		gun.portalA = Portal("A");
		gun.portalB = Portal("B");
		gun.portalA.GetComponent<portaldoor>().anotherdoor = gun.portalB.transform;
		gun.portalB.GetComponent<portaldoor>().anotherdoor = gun.portalA.transform;
		Run(0.04f);
		return (gun, wizard);
	}

	static GameObject Portal(string name)
	{
		var p = Box(name, Vector3.zero, new Vector3(1, 1, 0.5f), true);
		Add<LineRenderer>(p);
		Add<portaldoor>(p);
		new GameObject("Portal").transform.parent = p.transform;
		p.SetActive(false);
		return p;
	}

	static GameObject Surface(Vector3 pos)
	{
		var s = Box("wall", pos, Vector3.one);
		Add<objectstat>(s).portable = true;
		return s;
	}

	[Fact]
	public void PortalGun()
	{
		var (gun, wizard) = Wizard();
		var wall = Surface(new Vector3(0, 0.5f, 4));
		var mirror = Box("mirror", new Vector3(0, 0.5f, -3), new Vector3(1, 1, 0.1f));
		mirror.transform.eulerAngles = new Vector3(0, 135, 0);
		Add<objectstat>(mirror).reflectable = true;
		var other = Surface(new Vector3(4, 0.5f, -3));
		gun.SendMessage("useability");
		Assert.True(gun.portalA.activeSelf);
		Assert.Equal(wall.transform, gun.portalA.transform.parent);
		Assert.True(new Vector3(0, 0.5f, 4) == gun.portalA.transform.position);
		Assert.True(Vector3.back == gun.portalA.transform.forward);
		Assert.False(wall.GetComponent<Collider>().enabled);
		// No new beam while the line fades.
		wizard.transform.forward = Vector3.back;
		gun.SendMessage("useability2");
		Assert.False(gun.portalB.activeSelf);
		Run(0.6f);
		gun.SendMessage("useability2");
		Assert.Equal(other.transform, gun.portalB.transform.parent);
		Assert.Equal(3, gun.GetComponent<LineRenderer>().positionCount);
		Run(0.6f);
		Box("plain", new Vector3(-3, 0.5f, 0), Vector3.one);
		wizard.transform.forward = Vector3.left;
		gun.SendMessage("useability");
		Assert.True(gun.ps.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(-2.5f, gun.ps.transform.position.x);
	}

	[Fact]
	public void MovedPortalGivesSurfaceBack()
	{
		var (gun, wizard) = Wizard();
		var first = Surface(new Vector3(0, 0.5f, 4));
		var second = Surface(new Vector3(4, 0.5f, 0));
		gun.SendMessage("useability");
		Run(0.6f);
		wizard.transform.forward = Vector3.right;
		gun.SendMessage("useability");
		Assert.Equal(second.transform, gun.portalA.transform.parent);
		Assert.True(first.GetComponent<Collider>().enabled);
		Assert.False(second.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void PortalTravel()
	{
		Floor();
		var a = Portal("A");
		var b = Portal("B");
		a.GetComponent<portaldoor>().anotherdoor = b.transform;
		b.GetComponent<portaldoor>().anotherdoor = a.transform;
		a.transform.position = new Vector3(0, 0.5f, 5);
		a.transform.forward = Vector3.back;
		b.transform.position = new Vector3(10, 0.5f, 0);
		b.transform.forward = Vector3.right;
		a.SetActive(true);
		b.SetActive(true);
		var crate = Box("crate", new Vector3(0, 0.25f, 3), new Vector3(0.5f, 0.5f, 0.5f));
		Add<objectstat>(crate).transmittable = true;
		Add<Rigidbody>(crate).velocity = new Vector3(0, 0, 2);
		Run(0.8f);
		Assert.Equal(LayerMask.NameToLayer("portaldoor"), crate.layer);
		Run(1.5f);
		var rb = crate.GetComponent<Rigidbody>();
		Assert.Equal(0, crate.layer);
		Assert.True(crate.transform.position.x > 10.9f);
		Assert.True(Vector3.right == crate.transform.forward);
		Assert.Equal(2, rb.velocity.x, 1);
		Assert.False(rb.isKinematic);
	}
}
