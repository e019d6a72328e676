using UnityEngine;

/// <summary>
/// Flags read by other scripts; laserbox bounces the beam off objects with reflectable set.
/// </summary>
public class objectstat : MonoBehaviour
{
	//cube only
	public bool portable;
	public bool transmittable;

	//chef's cube only
	public bool eattable;
	public bool reflectable;
	public bool eaten;

	//chef's portaling
	public bool portaling;
}
