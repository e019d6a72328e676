/*
 * Each frame, finds the lvList element nearest the center marker horizontally and, unless a drag
 * is active, eases panel toward minus that index times the spacing. StartDrag and EndDrag toggle
 * the flag that pauses the easing.
 */
using UnityEngine;
using UnityEngine.UI;

public class horizontalSnap : MonoBehaviour {
    public RectTransform panel;
    public GameObject[] lvList;
    public RectTransform center;
    private float[] distance;
    private bool dragging;
    private int listDistance;
    private int minListNum;
    // Use this for initialization
    void Start () {
        distance = new float[lvList.Length];
        // Spacing comes from the first two elements' anchored x, truncated to int, so lvList needs
        // at least two entries.
        listDistance = (int)Mathf.Abs(lvList[1].GetComponent<RectTransform>().anchoredPosition.x - (lvList[0].GetComponent<RectTransform>().anchoredPosition.x));
    }
	
	// Update is called once per frame
	void Update () {
	    for(int i=0;i<lvList.Length;i++)
        {
            distance[i] = Mathf.Abs(center.transform.position.x - lvList[i].transform.position.x);
        }

        float minDistance = Mathf.Min(distance);
        for(int i =0;i<lvList.Length; i++)
        {
            // On ties the last matching index wins.
            if (minDistance == distance[i])
            {
                minListNum = i;
            }
        }

        if(!dragging)
        {
            LerpToList(minListNum * -listDistance);
        }
	}

    private void LerpToList(int position)
    {
        // Covers Time.deltaTime*10 of the remaining gap each frame, e.g. about 0.17 at 60 fps, so
        // motion slows as it nears the target.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
        Debug.Log(newPosition);
        panel.anchoredPosition = newPosition;
    }

    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
}
