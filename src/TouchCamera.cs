using UnityEngine;

/// <summary>
/// Sits on the camera rig, whose child holds the Main Camera. It starts disabled; camerastart enables
/// it after the opening pan. Enabled, it keeps the rig on target, turns the rig about y by a
/// one-finger swipe and changes the camera's orthographic size by a two-finger pinch.
/// </summary>
public class TouchCamera : MonoBehaviour {
	public GameObject target;
	// Degrees of turn per pixel of swipe, and size change per pixel of pinch.
	public float rotateSpeed = 0.5f;
	public float zoomSpeed = 0.01f;
	public float minSize = 1f;
	Camera cam;

	void Start () {
		cam = GetComponentInChildren<Camera> ();
	}

	void LateUpdate () {
		if (target) {
			transform.position = target.transform.position;
		}
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			transform.Rotate (new Vector3 (0, Input.GetTouch (0).deltaPosition.x * rotateSpeed, 0));
		} else if (Input.touchCount == 2) {
			// Fingers moving apart zoom in (a smaller size), moving together zoom out.
			Touch t0 = Input.GetTouch (0);
			Touch t1 = Input.GetTouch (1);
			float before = ((t0.position - t0.deltaPosition) - (t1.position - t1.deltaPosition)).magnitude;
			float now = (t0.position - t1.position).magnitude;
			cam.orthographicSize = Mathf.Max (minSize, cam.orthographicSize - (now - before) * zoomSpeed);
		}
	}
}
