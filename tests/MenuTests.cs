using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	static string loaded;

	static void Levels(params string[] names)
	{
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
		Image Level(int n) => content.transform.GetChild((n - 1) / 12).GetChild((n - 1) % 12).GetComponent<Image>();
		Assert.Equal(Color.green, Level(1).color);
		Assert.Equal(Color.red, Level(2).color);
		Assert.Equal(Color.gray, Level(3).color);
		Assert.Equal(Color.gray, Level(13).color);
		Assert.Equal(Color.gray, Level(25).color);
		Assert.Equal(6, content.transform.GetChild(2).childCount);
		Run(2);
		Assert.Equal(-800, ((RectTransform)content.transform).anchoredPosition.x, 1);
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
		Assert.Equal("12", Button(11).GetComponentInChildren<Text>().text);
		grid.next();
		Assert.Equal("13", Button(0).GetComponentInChildren<Text>().text);
		Assert.False(Button(1).gameObject.activeSelf);
		grid.back();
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
		var list = Add<verticalLvList>(content);
		list.lvObj = LevelButton();
		list.maxLv = 5;
		list.col = 3;
		Run(0.1f);
		Assert.Equal(5, content.transform.childCount);
		Assert.Equal(200, ((RectTransform)content.transform).sizeDelta.y);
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
			snap.lvList[i] = Ui("item" + i, new Vector2(100, 100), panel.transform);
			((RectTransform)snap.lvList[i].transform).anchoredPosition = new Vector2(200 * i, 0);
		}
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
