/*
 * Builds each scene in code at load time instead of from scene files. Register hands Build and the
 * four names to SceneManager, which passes a name back to Build when that scene loads. Build then
 * picks Menu, LevelSelect or, for any other name, Level. The small helpers make named objects, UI
 * rects, buttons and box colliders. The scene methods add the game's scripts and fill their public
 * fields, linking scripts to each other and to templates flagged with prefab. Program finds the
 * resulting objects by the names given here, such as the arrow, ability and result buttons.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The game's scenes, built in code when they load: the real scripts wired as the scene wires them,
/// with blank art. Build order: 0 menu, 1 levelselect, 2 level01, 3 level02.
/// </summary>
public static class Scenes {
	/// <summary>
	/// A scene's index in this array is its build index, so Program's LoadScene (0) opens "menu".
	/// </summary>
	public static readonly string[] buildOrder = { "menu", "levelselect", "level01", "level02" };

	public static void Register () {
		SceneManager.SetScenes (Build, buildOrder);
	}

	static void Build (string name) {
		// Both level01 and level02 get the same layout from Level.
		if (name == "menu") Menu ();
		else if (name == "levelselect") LevelSelect ();
		else Level ();
	}

	static GameObject Obj (string name, Transform parent = null, Vector3 pos = default (Vector3)) {
		GameObject g = new GameObject (name);
		// The position is set after the parent so that it is local to that parent; with no parent
		// the object sits at the root.
		g.transform.parent = parent;
		g.transform.localPosition = pos;
		return g;
	}

	static GameObject Ui (string name, Transform parent, float w = 100, float h = 40) {
		GameObject g = Obj (name, parent);
		g.AddComponent<RectTransform> ().sizeDelta = new Vector2 (w, h);
		g.AddComponent<CanvasRenderer> ();
		return g;
	}

	static Button UiButton (string name, Transform parent, UnityEngine.Events.UnityAction click = null) {
		GameObject g = Ui (name, parent);
		g.AddComponent<Image> ();
		Button b = g.AddComponent<Button> ();
		if (click != null) b.onClick.AddListener (click);
		return b;
	}

	static GameObject Box (string name, Vector3 pos, Vector3 size, bool trigger = false, Transform parent = null) {
		GameObject g = Obj (name, parent, pos);
		BoxCollider c = g.AddComponent<BoxCollider> ();
		c.size = size;
		c.isTrigger = trigger;
		return g;
	}

	static void Menu () {
		GameObject menu = Obj ("Menu");
		menu.AddComponent<DontDestroy> ();
		scenechange sc = menu.AddComponent<scenechange> ();
		credits cr = menu.AddComponent<credits> ();
		clearplayerpref progress = menu.AddComponent<clearplayerpref> ();
		SetAudioLevels levels = menu.AddComponent<SetAudioLevels> ();
		settingslider sliders = menu.AddComponent<settingslider> ();
		// One mixer, exposing "musicVol" and "sfxVol", is shared by both scripts, so the sliders
		// and the level setter act on the same object.
		levels.mainMixer = sliders.mainMixer = new AudioMixer ("musicVol", "sfxVol");
		GameObject panel = Ui ("MenuPanel", menu.transform, 800, 600);
		UiButton ("Start", panel.transform, () => { panel.SetActive (false); sc.changethisscene ("levelselect"); });
		UiButton ("Email", panel.transform, cr.email_Btn);
		UiButton ("Facebook", panel.transform, cr.facebook_Btn);
		UiButton ("Progress", panel.transform, () => progress.hiddenset (30));
		sliders.musicsli = Ui ("Music", panel.transform).AddComponent<Slider> ();
		sliders.sfxsli = Ui ("Sfx", panel.transform).AddComponent<Slider> ();
		// These listeners ignore the new value v and pass the slider's GameObject instead.
		sliders.musicsli.onValueChanged.AddListener (v => levels.SetMusicLevel (sliders.musicsli.gameObject));
		sliders.sfxsli.onValueChanged.AddListener (v => levels.SetSfxLevel (sliders.sfxsli.gameObject));
	}

	static void LevelSelect () {
		GameObject rect = Ui ("listRect", null, 800, 600);
		GameObject content = Ui ("Content", rect.transform, 800, 600);
		// ScrollSnapRect, added next, reads this ScrollRect's content, so the content is assigned
		// first.
		rect.AddComponent<ScrollRect> ().content = (RectTransform)content.transform;
		rect.AddComponent<ScrollSnapRect> ();
		horizontalLvList list = content.AddComponent<horizontalLvList> ();
		// The level template is a button with a "Label" Text child, and Program reads that Text to
		// report level numbers.
		list.lvObj = UiButton ("Level", null).gameObject;
		list.lvObj.prefab = true;
		Ui ("Label", list.lvObj.transform).AddComponent<Text> ();
		list.listObject = Ui ("Page", null, 800, 600);
		list.listObject.prefab = true;
		list.listObject.AddComponent<GridLayoutGroup> ();
		list.pageObject = Ui ("PageSelected", null, 20, 20);
		list.unselectpage = Ui ("PageMarker", null, 20, 20);
		list.pageObject.prefab = list.unselectpage.prefab = true;
		list.pageGroup = Ui ("Pages", null, 200, 20).AddComponent<HorizontalLayoutGroup> ();
		list.im = Ui ("Fade", null, 800, 600).AddComponent<Image> ();
		// 4 columns by 3 rows make 12 cells, so if a page holds col × row cells, 30 levels need
		// three pages.
		list.totallv = 30;
		list.col = 4;
		list.row = 3;
	}

	/// <summary>One level: the three characters on a floor, a goal a few units along +x, and the HUD.</summary>
	static void Level () {
		// The floor's top face is at y 0 (centre −0.5, height 1), and it spans x and z from −8 to
		// 8.
		Box ("Floor", new Vector3 (0, -0.5f, 0), new Vector3 (16, 1, 16));
		// The goal trigger spans x 3 to 7, y 0 to 2 and z −3 to 3, clear of the characters
		// standing at x 0.
		Box ("Goal", new Vector3 (5, 1, 0), new Vector3 (4, 2, 6), true).AddComponent<goal> ();
		// The drop zone trigger spans x and z from −10 to 10 and y from −2 to 8, enclosing the
		// floor and the space above it.
		GameObject drop = Box ("Dropzone", new Vector3 (0, 3, 0), new Vector3 (20, 10, 20), true);
		drop.AddComponent<AudioSource> ();
		drop.AddComponent<dropzone> ().dropdie = new AudioClip { name = "dropdie" };

		// The three characters stand in a row at z −1.5, 0 and 1.5, each in its own group.
		GameObject wizard = Character ("wizardgroup", "wizard", -1.5f);
		ability_portal portal = Ability<ability_portal> (wizard);
		portal.gameObject.AddComponent<LineRenderer> ();
		portal.thischaracter = wizard;
		portal.ps = Obj ("Miss", portal.transform);
		portal.ps.AddComponent<ParticleSystem> ();
		portal.portalA = Portal ("PortalA");
		portal.portalB = Portal ("PortalB");
		// Each door points at the other, and both start inactive because Portal deactivates them.
		portal.portalA.GetComponent<portaldoor> ().anotherdoor = portal.portalB.transform;
		portal.portalB.GetComponent<portaldoor> ().anotherdoor = portal.portalA.transform;

		GameObject magician = Character ("magicgroup", "magician", 0);
		Ability_height height = Ability<Ability_height> (magician);
		height.thischaracter = magician;
		// The head box is a kinematic child of the ability object, one unit above it.
		height.headbox = Box ("Headbox", new Vector3 (0, 1, 0), new Vector3 (0.5f, 0.1f, 0.5f), false, height.transform);
		height.headbox.AddComponent<Rigidbody> ().isKinematic = true;
		// The box sits on the point it is moved to, the top of the head.
		height.headbox.GetComponent<BoxCollider> ().center = new Vector3 (0, 0.05f, 0);

		GameObject chef = Character ("chefgroup", "chef", 1.5f);
		Ability_eat eat = Ability<Ability_eat> (chef);
		eat.thischaracter = chef;
		eat.ps = Obj ("Eat", eat.transform);
		eat.ps.AddComponent<ParticleSystem> ();
		eat.bubble = Obj ("Bubble");
		eat.bubble.prefab = true;
		// The bubble template floats, with no gravity and a trigger sphere of radius 0.4.
		eat.bubble.AddComponent<Rigidbody> ().useGravity = false;
		SphereCollider sphere = eat.bubble.AddComponent<SphereCollider> ();
		sphere.radius = 0.4f;
		sphere.isTrigger = true;
		eat.bubble.AddComponent<MeshRenderer> ();
		eat.bubble.AddComponent<AudioSource> ();
		eat.bubble.AddComponent<bubblebehaviour> ();

		GameObject rig = Obj ("CameraRig");
		TouchCamera tc = rig.AddComponent<TouchCamera> ();
		tc.enabled = false;
		rig.AddComponent<camerastart> ();
		// The camera sits 8 up and 8 back inside the rig, pitched down 30 degrees and turned 45
		// about y. The rig, not the camera, is what TouchCamera moves and turns.
		GameObject cam = Obj ("Main Camera", rig.transform, new Vector3 (0, 8, -8));
		// The tag lets lookups of the main camera, such as Camera.main, find this one.
		cam.tag = "MainCamera";
		cam.transform.localEulerAngles = new Vector3 (30, 45, 0);
		cam.AddComponent<Camera> ();

		characterinput input = Obj ("CharacterInput").AddComponent<characterinput> ();
		input.cam = rig;
		GameObject ui = Ui ("UI", null, 800, 600);
		foreach (string dir in new[] { "Up", "Down", "Left", "Right" }) {
			GameObject arrow = Ui (dir, ui.transform);
			arrow.AddComponent<AudioSource> ();
			arrow.AddComponent<arrowbutton> ().inputObj = input;
		}
		UiButton ("Skip", ui.transform, Obj ("Ads").AddComponent<Skiplevel> ().showad);

		changecharacterbutton bar = Ui ("CharacterBar", ui.transform).AddComponent<changecharacterbutton> ();
		bar.chararray = new GameObject[3];
		bar.buttonarray = new GameObject[3];
		string[] names = { "wizard", "magic", "chef" };
		// b is declared inside the loop, so each listener captures its own button rather than the
		// last one.
		for (int i = 0; i < 3; i++) {
			Button b = UiButton (names[i], bar.transform);
			b.onClick.AddListener (() => bar.buttonclick (b.gameObject));
			bar.buttonarray[i] = b.gameObject;
		}
		// These buttons share their names with the input buttons Jump and Fire1 that Program's
		// ability1 and ability2 press.
		bar.ability1 = UiButton ("Jump", ui.transform).gameObject;
		bar.ability2 = UiButton ("Fire1", ui.transform).gameObject;
		bar.abilitysprite = new Sprite[6];
		for (int i = 0; i < 6; i++) bar.abilitysprite[i] = new Sprite { name = "ability" + i };

		// The pause button stays outside "UI", which a pause hides, so that a second click resumes.
		UiButton ("Pause", null, Obj ("Pausing").AddComponent<pausebutton> ().clickpause);

		resultcanvas result = Ui ("ResultCanvas", null, 800, 600).AddComponent<resultcanvas> ();
		levelpanelmanage manage = Ui ("ResultFade", result.transform, 800, 600).AddComponent<levelpanelmanage> ();
		manage.gameObject.AddComponent<Image> ();
		result.Optionstint = Ui ("Optionstint", result.transform, 800, 600);
		result.winpanel = Ui ("WinPanel", result.transform, 400, 300);
		result.losepanel = Ui ("LosePanel", result.transform, 400, 300);
		// Both panels get Restart and Select and start hidden; only the win panel gets Next, which
		// is added after the loop.
		foreach (GameObject panel in new[] { result.winpanel, result.losepanel }) {
			UiButton ("Restart", panel.transform, manage.Restartlevel);
			UiButton ("Select", panel.transform, manage.Returnlevelselect);
			panel.SetActive (false);
		}
		UiButton ("Next", result.winpanel.transform, manage.Nextlevel);
		result.Optionstint.SetActive (false);
	}

	/// <summary>
	/// The character is a child of its group, placed at z, and the group is where Ability hangs the
	/// ability object. The capsule (centre 0.5, height 1) runs from the feet at local y 0 up to y
	/// 1.
	/// </summary>
	static GameObject Character (string group, string name, float z) {
		GameObject g = Obj (group);
		GameObject c = Obj (name, g.transform, new Vector3 (0, 0, z));
		c.tag = "Player";
		c.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation;
		CapsuleCollider cc = c.AddComponent<CapsuleCollider> ();
		cc.center = new Vector3 (0, 0.5f, 0);
		cc.radius = 0.25f;
		cc.height = 1;
		c.AddComponent<objectstat> ().transmittable = true;
		c.AddComponent<getinput> ().speed = 0.05f;
		Obj ("Model", c.transform).AddComponent<Animator> ();
		return c;
	}

	/// <summary>
	/// The ability object is a sibling of the character under its group, named after it (for
	/// example "wizardAbility"), and is handed to the character's getinput as abilityobject.
	/// </summary>
	static T Ability<T> (GameObject character) where T : Component, new() {
		GameObject a = Obj (character.name + "Ability", character.transform.parent);
		a.AddComponent<AudioSource> ();
		character.GetComponent<getinput> ().abilityobject = a;
		return a.AddComponent<T> ();
	}

	/// <summary>
	/// Each door is an inactive 1 by 1 by 0.5 trigger at the origin, with an empty "Portal" child.
	/// </summary>
	static GameObject Portal (string name) {
		GameObject p = Box (name, Vector3.zero, new Vector3 (1, 1, 0.5f), true);
		p.AddComponent<LineRenderer> ();
		p.AddComponent<portaldoor> ();
		Obj ("Portal", p.transform);
		p.SetActive (false);
		return p;
	}
}
