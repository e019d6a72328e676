/*
 * Flags Player-tagged objects as on ice while they are inside this trigger. Leaving clears the
 * flag and resets the constraints to rotation-only, which removes any axis lock getinput set while
 * sliding.
 */
using System.Collections.Generic;
using UnityEngine;

public class iceslideground : MonoBehaviour {

	List<GameObject> inzonelist = new List<GameObject>();
	
	void Start () {
	}
	
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.CompareTag("Player"))
		{
			inzonelist.Add(col.gameObject);
			col.gameObject.GetComponent<getinput>().oniceground = true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			inzonelist.Remove(col.gameObject);
			col.gameObject.GetComponent<getinput>().oniceground = false;
			col.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		}
	}
}
