/*
 * Lays out one page of col by row level buttons inside this RectTransform and moves between pages
 * up to maxLv with next and back. Buttons are created once; createList hides them all, then
 * relabels and shows only those whose level is at most maxLv. Clicking a button loads the scene
 * for that level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class lvList : MonoBehaviour {
    public GameObject lvObj;
    public int maxLv;
    private string lvName = "level";
    private List<GameObject> LvList = new List<GameObject>();
    public int col;
    public int row;
    private int total;
    private int page;
    private float spacingX;
    private float spacingY;

    // Use this for initialization
    void Start () {
        Rect panel = gameObject.GetComponent<RectTransform>().rect;
        // Cells are equal fractions of the panel, and each button is placed at its cell's center.
        spacingX = panel.width / col;
        spacingY = panel.height / row;
        total = col * row;
        initList();
    }
	
    private void initList()
    {
        // Rows run from the top (i = row) down, so level 1 sits top-left; positions are relative
        // to this object's pivot.
        for(int i=row;i>0;i--)
        {
            float posY = i * spacingY - spacingY / 2;
            for (int j=0;j<col;j++)
            {
                int lvNum = (row - i) * col + j + 1;
                float posX = spacingX / 2 + j * spacingX;
                Vector2 pos = new Vector2(posX, posY);
                GameObject button = Instantiate(lvObj, gameObject.transform);
                // The listener reads page at click time, so after paging the same button yields a
                // different level, e.g. slot 3 on page 2 of a 3x4 grid gives 12*2+3 = 27.
                button.GetComponent<Button>().onClick.AddListener(() => lvSelect(total * page + lvNum));
                LvList.Add(button);
                button.transform.localPosition = pos;
            }
        }
        createList();
    }
    public void createList()
    {
        clearList();
        int lvNum = col * row * page + 1;
        foreach (GameObject button in LvList)
        {
            if (lvNum <= maxLv)
            {
                button.SetActive(true);
                button.GetComponentInChildren<Text>().text = lvNum.ToString();
                lvNum++;
            }
        }
        
    }

    public void clearList()
    {
        foreach (GameObject button in LvList)
        {
            button.SetActive(false);
        }
    }

    public void next()
    {
        // Advances only if the next page would start at or below maxLv, e.g. total 12, page 0,
        // maxLv 13 gives 12 < 13, so page 1 opens at level 13.
        if (total * page + total < maxLv)
        {
            page++;
            createList();
        }
    }

    public void back()
    {
        // Keeps page from dropping below zero.
        if (page > 0)
        {
            page--;
            createList();
        }
    }

    public static void LoadScene(string newScene)
    {
        SceneManager.LoadScene(newScene);
    }

    public void lvSelect(int lv)
    {
        Debug.Log(lv);
        // Padded to two digits, so 7 loads "level07".
        LoadScene(lvName + lv.ToString("00"));
    }
}
