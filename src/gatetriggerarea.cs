/*
 * Reparents rigidbody objects that enter this trigger under this object, so they move with it.
 * When they leave, they are detached.
 */
using System.Collections.Generic;
using UnityEngine;

public class gatetriggerarea : MonoBehaviour {

	List<GameObject> childinside = new List<GameObject>();

	void Start () {
	}
	
	void Update () {
		
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.GetComponent<Rigidbody>())
		{
			// If the collider's parent has no Rigidbody, the collider's own object is carried.
			// Otherwise the parent is carried, so a compound body moves as a whole.
			if (col.gameObject.transform.parent)
			{
				if(!col.gameObject.transform.parent.gameObject.GetComponent<Rigidbody>())
				{
					col.gameObject.transform.parent = transform;
					childinside.Add(col.gameObject);
				}
				else
				{
					col.gameObject.transform.parent.gameObject.transform.parent = transform;
					childinside.Add(col.gameObject.transform.parent.gameObject);
				}
			}
			else {
				col.gameObject.transform.parent = transform;
				childinside.Add(col.gameObject);
			}
		}
	}
	private void OnTriggerExit(Collider col)
	{
		// Releases the exiting collider's own object only if it was recorded, and sets its parent
		// to null rather than to its former parent.
		if (childinside.Contains(col.gameObject))
		{
			childinside.Remove(col.gameObject);
			col.gameObject.transform.parent = null;
		}
	}

}
