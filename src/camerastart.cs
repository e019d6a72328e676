/*
 * At start the camera jumps to the goal and waits half a second. It then glides at 3 units per
 * second until it is within 0.1 of the TouchCamera target, enables TouchCamera and disables
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camerastart : MonoBehaviour {

	void Start () {
		StartCoroutine (startthecamscript ());

	}
	TouchCamera tc;
	GameObject target;
	IEnumerator startthecamscript(){
		transform.position = FindObjectOfType<goal> ().gameObject.transform.position;

		tc = GetComponent<TouchCamera> ();
		target = tc.target;
		yield return new WaitForSeconds (0.5f);
		while (Vector3.Distance (transform.position, target.transform.position) > 0.1f) {
			transform.position = Vector3.MoveTowards (transform.position, target.transform.position, 3 * Time.deltaTime);
			yield return null;
		}
		yield return null;
		tc.enabled = true;
		this.enabled = false;
	}

}
