/*
 * Carries a spat-out object and releases it when the bubble touches something. surroundsth parents
 * the object to the bubble, centers it, makes it kinematic and non-transmittable, and halves its
 * scale. On a qualifying trigger contact the bubble restores the object's physics and scale,
 * clears eaten, and re-enables a player's input. It then hides and destroys itself.
 */
using UnityEngine;

public class bubblebehaviour : MonoBehaviour {

	GameObject sthinside;
	public AudioClip bubblebreak;

	AudioSource auSource;
	// Use this for initialization
	void Start () {
		auSource = GetComponent<AudioSource> ();
	}

	public void surroundsth(GameObject sth){
		sthinside = sth;
		sth.transform.parent = transform;
		sth.transform.position = transform.position;
		if (sth.GetComponent<Rigidbody> ()) {
			sth.GetComponent<Rigidbody> ().isKinematic = true;
		}
		if (sth.GetComponent<objectstat> ()) {
			sth.GetComponent<objectstat> ().transmittable = false;
		}
		sth.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
	}

	void OnTriggerEnter(Collider col){
		// Ignores the carried object, anything under the bubble's own root, and other triggers
		// unless they are bubbles.
		if (col.gameObject != sthinside && col.gameObject.transform.root != transform ) {
			if (!col.isTrigger || (col.isTrigger && col.GetComponent<bubblebehaviour>())){
				sthinside.transform.parent = null;
				sthinside.transform.localScale = new Vector3(1f,1f,1f);
				if (sthinside.GetComponent<Rigidbody> ()) {
					Rigidbody rb = sthinside.GetComponent<Rigidbody> ();
					rb.isKinematic = false;
					rb.useGravity = true;
				}
				if (sthinside.GetComponent<Collider> ()) {
					sthinside.GetComponent<Collider> ().isTrigger = false;
				}
				if (sthinside.CompareTag ("Player")) {
					sthinside.GetComponent<getinput> ().enabled = true;
				}
				if (sthinside.GetComponent<objectstat> ()) {
					sthinside.GetComponent<objectstat> ().eaten = false;
					sthinside.GetComponent<objectstat> ().transmittable = true;
				}

				auSource.PlayOneShot (bubblebreak);
				// The bubble is hidden at once but destroyed a second later, so the break sound
				// can play.
				GetComponent<MeshRenderer> ().enabled = false;
				GetComponent<SphereCollider> ().enabled = false;
				Destroy (gameObject, 1f);
			}
		}

	}

}
