/*
 * Tests the menu and level-select scripts, either in UI trees built here or in the loaded menu
 * scene. Levels installs a scene list whose callback stores each loaded scene name in the static
 * loaded, which the tests read after invoking a button's onClick. LevelButton is a prefab
 * template, made of an image, a button and a child label, that the list scripts clone. Ui makes
 * named RectTransform objects of a given size under an optional parent. MenuSceneTests covers
 * centring, the volume sliders, link buttons, progress presets and the menu that persists across
 * scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	static string loaded;

	static void Levels(params string[] names)
	{
		// Reset first, so that a name left over from an earlier load cannot satisfy a check.
		loaded = null;
		SceneManager.SetScenes(n => loaded = n, names);
	}

	/// <summary>A level button template: image, button, label child.</summary>
	static GameObject LevelButton()
	{
		var b = new GameObject("lv") { prefab = true };
		Add<RectTransform>(b).sizeDelta = new Vector2(50, 50);
		Add<Image>(b);
		Add<Button>(b);
		Add<Text>(new GameObject("label") { transform = { parent = b.transform } });
		return b;
	}

	static GameObject Ui(string name, Vector2 size, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		Add<RectTransform>(g).sizeDelta = size;
		return g;
	}

	[Fact]
	public void Pages()
	{
		Levels("menu", "levelselect", "level02");
		PlayerPrefs.SetInt("level01", 1);
		PlayerPrefs.SetInt("levelcleared", 2);
		var rect = Ui("listRect", new Vector2(800, 600));
		var content = Ui("content", new Vector2(800, 600), rect.transform);
		Add<ScrollRect>(rect).content = (RectTransform)content.transform;
		Add<ScrollSnapRect>(rect);
		// 4 columns by 3 rows give 12 levels a page. Three pages are expected, with 6 buttons on
		// the last, which makes 30 levels.
		var list = Add<horizontalLvList>(content);
		list.lvObj = LevelButton();
		list.listObject = new GameObject("page") { prefab = true };
		Add<GridLayoutGroup>(list.listObject);
		list.pageObject = new GameObject("marker") { prefab = true };
		list.unselectpage = new GameObject("unselected") { prefab = true };
		list.pageGroup = Add<HorizontalLayoutGroup>(new GameObject("markers"));
		list.im = Add<Image>(new GameObject("fade"));
		list.col = 4;
		list.row = 3;
		list.arrive = 14;
		Run(0.1f);
		Assert.Equal(3, content.transform.childCount);
		Assert.Equal("marker(Clone)", list.pageGroup.transform.GetChild(0).name);
		// Maps a level number to its page (n-1)/12 and its slot (n-1)%12. Level 13 is page 1, slot
		// 0, and level 25 is page 2, slot 0.
		Image Level(int n) => content.transform.GetChild((n - 1) / 12).GetChild((n - 1) % 12).GetComponent<Image>();
		Assert.Equal(Color.green, Level(1).color);
		Assert.Equal(Color.red, Level(2).color);
		Assert.Equal(Color.gray, Level(3).color);
		Assert.Equal(Color.gray, Level(13).color);
		Assert.Equal(Color.gray, Level(25).color);
		Assert.Equal(6, content.transform.GetChild(2).childCount);
		Run(2);
		// After 2 s the content is expected to have snapped one 800-wide page to the left.
		Assert.Equal(-800, ((RectTransform)content.transform).anchoredPosition.x, 1);
		// After both clicks, the name recorded in loaded must be level02.
		Level(3).GetComponent<Button>().onClick.Invoke();
		Level(2).GetComponent<Button>().onClick.Invoke();
		Run(1.1f);
		Assert.Equal("level02", loaded);
	}

	[Fact]
	public void Grid()
	{
		Levels("level07", "level13");
		var panel = Ui("grid", new Vector2(400, 300));
		var grid = Add<lvList>(panel);
		grid.lvObj = LevelButton();
		grid.col = 4;
		grid.row = 3;
		grid.maxLv = 13;
		Run(0.1f);
		Transform Button(int i) => panel.transform.GetChild(i);
		// 12 buttons a page, so button 11 reads 12.
		Assert.Equal("12", Button(11).GetComponentInChildren<Text>().text);
		// next() shows the second page, where only level 13 of maxLv 13 is active. back() returns
		// to the first.
		grid.next();
		Assert.Equal("13", Button(0).GetComponentInChildren<Text>().text);
		Assert.False(Button(1).gameObject.activeSelf);
		grid.back();
		// Button 6 is level 7, which loads level07.
		Button(6).GetComponent<Button>().onClick.Invoke();
		Run(0.02f);
		Assert.Equal("level07", loaded);
	}

	[Fact]
	public void ScrollList()
	{
		Levels("level03");
		var rect = Ui("listRect", new Vector2(300, 200));
		Add<ScrollRect>(rect);
		var content = Ui("content", new Vector2(300, 200), rect.transform);
		rect.transform.position = new Vector3(400, 300, 0);
		var list = Add<verticalLvList>(content);
		list.lvObj = LevelButton();
		list.maxLv = 5;
		list.col = 3;
		Run(0.1f);
		Assert.Equal(5, content.transform.childCount);
		Assert.Equal(200, ((RectTransform)content.transform).sizeDelta.y);
		// The snap moves the content up and down only.
		Assert.Equal(0, ((RectTransform)content.transform).anchoredPosition.x);
		// createList hides the buttons, then shows and relabels levels 1..maxLv.
		foreach (Transform b in content.transform)
			b.GetComponentInChildren<Text>().text = "x";
		list.createList();
		for (int i = 0; i < 5; i++)
		{
			Assert.True(content.transform.GetChild(i).gameObject.activeSelf);
			Assert.Equal((i + 1).ToString(), content.transform.GetChild(i).GetComponentInChildren<Text>().text);
		}
		// Child 2 is level 3, which loads level03.
		content.transform.GetChild(2).GetComponent<Button>().onClick.Invoke();
		Run(0.02f);
		Assert.Equal("level03", loaded);
	}

	[Fact]
	public void Snap()
	{
		var canvas = new GameObject("canvas");
		canvas.transform.position = new Vector3(100, 0, 0);
		var center = Ui("center", Vector2.zero, canvas.transform);
		var panel = Ui("panel", new Vector2(600, 100), canvas.transform);
		var snap = Add<horizontalSnap>(panel);
		snap.panel = (RectTransform)panel.transform;
		snap.center = (RectTransform)center.transform;
		snap.lvList = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The items sit at x 0, 200 and 400 inside the panel.
			snap.lvList[i] = Ui("item" + i, new Vector2(100, 100), panel.transform);
			((RectTransform)snap.lvList[i].transform).anchoredPosition = new Vector2(200 * i, 0);
		}
		// From -230 the snap settles at -200, which brings item 1 to the centre. After StartDrag
		// the panel no longer snaps, so -330 holds.
		snap.panel.anchoredPosition = new Vector2(-230, 0);
		Run(3);
		Assert.Equal(-200, snap.panel.anchoredPosition.x, 0);
		snap.StartDrag();
		snap.panel.anchoredPosition = new Vector2(-330, 0);
		Run(1);
		Assert.Equal(-330, snap.panel.anchoredPosition.x, 0);
	}

	[Fact]
	public void Fade()
	{
		var g = new GameObject("fade");
		var im = Add<Image>(g);
		var fc = Add<fadecanvas>(g);
		Run(0.02f);
		// fadein starts fully opaque and clears over about a second: about half at 0.5 s and 0 by
		// 1.1 s. fadeout goes back to 1 within 1.1 s.
		fc.fadein();
		Assert.Equal(1, im.color.a, 2);
		Run(0.5f);
		Assert.InRange(im.color.a, 0.3f, 0.7f);
		Run(0.6f);
		Assert.Equal(0, im.color.a);
		fc.fadeout();
		Run(1.1f);
		Assert.Equal(1, im.color.a);
	}
}

public class MenuSceneTests : Scene
{
	[Fact]
	public void Center()
	{
		var rect = new GameObject("rect");
		rect.transform.position = new Vector3(50, 20, 0);
		Add<ScrollRect>(rect);
		var group = new GameObject("Lv_Group") { transform = { parent = rect.transform } };
		Add<RectTransform>(group);
		// Six markers at x 100 to 600 under Lv_Group. centerObject is expected to move the rect
		// onto Lv4.
		for (int i = 1; i <= 6; i++)
			Add<RectTransform>(new GameObject("Lv" + i) { transform = { parent = group.transform } }).anchoredPosition = new Vector2(100 * i, 30);
		Add<centerObject>(rect);
		Run(0.02f);
		Assert.True(rect.transform.position == GameObject.Find("Lv4").transform.position);
	}

	[Fact]
	public void Volume()
	{
		Load("menu");
		// Setting a Slider's value invokes its onValueChanged, which is expected to write musicVol
		// and sfxVol on the mixer.
		GameObject.Find("Music").GetComponent<Slider>().value = -20;
		GameObject.Find("Sfx").GetComponent<Slider>().value = -5;
		var mixer = Object.FindObjectOfType<SetAudioLevels>().mainMixer;
		mixer.GetFloat("musicVol", out float music);
		mixer.GetFloat("sfxVol", out float sfx);
		Assert.Equal((-20f, -5f), (music, sfx));
		// A settingslider created later reads -20 back into its music slider.
		var shown = Add<settingslider>(new GameObject("settings"));
		shown.mainMixer = mixer;
		shown.musicsli = Add<Slider>(new GameObject("m"));
		shown.sfxsli = Add<Slider>(new GameObject("s"));
		Run(0.02f);
		Assert.Equal(-20, shown.musicsli.value);
	}

	[Fact]
	public void VolumeWithoutParameterChangesNothing()
	{
		var levels = Add<SetAudioLevels>(new GameObject("levels"));
		// This mixer has only musicVol, so SetSfxLevel leaves sfxVol absent and musicVol still at
		// 0.
		levels.mainMixer = new UnityEngine.Audio.AudioMixer("musicVol");
		var slider = Add<Slider>(new GameObject("s"));
		slider.value = -30;
		levels.SetSfxLevel(slider.gameObject);
		Assert.False(levels.mainMixer.GetFloat("sfxVol", out _));
		levels.mainMixer.GetFloat("musicVol", out float music);
		Assert.Equal(0, music);
	}

	[Fact]
	public void Credits()
	{
		Load("menu");
		// Console output is captured while both buttons are clicked and is restored before the
		// checks.
		var output = new System.IO.StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(output);
		Click("Email");
		Click("Facebook");
		System.Console.SetOut(console);
		// Splitting on a string gives one more piece than the number of times it occurs, so Length
		// - 1 equal to 2 means both clicks wrote it.
		Assert.Equal(2, output.ToString().Split("https://www.facebook.com/ExampleStudio/").Length - 1);
	}

	[Fact]
	public void Progress()
	{
		Load("menu");
		// Four clicks leave levelcleared unset. The fifth sets it to 30, and setplayerpref(5)
		// writes 5 directly.
		for (int i = 0; i < 4; i++) Click("Progress");
		Assert.False(PlayerPrefs.HasKey("levelcleared"));
		Click("Progress");
		Assert.Equal(30, PlayerPrefs.GetInt("levelcleared"));
		Object.FindObjectOfType<clearplayerpref>().setplayerpref(5);
		Assert.Equal(5, PlayerPrefs.GetInt("levelcleared"));
	}

	[Fact]
	public void SceneChangeAndLastingMenu()
	{
		Load("menu");
		var menu = GameObject.Find("Menu");
		// Start loads levelselect, while the Menu object survives with its MenuPanel hidden.
		Click("Start");
		Run(0.04f);
		Assert.Equal("levelselect", SceneManager.GetActiveScene().name);
		Assert.True(menu);
		Assert.False(menu.transform.Find("MenuPanel").gameObject.activeSelf);
		// Reloading scene 0 keeps a single DontDestroy and shows the panel again.
		SceneManager.LoadScene(0);
		Run(0.04f);
		Assert.Single(Object.FindObjectsOfType<DontDestroy>());
		Assert.True(menu.transform.Find("MenuPanel").gameObject.activeSelf);
	}
}
