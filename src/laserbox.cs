/*
 * Each frame, clears the hits from the previous frame and recasts a laser from this object along
 * its forward axis, drawn with a LineRenderer. The beam bounces off reflectable objectstat
 * surfaces, passes into a portaldoor or sets a receiver's lasercastonme, which laseraccpeter turns
 * into gate triggers. The door and receiver hit are recorded so the next frame can undo them.
 */
using UnityEngine;

public class laserbox : MonoBehaviour
{
	LineRenderer lr;
	int reflecttime;
	/// <summary>
	/// By default, layer 9 is excluded from the raycast.
	/// </summary>
	public LayerMask mask = ~(1 << 9);

	GameObject laserindoor;
	GameObject crystal;

	void Start () {
		lr = GetComponent<LineRenderer>();	
	}
	
	void Update () {
		reflecttime = 1;
		lr.SetPosition(0, transform.position);
		// Flags are cleared before recasting. If the beam still hits the same door or receiver,
		// lasercast sets the flag again in this same Update, so readers see no change.
		if (laserindoor != null)
		{
			laserindoor.GetComponent<portaldoor>().disablelaser();
			if(laserindoor.GetComponent<portaldoor>())
			{
				GameObject tmpcrystal = laserindoor.GetComponent<portaldoor>().anotherdoor.GetComponent<portaldoor>().crystal;
				if(tmpcrystal != null)
				{
					tmpcrystal.GetComponent<laseraccpeter>().lasercastonme = false;
				}
			}
			laserindoor = null;
		}
		if (crystal != null)
		{
			crystal.GetComponent<laseraccpeter>().lasercastonme = false;
			crystal = null;
		}
		lasercast(transform.position, transform.forward, reflecttime);

	}

	void lasercast(Vector3 tmppos, Vector3 emitvector, int tmpnum)
	{
		// Uses one more point than the bounce count. reflecttime is shared across the recursion,
		// so each reflection adds one vertex.
		lr.positionCount = reflecttime + 1;

		RaycastHit tmphit;
		// Each cast reaches 100 units. Once tmpnum reaches 50, the else branch draws a 50-unit
		// tail instead of casting again.
		if (Physics.Raycast(tmppos, emitvector, out tmphit, 100, mask) && tmpnum < 50)
		{
			lr.SetPosition(reflecttime, tmphit.point);

			if (tmphit.collider.gameObject.GetComponent<objectstat>())
			{
				GameObject tmpgameobject = tmphit.collider.gameObject;
				if (tmpgameobject.GetComponent<objectstat>().reflectable)
				{
					reflecttime++;
					// Uses the hit object's right axis as the mirror normal instead of the surface
					// normal from the hit.
					Vector3 reflectvector = Vector3.Reflect(emitvector, tmpgameobject.transform.right);

					lasercast(tmphit.point, reflectvector, reflecttime);
				}
			}
			else if(tmphit.collider.gameObject.GetComponent<portaldoor>())
			{
				// The door takes over the beam from the hit point along the same direction.
				tmphit.collider.gameObject.GetComponent<portaldoor>().laserin(tmphit.point, emitvector, 1);
				laserindoor = tmphit.collider.gameObject;
            }
            else if(tmphit.collider.gameObject.GetComponent<laseraccpeter>())
            {
                tmphit.collider.gameObject.GetComponent<laseraccpeter>().lasercastonme = true;
				crystal = tmphit.collider.gameObject;
            }
			else
			{
				lr.SetPosition(reflecttime, tmphit.point);
			}
		}
		else
		{
			// On a miss or at the bounce limit, draws a fixed 50-unit segment.
			lr.SetPosition(reflecttime, tmppos + emitvector * 50);
		}
	}
}
