/*
 * When a Player-tagged object leaves this trigger, shows the failure result and plays the fall
 * clip. Start fetches the AudioSource it needs.
 */
using UnityEngine;

public class dropzone : MonoBehaviour
{
	public AudioClip dropdie;
	AudioSource auSource;

	void Start () {
		auSource = GetComponent<AudioSource>();
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			FindObjectOfType<resultcanvas>().showresult(false);
			auSource.PlayOneShot(dropdie);
		}
	}
}
