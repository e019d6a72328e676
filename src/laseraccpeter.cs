/*
 * Turns the laser flag into edge events. It sends triggerthing, with a sound, on the first frame
 * the laser hits, and triggerback on the first frame it stops. triggered prevents repeats.
 */
using UnityEngine;

public class laseraccpeter : MonoBehaviour
{
	public bool lasercastonme;
	public GameObject triggertarget;
	public bool turnback;

	bool triggered;

	AudioSource auSource;
	public AudioClip lasertrigger;

	void Start()
	{
		auSource = GetComponent<AudioSource>();
	}

	void Update()
	{
		if (lasercastonme && !triggered)
		{
			triggertarget.SendMessage("triggerthing");
			triggered = true;

			auSource.PlayOneShot(lasertrigger);
		}
		else if (!lasercastonme && triggered)
		{
			triggertarget.SendMessage("triggerback");
			triggered = false;
		}
	}
}
