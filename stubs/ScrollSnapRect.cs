// Replacement for the third-party paging script on "listRect", called members only: init() counts the
// pages (children of its ScrollRect's content) and the page width (its own rect); LerpToPage(n) eases the
// content's anchoredPosition to page n over the next frames.
using UnityEngine;
using UnityEngine.UI;

public class ScrollSnapRect : MonoBehaviour {
	int pageCount;
	float pageWidth;
	Vector2 target;
	bool lerping;

	public void init () {
		RectTransform content = GetComponent<ScrollRect> ().content;
		pageCount = content.childCount;
		pageWidth = GetComponent<RectTransform> ().rect.width;
	}

	public void LerpToPage (int page) {
		page = System.Math.Max (0, System.Math.Min (page, pageCount - 1));
		target = new Vector2 (-page * pageWidth, 0);
		lerping = true;
	}

	void Update () {
		if (!lerping) return;
		RectTransform content = GetComponent<ScrollRect> ().content;
		content.anchoredPosition = Vector2Lerp (content.anchoredPosition, target, 10 * Time.deltaTime);
		if ((content.anchoredPosition - target).magnitude < 0.25f) {
			content.anchoredPosition = target;
			lerping = false;
		}
	}

	static Vector2 Vector2Lerp (Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01 (t);
}
