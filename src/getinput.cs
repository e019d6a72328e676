/*
 * Applies the input that characterinput sends on each physics step. On normal ground it steers by
 * force and slows the character when there is no input. On ice it launches the character only from
 * rest and locks it to one axis. Ability presses go to abilityobject by SendMessage and trigger
 * the animator. walkspeed is updated on every call, even when dontmove is set.
 */
using UnityEngine;

public class getinput : MonoBehaviour
{
	Rigidbody rb;

	public float speed;

	public GameObject abilityobject;
	public Component abilityobjectcom;

	public bool dontmove;

	public bool oniceground;

	Animator anim;

	void Start()
	{
		rb = GetComponent<Rigidbody>();
		dontmove = false;
		anim = GetComponentInChildren<Animator>();
	}

	public void Move(Vector3 direction, bool ability, bool ability2)
	{
		if (!oniceground)
		{
			if (!dontmove)
			{
				if(direction != Vector3.zero)
				{
					// Facing follows the input. The force scales with input magnitude, so half a
					// tilt gives half the velocity change.
					transform.forward = direction;
					rb.AddForce(transform.forward * speed * direction.magnitude, ForceMode.VelocityChange);

				}
				else 
				{
					// With no input, horizontal velocity keeps 95% each step, so 4 becomes 3.8.
					// Vertical velocity is unchanged.
					rb.velocity = Vector3.Lerp(rb.velocity, new Vector3(0, rb.velocity.y, 0), 0.05f);
				}
				if (ability)
				{
					abilityobject.SendMessage("useability");
					anim.SetTrigger("ability");
				}
				if (ability2)
				{
					abilityobject.SendMessage("useability2");
					anim.SetTrigger("ability");
				}
			}
		}
		else// if (oniceground)
		{
			if(!dontmove)
			{
				// This is an exact zero test, so a new direction is taken only from full rest.
				if (rb.velocity == Vector3.zero)// can't accelerate when moving on ground
				{
					if (direction != Vector3.zero)
					{
						transform.forward = direction;

						rb.velocity = transform.forward * speed + new Vector3(0, rb.velocity.y, 0);

						// The dominant input axis picks the lock. Input mostly along x freezes Z
						// position, so the slide stays on one line.
						if(Mathf.Abs(direction.x) > Mathf.Abs(direction.z))
						{
							rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
						}
						else 
						{
							rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
						}
					}
					else if (direction == Vector3.zero)
					{
						rb.constraints = RigidbodyConstraints.FreezeRotation;
					}
				}
				// On ice only the first ability is passed on, and no animation trigger fires.
				if (ability)
				{
					abilityobject.SendMessage("useability");
				}
			}
		}

		anim.SetFloat("walkspeed", characterxyvelocity());
	}

    float characterxyvelocity()
    {
        // Measures horizontal speed only, so falling or jumping does not change walkspeed.
        return Mathf.Sqrt(Mathf.Pow(rb.velocity.x, 2) + Mathf.Pow(rb.velocity.z, 2));
    }
}
