/*
 * Tests the character abilities. Each test either loads level01 or builds a small scene from
 * boxes, characters and portals. It fires abilities with button presses, clicks or SendMessage,
 * advances simulated time with Run, and then checks collider heights, parents, layers, flags and
 * line points. Wizard, Portal and Surface together build a portal-gun rig: two doors left inactive
 * and linked to each other through anotherdoor, a gun object carrying ability_portal, and boxes
 * marked portable for the portals to land on. The order and timing of calls inside a test matter,
 * because an ability that is busy, growing or fading ignores a new press.
 */
using UnityEngine;
using Xunit;

public class AbilityTests : Scene
{
	static GameObject Find(string name) => GameObject.Find(name);
	/// <summary>
	/// Reads the capsule collider height, which is what the height ability changes. Every object
	/// checked through this helper must carry a CapsuleCollider.
	/// </summary>
	static float Tall(string name) => Find(name).GetComponent<CapsuleCollider>().height;

	[Fact]
	public void Abilities()
	{
		Load("level01");
		// Clicking the magic button selects the magician. The Jump press then grows it to 2 within
		// one second.
		Click("magic");
		UnityEngine.Input.PressButton("Jump");
		Run(1);
		Assert.Equal(2, Tall("magician"));
		// Fire1 is the shrink press, so this expects one step down from 2.
		UnityEngine.Input.PressButton("Fire1");
		Run(1);
		// One press, one use: back to 1, not on down to 0.1.
		Assert.Equal(1, Tall("magician"));
	}

	[Fact]
	public void Switch()
	{
		Load("level01");
		// Reads the selection from characterinput and the button bar from changecharacterbutton,
		// before and after one click.
		var input = Object.FindObjectOfType<characterinput>();
		var bar = Object.FindObjectOfType<changecharacterbutton>();
		Assert.Equal("wizard", input.m_character.name);
		Click("magic");
		Assert.Equal("magician", input.m_character.name);
		// The camera is expected to follow the newly selected character.
		Assert.Equal(Find("magician"), Object.FindObjectOfType<TouchCamera>().target);
		// With the magician chosen, the second ability button shows abilitysprite[3]. The chosen
		// button is tinted grey at 126/255 per channel, and the wizard's button goes back to
		// white.
		Assert.Equal(bar.abilitysprite[3], bar.ability2.GetComponentInChildren<UnityEngine.UI.Image>().sprite);
		Assert.Equal(new Color(126 / 255f, 126 / 255f, 126 / 255f), bar.buttonarray[1].GetComponent<UnityEngine.UI.Image>().color);
		Assert.Equal(Color.white, bar.buttonarray[0].GetComponent<UnityEngine.UI.Image>().color);
	}

	[Fact]
	public void SwitchSkipsMissingAndEaten()
	{
		// Loads level01 through SceneManager and runs one engine step, then destroys wizardgroup.
		// After 0.04 s the wizard's button is expected to be hidden and the magician selected in
		// its place.
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("level01");
		EngineLoop.Run(1);
		Object.DestroyImmediate(Find("wizardgroup"));
		Run(0.04f);
		var input = Object.FindObjectOfType<characterinput>();
		Assert.False(Object.FindObjectOfType<changecharacterbutton>().buttonarray[0].activeSelf);
		Assert.Equal("magician", input.m_character.name);
		// The chef's getinput is disabled, as an eaten character's is, so clicking the chef leaves
		// the magician selected.
		Find("chef").GetComponent<getinput>().enabled = false;
		Click("chef");
		Assert.Equal("magician", input.m_character.name);
	}

	/// <summary>
	/// Builds a floor and a gun object with audio, a line renderer and ability_portal, then hands
	/// the gun to a wizard at the origin. It adds a particle object, which the PortalGun test
	/// expects to play when a shot hits a box that is not portable, and links portals A and B in
	/// both directions. The final 0.04 s run happens before the caller sends any ability message.
	/// </summary>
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

	/// <summary>
	/// A box with its own line renderer, a portaldoor and a child named Portal. It stays inactive
	/// until the gun places it.
	/// </summary>
	static GameObject Portal(string name)
	{
		var p = Box(name, Vector3.zero, new Vector3(1, 1, 0.5f), true);
		Add<LineRenderer>(p);
		Add<portaldoor>(p);
		new GameObject("Portal").transform.parent = p.transform;
		p.SetActive(false);
		return p;
	}

	/// <summary>
	/// A unit box whose objectstat marks it portable, the kind of surface the gun can put a portal
	/// on.
	/// </summary>
	static GameObject Surface(Vector3 pos)
	{
		var s = Box("wall", pos, Vector3.one);
		Add<objectstat>(s).portable = true;
		return s;
	}

	[Fact]
	public void PortalGun()
	{
		// The shot goes along +z and hits the wall at z 4. Portal A is expected to become its
		// child, centred on the wall, facing -z back toward the wizard, and the wall's collider is
		// turned off.
		var (gun, wizard) = Wizard();
		var wall = Surface(new Vector3(0, 0.5f, 4));
		var mirror = Box("mirror", new Vector3(0, 0.5f, -3), new Vector3(1, 1, 0.1f));
		mirror.transform.eulerAngles = new Vector3(0, 135, 0);
		Add<objectstat>(mirror).reflectable = true;
		var other = Surface(new Vector3(4, 0.5f, -3));
		gun.gameObject.SendMessage("useability");
		Assert.True(gun.portalA.activeSelf);
		Assert.Equal(wall.transform, gun.portalA.transform.parent);
		Assert.True(new Vector3(0, 0.5f, 4) == gun.portalA.transform.position);
		Assert.True(-Vector3.forward == gun.portalA.transform.forward);
		Assert.False(wall.GetComponent<Collider>().enabled);
		// No new beam while the line fades.
		wizard.transform.forward = -Vector3.forward;
		gun.gameObject.SendMessage("useability2");
		Assert.False(gun.portalB.activeSelf);
		// After 0.6 s the line has faded. The shot toward -z meets the mirror turned 135°, which
		// bounces it toward +x onto the surface at x 4. The line then has three points: gun,
		// mirror, surface.
		Run(0.6f);
		gun.gameObject.SendMessage("useability2");
		Assert.Equal(other.transform, gun.portalB.transform.parent);
		Assert.Equal(3, gun.GetComponent<LineRenderer>().positionCount);
		Run(0.6f);
		// This box has no objectstat, so it is not portable. The shot toward -x plays the particle
		// system at x -2.5, the near face of the unit box centred at -3.
		Box("plain", new Vector3(-3, 0.5f, 0), Vector3.one);
		wizard.transform.forward = -Vector3.right;
		gun.gameObject.SendMessage("useability");
		Assert.True(gun.ps.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(-2.5f, gun.ps.transform.position.x);
	}

	[Fact]
	public void MovedPortalGivesSurfaceBack()
	{
		// The second useability, fired after the fade, moves portal A from the first surface to
		// the second. The first surface gets its collider back and the second loses its own.
		var (gun, wizard) = Wizard();
		var first = Surface(new Vector3(0, 0.5f, 4));
		var second = Surface(new Vector3(4, 0.5f, 0));
		gun.gameObject.SendMessage("useability");
		Run(0.6f);
		wizard.transform.forward = Vector3.right;
		gun.gameObject.SendMessage("useability");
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
		// Door A at z 5 faces -z and door B at x 10 faces +x.
		a.transform.position = new Vector3(0, 0.5f, 5);
		a.transform.forward = -Vector3.forward;
		b.transform.position = new Vector3(10, 0.5f, 0);
		b.transform.forward = Vector3.right;
		a.SetActive(true);
		b.SetActive(true);
		// The crate starts at z 3 and moves at 2 along +z. After 0.8 s its front is at about 4.85,
		// inside A's half-depth of 0.25 around z 5, so it is on the portaldoor layer while it
		// passes.
		var crate = Box("crate", new Vector3(0, 0.25f, 3), new Vector3(0.5f, 0.5f, 0.5f));
		Add<objectstat>(crate).transmittable = true;
		Add<Rigidbody>(crate).velocity = new Vector3(0, 0, 2);
		Run(0.8f);
		Assert.Equal(LayerMask.NameToLayer("portaldoor"), crate.layer);
		// After another 1.5 s the crate is out of B: back on layer 0, past x 10.9, facing B's
		// forward, keeping its speed of 2 now along +x, and no longer kinematic.
		Run(1.5f);
		var rb = crate.GetComponent<Rigidbody>();
		Assert.Equal(0, crate.layer);
		Assert.True(crate.transform.position.x > 10.9f);
		Assert.True(Vector3.right == crate.transform.forward);
		Assert.Equal(2, rb.velocity.x, 1);
		Assert.False(rb.isKinematic);
		// Its centre above the portal's and turned right: out of B, turned right of B's forward.
		var big = Box("big", new Vector3(0, 0.6f, 3), new Vector3(1.2f, 1.2f, 1.2f));
		big.transform.forward = Vector3.right;
		Add<objectstat>(big).transmittable = true;
		Add<Rigidbody>(big).velocity = new Vector3(0, 0, 2);
		Run(3);
		Assert.True(big.transform.position.x > 10.9f);
		Assert.True(-Vector3.forward == big.transform.forward);
	}

	[Fact]
	public void Height()
	{
		Load("level01");
		var ability = Find("magicianAbility");
		var headbox = Find("Headbox");
		ability.SendMessage("useability");
		Run(0.2f);
		Assert.InRange(Tall("magician"), 1.1f, 1.9f);
		Run(0.3f);
		Assert.Equal(2, Tall("magician"));
		Assert.False(Find("magician").GetComponent<objectstat>().transmittable);
		Assert.Equal(2, headbox.transform.position.y, 2);
		// Each useability2, given 0.5 s, shrinks the capsule one step, from 2 to 1 and then to
		// 0.1. resetstat(2) brings it straight back to 2.
		ability.SendMessage("useability2");
		Run(0.5f);
		ability.SendMessage("useability2");
		Run(0.5f);
		Assert.Equal(0.1f, Tall("magician"));
		ability.GetComponent<Ability_height>().resetstat(2);
		Run(0.5f);
		Assert.Equal(2, Tall("magician"));
	}

	[Fact]
	public void HeightIgnoresPressesWhileChanging()
	{
		Load("level01");
		var ability = Find("magicianAbility");
		ability.SendMessage("useability");
		Run(0.1f);
		// A shrink press 0.1 s into growing is dropped, so the capsule still ends at 2.
		ability.SendMessage("useability2");
		Run(0.5f);
		Assert.Equal(2, Tall("magician"));
	}

	/// <summary>play/'s level01 with the magician 0.8 in front of the chef, who faces it.</summary>
	static (GameObject chef, GameObject magician, GameObject eat) Dinner()
	{
		Load("level01");
		var chef = Find("chef");
		// The chef is turned toward -z and the magician is placed on the z axis, so the magician
		// is in front of the chef for the eat ability.
		chef.transform.forward = -Vector3.forward;
		var magician = Find("magician");
		magician.transform.position = new Vector3(0, 0, 0.7f);
		return (chef, magician, Find("chefAbility"));
	}

	[Fact]
	public void Eat()
	{
		var (chef, magician, eat) = Dinner();
		magician.transform.forward = -Vector3.right;
		// After 1.6 s the magician is eaten: inactive, flagged eaten and without input.
		eat.SendMessage("useability");
		Run(1.6f);
		Assert.False(magician.activeSelf);
		Assert.True(magician.GetComponent<objectstat>().eaten);
		Assert.False(magician.GetComponent<getinput>().enabled);
		// useability2 spits it out as the first child of a Bubble clone, at half scale, kinematic,
		// not transmittable, and keeping the facing it had when eaten.
		eat.SendMessage("useability2");
		var bubble = GameObject.Find("Bubble(Clone)");
		Assert.Equal(magician.transform, bubble.transform.GetChild(0));
		Assert.Equal(0.5f, magician.transform.localScale.x);
		Assert.True(-Vector3.right == magician.transform.forward);
		Assert.True(magician.GetComponent<Rigidbody>().isKinematic);
		Assert.False(magician.GetComponent<objectstat>().transmittable);
		// The bubble flies on and pops on the wizard.
		Run(2);
		// When the bubble pops, the magician is unparented and fully restored: scale 1, dynamic,
		// solid, not eaten, transmittable and taking input, while the bubble's renderer is off.
		Assert.Null(magician.transform.parent);
		Assert.Equal(1, magician.transform.localScale.x);
		Assert.False(magician.GetComponent<Rigidbody>().isKinematic);
		Assert.False(magician.GetComponent<Collider>().isTrigger);
		Assert.False(magician.GetComponent<objectstat>().eaten);
		Assert.True(magician.GetComponent<objectstat>().transmittable);
		Assert.True(magician.GetComponent<getinput>().enabled);
		Assert.False(bubble.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void EatRules()
	{
		var (chef, magician, eat) = Dinner();
		// The magician is grown to 2 first. Once eaten, its capsule is expected to be back at 1.
		Find("magicianAbility").GetComponent<Ability_height>().resetstat(2);
		Run(0.5f);
		eat.SendMessage("useability");
		// Busy eating: presses ignored.
		eat.SendMessage("useability2");
		Run(0.2f);
		eat.SendMessage("useability");
		Run(1.5f);
		Assert.Equal(1, magician.GetComponent<CapsuleCollider>().height);
		// Full: nothing more is eaten.
		chef.transform.forward = -Vector3.forward;
		// The eattable crate sits right in front of the chef, yet it stays active because the chef
		// already holds the magician.
		var crate = Box("crate", new Vector3(0, 0.5f, 0.9f), new Vector3(0.5f, 0.5f, 0.5f));
		Add<objectstat>(crate).eattable = true;
		Add<Rigidbody>(crate);
		eat.SendMessage("useability");
		Run(1.6f);
		Assert.True(crate.activeSelf);
		// A blocked way keeps it inside.
		eat.SendMessage("useability2");
		Assert.Null(GameObject.Find("Bubble(Clone)"));
		Assert.False(magician.activeSelf);
		// With the crate moved off to (5, 0.25, 5), the next spit is no longer blocked and a
		// Bubble clone appears.
		crate.transform.position = new Vector3(5, 0.25f, 5);
		Run(0.1f);
		eat.SendMessage("useability2");
		Assert.NotNull(GameObject.Find("Bubble(Clone)"));
	}
}
