/*
 * Builds a paged grid of level buttons at start while fading a cover image out, then snaps the
 * list to the page holding arrive. Each page is a clone of listObject filled with up to col*row
 * clones of lvObj, and each page adds one indicator to pageGroup. A button is green when a saved
 * key such as "level07" exists, red when its number is at most the cleared count, and grey with no
 * listener otherwise. Clicking fades the image back in and then loads the scene named by the
 * padded level number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class horizontalLvList : MonoBehaviour {
    public GameObject lvObj;
    public GameObject listObject;
    private List<GameObject> LvList = new List<GameObject>();
    /// <summary>
    /// Highest playable level; replaced by the "levelcleared" pref when that key exists.
    /// </summary>
    public int maxLv = 1;
    public int totallv = 30;
    public GameObject pageObject;
    public GameObject unselectpage;
    public HorizontalLayoutGroup pageGroup;
    public int col;
    public int row;
    private int total;
    private int pageNum;
    private string lvName = "level";
    private GridLayoutGroup listGrid;
    private float spacingX;
    private float spacingY;
    public Image im;
    /// <summary>
    /// Level whose page is shown first; e.g. arrive 1 with 16 per page gives floor(1/16) = page 0.
    /// </summary>
    public int arrive = 1;


    // Use this for initialization
    void Start()
    {
        StartCoroutine(fadein());
        if (PlayerPrefs.HasKey("levelcleared"))
        {
            maxLv = PlayerPrefs.GetInt("levelcleared");
        }
        listGrid = listObject.GetComponent<GridLayoutGroup>();
        // Set on the prototype before initList clones it, so every page inherits the column count.
        listGrid.constraintCount = col;
        total = col * row;
        // e.g. 30 levels at 4x4 = 16 per page gives ceil(1.875) = 2 pages.
        pageNum = Mathf.CeilToInt((float)totallv / total);
        initList();

        // Runs after initList, which has already called init on the same ScrollSnapRect.
        GameObject.Find("listRect").GetComponent<ScrollSnapRect>().LerpToPage((int)Mathf.Floor((float)arrive / total));
    }

    private void initList()
    {
        int lvNum = 1;
        for (int i = 0; i < pageNum; i++)
        {
            GameObject singleList = Instantiate(listObject, gameObject.transform);
            for (int j = 0; j < total; j++)
            {
                // Copied each iteration so every listener captures its own number rather than the
                // shared, still-changing lvNum.
                int buttonLv = lvNum;
                GameObject button = Instantiate(lvObj, singleList.transform);
                button.GetComponentInChildren<Text>().text = lvNum.ToString();
                LvList.Add(button);
                // Keys are zero-padded, so level 7 checks "level07".
                if (PlayerPrefs.HasKey(lvName + lvNum.ToString("00")))
                {
                    button.GetComponent<Image>().color = Color.green;
                    button.GetComponent<Button>().onClick.AddListener(() => lvSelect(buttonLv));
                }
                else if( lvNum <= maxLv)
                {
                    button.GetComponent<Image>().color = Color.red;
                    button.GetComponent<Button>().onClick.AddListener(() => lvSelect(buttonLv));
                }
                else
                {
                    button.GetComponent<Image>().color = Color.gray;
                }
                lvNum++;
                // Checked after the button is made, so level totallv itself gets a button and the
                // last page may be left partly empty.
                if (buttonLv >= totallv)
                {
                    break;
                }
            }
            // The first page gets the pageObject indicator, the rest get unselectpage.
            if (i == 0)
            {
                Instantiate(pageObject, pageGroup.transform);
            }
            else
            {
                Instantiate(unselectpage, pageGroup.transform);
            }
            
        }
        GameObject.Find("listRect").GetComponent<ScrollSnapRect>().init();
    }

    public void createList()
    {
        // Numbering starts at col*row*pageNum + 1; buttons are relabelled and shown in LvList
        // order only while that number stays at or below maxLv.
        int lvNum = col*row *pageNum + 1;
        foreach (GameObject button in LvList)
        {
            if (lvNum <= maxLv)
            {
                button.GetComponentInChildren<Text>().text = lvNum.ToString();
                button.SetActive(true);
                lvNum++;
            }
        }

    }

    public static void LoadScene(string newScene)
    {
        SceneManager.LoadScene(newScene);
    }

    public void lvSelect(int lv)
    {
        StartCoroutine(fadeoutloadscene(lv));
    }

    private IEnumerator fadein()
    {
        Color tmpcolor = im.color; 
        tmpcolor.a = 1;
        im.color = tmpcolor;
        // Alpha drops by the frame time each frame, so the fade lasts about one second.
        for (float alpha = im.color.a; alpha > 0f; alpha -= Time.deltaTime)
        {
            tmpcolor.a = alpha;
            im.color = tmpcolor;
            yield return null;
        }
        // Pins alpha to exactly zero, since the loop exits with it at or just below zero.
        tmpcolor.a = 0;
        im.color = tmpcolor;
        yield return null;
    }

    private IEnumerator fadeoutloadscene(int lv)
    {
        Color tmpcolor = im.color;
        // Starts from the current alpha, so an image that is already partly opaque reaches full
        // opacity sooner.
        for (float alpha = im.color.a; alpha < 1f; alpha += Time.deltaTime)
        {
            tmpcolor.a = alpha;
            im.color = tmpcolor;
            yield return null;
        }
        tmpcolor.a = 1;
        im.color = tmpcolor;
        // The scene loads only once the image is fully opaque.
        LoadScene(lvName + lv.ToString("00"));
        yield return null;
    }
}
