/*
 * Pushes each rigidbody upward with continuous force on every physics step while it stays in the
 * trigger.
 */
using UnityEngine;

public class jumpplatform : MonoBehaviour
{
	public float upforce;

	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.GetComponent<Rigidbody>())
		{
			col.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * upforce, ForceMode.Force);
		}
	}
}
