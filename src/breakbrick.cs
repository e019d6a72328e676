using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class breakbrick : MonoBehaviour {
	public GameObject brick;
	public bool breaking;

	/// <summary>
	/// The first collision with a body that has a Rigidbody starts the shake. Later hits do nothing
	/// while breaking is set.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if (col.gameObject.GetComponent<Rigidbody> () && !breaking) {
			StartCoroutine (fallanim ());
			breaking = true;
		}
	}

	void fall () {
		GetComponent<Rigidbody> ().isKinematic = false;
	}

	IEnumerator fallanim(){
		Vector3 startpos = transform.localPosition;
		// This runs about 2 s worth of fixedDeltaTime steps, one per frame. Random.Range with ints
		// excludes the max, so j is -1, 0 or 1 and the shake goes either way along x, up to 0.2.
		for (float i = 0; i < 2; i += Time.fixedDeltaTime) {
			int j = Random.Range (-1, 2);
			transform.localPosition = new Vector3 (startpos.x + (i * j * 0.1f), startpos.y, startpos.z);
			yield return null;
		}
		// The brick returns to its start before turning non-kinematic, so it falls from there.
		transform.localPosition = startpos;

		fall ();
		yield return null;
	}


}
