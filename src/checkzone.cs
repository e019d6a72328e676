using System.Collections.Generic;
using UnityEngine;

public class checkzone : MonoBehaviour
{
	public bool containthings;
	public List<GameObject> thingsinside = new List<GameObject>();

	void OnTriggerEnter(Collider col)
	{
		// Only non-trigger colliders with a Rigidbody count, and each GameObject only once.
		if(col.gameObject.GetComponent<Rigidbody>() && !thingsinside.Contains(col.gameObject) && !col.isTrigger)// if this gameobject has a rigidbody
		{
			thingsinside.Add(col.gameObject);// plus 1
			containthings = true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.GetComponent<Rigidbody>() && thingsinside.Contains(col.gameObject))// if this gameobject has a rigidbody
		{
			thingsinside.Remove(col.gameObject);
			// containthings stays true until the last tracked object has left.
			if(thingsinside.Count == 0)// if there is nothing inside
			{
				containthings = false;
			}
		}
	}
}
