/*
 * On start, finds the "Lv_Group" content and the "Lv4" element by name and scrolls the content
 * through SnapTo so that element is brought into view.
 */
using UnityEngine;
using UnityEngine.UI;

public class centerObject : MonoBehaviour {
    protected ScrollRect scrollRect;

    protected RectTransform contentPanel;


    public void SnapTo(RectTransform target)
    {
        // Forces a layout pass first so the positions read below are current.
        Canvas.ForceUpdateCanvases();

        // Offset is the content position minus the target position, both converted into the scroll
        // rect's local space.
        contentPanel.anchoredPosition =
            (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position)
            - (Vector2)scrollRect.transform.InverseTransformPoint(target.position);
    }

    void Start()
    {
        scrollRect = this.gameObject.GetComponent<ScrollRect>();
        contentPanel = GameObject.Find("Lv_Group").GetComponent<RectTransform>();
        SnapTo(GameObject.Find("Lv4").GetComponent<RectTransform>());
        
    }
}
