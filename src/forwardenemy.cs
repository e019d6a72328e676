/*
 * Moves the body forward at movespeed on each physics step. After a collision it turns around if a
 * raycast finds something ahead within 0.23 units.
 */
using UnityEngine;

public class forwardenemy : MonoBehaviour
{
	Rigidbody rb;

	public float movespeed;

	void Start () {
		rb = GetComponent<Rigidbody>();
	}

	void FixedUpdate () {
		rb.MovePosition(transform.position + movespeed * transform.forward * Time.deltaTime);
	}

	private void LateUpdate()
	{
		// Horizontal velocity is overwritten with the forward speed scaled by frame time, while
		// the vertical part is kept so gravity still acts.
		rb.velocity = movespeed * transform.forward * Time.deltaTime + new Vector3(0, rb.velocity.y, 0);
	}

	private void OnCollisionEnter(Collision col)
	{
		checkfront();
	}

	void checkfront()
	{
		Vector3 tmpdir = transform.TransformDirection(Vector3.forward);

		RaycastHit hit;
		if(Physics.Raycast(transform.position, tmpdir, out hit))
		{
			if(hit.distance < 0.23f)
			{
				// Reverses the facing. A hit farther than 0.23 units ahead leaves the direction
				// unchanged.
				transform.forward = -transform.forward;
			}
		}
	}
}
