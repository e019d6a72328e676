/*
 * Fires a laser from the character's chest that bounces off reflectable surfaces and leaves a
 * portal on portable ones. useability places portalA and useability2 places portalB. castlaser
 * recurses once per bounce, adding a LineRenderer point each time. linewidthanim thins the line
 * over about half a second and then collapses it; castingportal blocks new casts until then. A
 * surface holding a portal has its collider off, and it is re-enabled when that portal moves
 * elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ability_portal : MonoBehaviour {
	public GameObject thischaracter;
	/// <summary>
	/// All layers except layer 9.
	/// </summary>
	public LayerMask mask = ~(1 << 9);
	public GameObject portalA;
	public GameObject portalB;
	public GameObject ps;

	GameObject occupyobjectA;
	GameObject occupyobjectB;
	LineRenderer lr;
	/// <summary>
	/// Segment count, which is also the index of the line point the current segment ends at.
	/// </summary>
	int reflecttime;

	bool castingportal;
	/// <summary>
	/// True places portalA, false portalB.
	/// </summary>
	bool whichportal = true;

	AudioSource auSource;
	public AudioClip auCreate;
	public AudioClip auMiss;
	// Use this for initialization
	void Start () {
		lr = GetComponent<LineRenderer> ();
		auSource = gameObject.GetComponent<AudioSource> ();
	}

	void useability(){
		if( !castingportal){
			reflecttime = 1;
			whichportal = true;
			lr.SetPosition (0, thischaracter.transform.position+new Vector3(0,0.5f,0));
			StartCoroutine (linewidthanim ());
			castlaser (thischaracter.transform.position + new Vector3 (0, 0.5f, 0), thischaracter.transform.forward, reflecttime);
		}
	}

	void useability2(){
		if( !castingportal){
			reflecttime = 1;
			whichportal = false;
			lr.SetPosition (0, thischaracter.transform.position+new Vector3(0,0.5f,0));
			StartCoroutine (linewidthanim ());
			castlaser (thischaracter.transform.position+new Vector3(0,0.5f,0), thischaracter.transform.forward, reflecttime);
		}
	}

	void castlaser(Vector3 tmppos, Vector3 fwd, int tmpnum){

		// Point 0 is the origin set in useability; point tmpnum is where this segment ends.
		lr.positionCount = tmpnum+1;

		RaycastHit hit;
		// The raycast runs first. Once tmpnum reaches 50, even a hit is drawn as a straight
		// 50-unit miss, which ends the recursion.
		if (Physics.Raycast (tmppos, fwd, out hit, 100, mask) && tmpnum<50) {
			GameObject surfaceobject = hit.collider.gameObject;
			lr.SetPosition (tmpnum, hit.point);
			if (surfaceobject.GetComponent<objectstat> ()) {
				if (surfaceobject.GetComponent<objectstat> ().portable) {
					createportal (hit, fwd);
				} else if (surfaceobject.GetComponent<objectstat> ().reflectable) {
					reflecttime += 1;
					// Reflects about the surface's right axis, not the hit normal. For example,
					// forward (1,0,0) against right (1,0,0) gives (-1,0,0).
					castlaser (hit.point, Vector3.Reflect (fwd, surfaceobject.transform.right), reflecttime);
				} else {
					hitwrongthing (hit.point, fwd);
				}
			//if the ray hit something without stats, treat it as a miss.
			} else {
				hitwrongthing (hit.point, fwd);
			}
		} else {
			lr.SetPosition (tmpnum, tmppos + fwd*50);
		}
	}

	void hitwrongthing(Vector3 pos, Vector3 dir){

		auSource.PlayOneShot (auMiss);
		ps.transform.position = pos;
		ps.transform.forward = dir;
		ps.GetComponent<ParticleSystem> ().Play ();
	}

	void createportal(RaycastHit hit, Vector3 fwd){
		GameObject surface = hit.collider.gameObject;
		// Stays disabled while this surface holds a portal.
		surface.GetComponent<Collider> ().enabled = false;
		if (whichportal) {
			portalA.SetActive (true);
			StartCoroutine (createportalanim (portalA));
			if (occupyobjectA) {
				occupyobjectA.GetComponent<Collider> ().enabled = true;
			}
			// The portal faces back toward where the laser came from, and it is centered on the
			// surface's position rather than on the hit point.
			portalA.transform.forward = -fwd;
			portalA.transform.position = surface.transform.position;
			portalA.transform.parent = surface.transform;
			occupyobjectA = surface;
		} else {
			portalB.SetActive (true);
			StartCoroutine (createportalanim (portalB));
			if (occupyobjectB) {
				occupyobjectB.GetComponent<Collider> ().enabled = true;
			}
			portalB.transform.forward = -fwd;
			portalB.transform.position = surface.transform.position;
			portalB.transform.parent = surface.transform;
			occupyobjectB = surface;
		}
	}

	IEnumerator createportalanim(GameObject door){
		auSource.PlayOneShot (auCreate);
		// Only a first child whose name contains "Portal" is animated. Its x and y grow from 0 to
		// 0.5, one deltaTime step per fixed update, and then z is set to 0.5 too.
		if (door.transform.GetChild (0).gameObject.name.Contains ("Portal")) {
			
			GameObject circle = door.transform.GetChild (0).gameObject;
			circle.transform.localScale = Vector3.zero;
			for (float i = 0; i <= 0.5f; i += Time.deltaTime) {
				circle.transform.localScale = new Vector3 (i, i, 1f);
				yield return new WaitForFixedUpdate ();
			}
			circle.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		}
	}

	IEnumerator linewidthanim(){
		castingportal = true;
		for(float i = 0; i <= 0.5f; i += Time.deltaTime){
			// Width goes from 0.05 to 0 as i reaches 0.5, since 0.05 - 0.5/10 = 0.
			setlinewidth (0.05f - i / 10);
			yield return null;
		}
		// A single point hides the line.
		lr.positionCount = 1;
		castingportal = false;
	}

	void setlinewidth(float w){
		lr.startWidth = w;
		lr.endWidth = w;
	}
}
