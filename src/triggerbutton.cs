using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pressure plate. It stays pressed while at least one rigidbody rests on it and tracks each body
/// once, so several colliders of the same body count as one.
/// </summary>
public class triggerbutton : MonoBehaviour {
	public GameObject button;//Drag the Pusher Mesh in here
	public GameObject triggertarget;// This is the object that needs to be activated
	public bool turnback = false;
	private AudioSource auSource;
	public AudioClip buttonclick;
	public AudioClip buttonrelease;
	public List<GameObject> insidethings=new List<GameObject>();
	// The solid colliders inside, so a body leaves only with the last of its colliders.
	List<Collider> insidecolliders=new List<Collider>();
	void Start() {
		auSource = GetComponent<AudioSource> ();
	}
	void OnTriggerEnter (Collider col) {
		Rigidbody body = col.gameObject.GetComponent <Rigidbody> ();
		if (body == null) {
			body = col.gameObject.GetComponentInParent <Rigidbody> ();
		}
		// Ignores trigger colliders and anything named with "hatcollider", so only solid bodies
		// press the plate.
		if (body && !col.gameObject.name.Contains("hatcollider") && !col.isTrigger) {
			insidecolliders.Add(col);
			if(!insidethings.Contains(body.gameObject)){
				// Only the first body to arrive presses the plate and fires triggerthing; later
				// bodies are just counted.
				if(insidethings.Count<1){
button.transform.localPosition = new Vector3(0F,-0.1F,0F);//Push the thingy down for button-effect
triggertarget.SendMessage("triggerthing");
auSource.PlayOneShot(buttonclick);
				}
				insidethings.Add(body.gameObject);

			}
		}
	}
	
	void OnTriggerExit (Collider col) {
		Rigidbody body = col.gameObject.GetComponent <Rigidbody> ();
		if (body == null) {
			body = col.gameObject.GetComponentInParent <Rigidbody> ();
		}
		if (body && insidecolliders.Remove(col) && !insidecolliders.Exists(c => c.GetComponentInParent<Rigidbody>() == body) && insidethings.Contains(body.gameObject)) {
			insidethings.Remove(body.gameObject);
			// The plate releases only when the last tracked body leaves.
			if(insidethings.Count<1){
				button.transform.localPosition = new Vector3(0F,0F,0F);//Back! Restore!
				if(turnback){
					triggertarget.SendMessage("triggerback");
					auSource.PlayOneShot(buttonrelease);
					//When you leave, the restore event get's triggered if the restore bool is the checked
				}
			}
		}
	}
}
