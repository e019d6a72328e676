/*
 * Switches the character's capsule between three heights: 0.1 (state 0), 1 (state 1) and 2 (state
 * 2). useability steps one state up and useability2 one state down, each starting changeheight and
 * playing a sound. Tall state 2 makes the character non-transmittable. FixedUpdate keeps headbox
 * riding on top of the capsule, except while the character is eaten. resetstat forces a state from
 * outside; Ability_eat calls it with 1.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class Ability_height : MonoBehaviour {
	public GameObject thischaracter;
	bool changingheight;
	float currentheight;
	public GameObject headbox;
	private CapsuleCollider cc;
	AudioSource auSource;
	public AudioClip auRise;
	public AudioClip auLower;
	objectstat thisos;

	Animator anim;
	/// <summary>
	/// 0 short, 1 normal, 2 tall; the animator's "state" integer mirrors it.
	/// </summary>
	int state = 1;
	void Start(){
		cc = thischaracter.GetComponent<CapsuleCollider> ();
		auSource = gameObject.GetComponent<AudioSource> ();
		thisos = thischaracter.GetComponent<objectstat>();

		anim = thischaracter.GetComponentInChildren<Animator>();
	}

	void FixedUpdate(){
		if (!thischaracter.GetComponent<objectstat>().eaten) {
			headbox.SetActive (true);
			// The bounds point closest to a spot five units above the origin is the top of the
			// capsule, so the headbox sits on the head.
			Vector3 headtop = cc.ClosestPointOnBounds (thischaracter.transform.position + new Vector3 (0, 5, 0));
			headbox.GetComponent<Rigidbody> ().MovePosition (headtop);
		} else {
			headbox.SetActive (false);
		}
	}

	void useability(){
		if (!changingheight) {
			if (state == 1) {
				state = 2;
				anim.SetInteger ("state", 2);
				thisos.transmittable = false;
				StartCoroutine (changeheight (2f));
				auSource.PlayOneShot (auRise);
			} else if(state == 0) {
				state = 1;
				anim.SetInteger ("state", 1);
				StartCoroutine (changeheight (1f));
				auSource.PlayOneShot (auRise);
			}
		}

	}

	void useability2(){
		if (!changingheight) {
			if (state == 1) {
				state = 0;
				anim.SetInteger ("state", 0);
				StartCoroutine (changeheight (0.1f));
				auSource.PlayOneShot (auLower);
			} else if (state == 2 ) {
				state = 1;
				anim.SetInteger ("state", 1);
				thisos.transmittable = true;
				StartCoroutine (changeheight (1f));
				auSource.PlayOneShot (auLower);
			}
		}

	}

	IEnumerator changeheight(float h){
		changingheight = true;
		// The change is split into 18 equal fixed-step increments. For example, going from 1 to 2
		// adds 1/18 per step. The center stays at half height, so the base stays put.
		float heightdiff = h - cc.height;
		for(int i = 1; i <= 18; i++){
			cc.height += heightdiff / 18;
			cc.center = new Vector3 (0, cc.height / 2, 0);
			// Capping the radius at half the height keeps it valid at 0.1, where the radius is
			// 0.05.
			cc.radius = Mathf.Min (cc.height/2,0.25f);
			yield return new WaitForFixedUpdate ();
		}
		// Snaps to the exact target so summed increments leave no rounding error.
		cc.height = h;
		cc.center = new Vector3 (0, cc.height / 2, 0);
		cc.radius = Mathf.Min (cc.height / 2, 0.25f);
		changingheight = false;

		yield return null;
	}

	/// <summary>
	/// Values other than 0, 1 or 2 only store st in state and change nothing else.
	/// </summary>
	public void resetstat(int st){
		
		print ("resetstat" + st);
		state = st;
		switch (st) {
		case 0:
			StartCoroutine (changeheight (0.1f));
			thisos.transmittable = true;
			state = 0;
			anim.SetInteger ("state", 0);
			break;
		case 1:
			StartCoroutine (changeheight (1f));
			thisos.transmittable = true;
			state = 1;
			anim.SetInteger ("state", 1);
			print ("here");
			break;
		case 2:
			StartCoroutine (changeheight (2f));
			thisos.transmittable = false;
			state = 2;
			anim.SetInteger ("state", 2);
			break;
		}
	}
		
	/// <summary>
	/// Collider.Raycast tests only the headbox's own collider, using a one-unit upward ray that
	/// starts half a unit above it. It returns false only when that collider is hit and tagged
	/// Player.
	/// </summary>
	bool checkupside(){
		Collider coll = headbox.GetComponent<Collider> ();
		Ray beam = new Ray (coll.transform.position+new Vector3(0,0.5f,0), Vector3.up);
		RaycastHit hit;
		if (!coll.Raycast (beam, out hit, 1)) {
			return true;
		}
		if (!hit.collider.CompareTag ("Player")) {
			return true;
		}
		return false;
	}
}
