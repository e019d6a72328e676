/*
 * Builds a scrolling grid of level buttons and loads a level scene when one is clicked. Start
 * reads the viewport size and button height, works out the spacing and number of rows, and then
 * calls initList to create one button per level up to maxLv. It then scrolls the grid to the
 * button at index arrive. Each button's click handler passes its level number to lvSelect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class verticalLvList : MonoBehaviour
   
{

protected ScrollRect scrollRect;
protected RectTransform contentPanel;
//保存list用列表
private List<GameObject> LvList = new List<GameObject>();

//用來複製保存關卡按鈕的物件
public GameObject lvObj;

//最大關卡數
public int maxLv;

//單行顯示幾個關卡按鈕
public int col;

//初始化行數,列數
private int row;
//使用到的關卡按鈕數量
private int total;
//現在在第幾頁
private int page;
//關卡按鈕間距,x,y
private float spacingX;
private float spacingY;

//定位,初始位置用
private RectTransform listRectTf;
private Rect listRect;

//arrive是起始要移動到的關卡按鈕索引
public int arrive;
private int round;

//關卡名稱,規則讀取命令用
private string lvName="level";
// Use this for initialization
void Start () {
scrollRect = GameObject.Find("listRect").GetComponent<ScrollRect>();
listRectTf = gameObject.GetComponent<RectTransform>();
// The list's own RectTransform is the content that the ScrollRect moves.
contentPanel=listRectTf;
listRect=listRectTf.rect;

//計算關卡按鈕間距
spacingX = listRect.width/col;

//計算行數
row = Mathf.CeilToInt((float)maxLv/col);

//行間距
spacingY = lvObj.GetComponent<RectTransform>().rect.height;

//初始化,建立關卡按鈕
initList();

//起始移動到相對應行數
verticalSnapTo(LvList[arrive].GetComponent<RectTransform>());
}

// Update is called once per frame
void Update () {
}

//按下後移動行數
public  void verticalSnapTo (RectTransform target) {
       // Refreshes the layout so that the positions read below include the buttons that were just
       // created.
       Canvas.ForceUpdateCanvases();
       // This moves the content by the vertical gap between the target and the viewport in the
       // viewport's local space, which lines the target's row up with the viewport's pivot.
       contentPanel.anchoredPosition =
               (Vector2)scrollRect.transform.InverseTransformPoint(new Vector2(contentPanel.transform.position.x, contentPanel.transform.position.y)) -
               (Vector2)scrollRect.transform.InverseTransformPoint(new Vector2(scrollRect.transform.position.x, target.transform.position.y));
    }

//建立關卡按鈕
private void initList(){      
    
        //參考scrollView寫的
        listRectTf.sizeDelta = new Vector2(listRect.width,row*spacingY*2);
        int nextLv=1;
        for (int j = 0; j < row; j++)
        {
            // Rows are two button heights apart. For example, with a height of 50 the rows sit at
            // y 25, 125 and 225.
            float posY = spacingY / 2 + j * spacingY*2;

            for (int i = col; i > 0; i--)
            {
                // Copy the counter so each listener keeps its own level number instead of the
                // final value of nextLv.
                int lvNum = nextLv;
                // Columns fill from right to left. For example, with col 3 and a width of 300,
                // level 1 is at x 250, level 2 at 150 and level 3 at 50.
                float posX = i * spacingX-spacingX/2;
                Vector2 pos = new Vector2(posX, posY);
                GameObject lv = Instantiate(lvObj, gameObject.transform);
                lv.transform.localPosition = pos;
                lv.GetComponent<Button>().onClick.AddListener(() => lvSelect(lvNum));
                lv.GetComponentInChildren<Text>().text = lvNum.ToString();
                LvList.Add(lv);
                // Ends the last, partial row. For example, maxLv 10 and col 3 give 4 rows, and the
                // last row holds only level 10.
                if (lvNum >= maxLv)
                {
                    break;
                }
                nextLv++;
            }
        }
}

//暫時沒用到page,因為滾輪式清單沒有page的概念
public void createList()
{
    
    clearList();
    // page is never assigned, so it stays 0 and numbering starts at 1.
    int indexLv = (col * row * page)+1;
    foreach (GameObject i in LvList)
    {
        if (indexLv <= maxLv)
        {
            i.SetActive(true);
            i.GetComponentInChildren<Text>().text = indexLv.ToString();
            indexLv++;
        }
    }

}

public void clearList()
{
    foreach (GameObject i in LvList)
    {
        i.SetActive(false);
    }
}

//按下後讀取指定的關卡名稱
public static void LoadScene(string newScene)
    {
        SceneManager.LoadScene(newScene);
    }

    public void lvSelect(int lv)
    {

        Debug.Log(lv);
        // The "00" format pads the number to two digits: level 7 loads "level07" and level 12
        // loads "level12".
        LoadScene(lvName + lv.ToString("00"));
    }
}
