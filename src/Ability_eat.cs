/*
 * Lets a character swallow the object right in front of it and later spit it out inside a bubble.
 * useability casts a one-unit forward ray from half a unit above the character. If the ray hits an
 * objectstat object that is eattable or tagged Player, that object is marked eaten, made a
 * gravity-free trigger, and shrunk into the mouth by starteating, then hidden and kept in
 * insidestomach. useability2 spits only when that same ray hits nothing. It restores the object's
 * stored facing and hands it to a newly spawned bubble.
 */
using System.Collections;
using UnityEngine;

public class Ability_eat : MonoBehaviour {
	public GameObject thischaracter;
	/// <summary>
	/// The swallowed, deactivated object; while it is set useability does nothing and useability2
	/// can spit.
	/// </summary>
	GameObject insidestomach;
	public GameObject bubble;
	public GameObject ps;
	//eating variables
	float tmprot;
	/// <summary>
	/// Set for the whole of starteating; both useability methods refuse to act while it is true.
	/// </summary>
	bool eating;
	Vector3 tmpscale;

	AudioSource auSource;
	public AudioClip auEat;
	public AudioClip auSpit;

	void Start () {
		auSource = gameObject.GetComponent<AudioSource>();
	}

	void useability(){
		if (!eating && !insidestomach) {
			checkeat ();
			ps.GetComponent<ParticleSystem> ().Play ();
		}
	}

	void useability2(){
		if(!eating && insidestomach){
			checkvomit ();
		}
	}

	void checkeat(){
		Vector3 fwd = thischaracter.transform.TransformDirection (Vector3.forward);
		RaycastHit hit;
		if (Physics.Raycast (thischaracter.transform.position + new Vector3 (0, 0.5f, 0), fwd, out hit, 1)) {
			if (hit.transform.gameObject.GetComponent<objectstat> ()) {
				// A Player-tagged target can be eaten without being eattable, but it still needs
				// an objectstat to get this far.
				if (hit.transform.gameObject.GetComponent<objectstat> ().eattable || hit.transform.gameObject.CompareTag ("Player")) {
					hit.transform.gameObject.GetComponent<objectstat> ().eaten = true;
					hit.transform.gameObject.GetComponent<Collider> ().isTrigger = true;
					hit.transform.gameObject.GetComponent<Rigidbody> ().useGravity = false;
					StartCoroutine (starteating (hit.transform.gameObject));
					// A signed angle about y, kept so the object's facing relative to the eater
					// can be restored when it is spat out.
					tmprot = Vector3.SignedAngle(hit.transform.forward,thischaracter.transform.forward,Vector3.up);
					insidestomach = hit.transform.gameObject;
				}
			}
		} 

	}

	IEnumerator starteating(GameObject eatwhat){
		if (eatwhat.CompareTag ("Player")) {
			// The swallowed player's input stays off until bubblebehaviour turns it back on when
			// the bubble bursts.
			eatwhat.GetComponent<getinput> ().enabled = false;
			//if it is the magician, reset it to normal height
			if (eatwhat.name == "magician") {
				eatwhat.GetComponent<getinput> ().abilityobject.GetComponent<Ability_height> ().resetstat (1);
			}
		}
		eating = true;


		thischaracter.GetComponent<getinput> ().dontmove = true;
		thischaracter.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		yield return new WaitForSeconds (0.5f);
		// i falls from 1 by fixedDeltaTime each frame, so the scale shrinks linearly to 0. Each
		// frame the object moves the fraction (1 - i) of its remaining gap to a point half a unit
		// ahead of the mouth. At i = 0.5 it closes half the gap.
		for (float i = 1; i >= 0; i -= Time.fixedDeltaTime) {
			eatwhat.transform.localScale = new Vector3 (i, i, i);
			Vector3 tmpdir = thischaracter.transform.position + new Vector3 (0, 0.5f, 0) + thischaracter.transform.forward * 0.5f - eatwhat.transform.position;
			eatwhat.GetComponent<Rigidbody> ().MovePosition (eatwhat.transform.position + tmpdir * (1 - i));
			yield return null;
		}
		eating = false;
		// Deactivated rather than destroyed, so checkvomit can bring the same object back.
		eatwhat.SetActive (false);
		thischaracter.GetComponent<getinput> ().dontmove = false;
		auSource.PlayOneShot (auEat);
	}


	void checkvomit(){
		Vector3 fwd = thischaracter.transform.TransformDirection (Vector3.forward);
		RaycastHit hit;
		// Spitting needs a clear unit ahead, which is where the bubble spawns.
		if (!Physics.Raycast (thischaracter.transform.position + new Vector3 (0, 0.5f, 0), fwd, out hit, 1)) {
			GameObject b = Instantiate (bubble, thischaracter.transform.position+new Vector3(0,0.5f,0)+thischaracter.transform.forward, Quaternion.LookRotation(thischaracter.transform.forward));
			//set the object's position and angle before spew it out.
			insidestomach.transform.forward = thischaracter.transform.forward;
			// Facing the eater's forward and then turning by -tmprot gives back the angle the
			// object had relative to the eater when eaten.
			insidestomach.transform.Rotate (new Vector3 (0, -tmprot, 0));
			b.GetComponent<bubblebehaviour> ().surroundsth (insidestomach);
			insidestomach.SetActive (true);
			// An impulse of magnitude 1 along the eater's facing sends the bubble off.
			b.GetComponent<Rigidbody> ().AddForce (thischaracter.transform.forward, ForceMode.Impulse);
			insidestomach = null;
			auSource.PlayOneShot (auSpit);
		}

	}
}
