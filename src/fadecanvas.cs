using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class fadecanvas : MonoBehaviour
{
	private Image im;

	/// <summary>
	/// The Image must sit on this same GameObject. It is cached once here.
	/// </summary>
	void Start()
	{
		im = GetComponent<Image>();	
	}

	/// <summary>
	/// Alpha goes from 1 to 0 by frame time, so the fade takes about one second.
	/// </summary>
	public void fadein()
	{
		StartCoroutine(fade(1f, -1f));
	}

	public void fadeout()
	{
		StartCoroutine(fade(0f, 1f));
	}

	IEnumerator fade(float from, float step)
	{
		Color tmpcolor = im.color;
		for (float i = from; i >= 0f && i <= 1f; i += step * Time.deltaTime)
		{
			tmpcolor.a = i;
			im.color = tmpcolor;
			yield return null;
		}
		tmpcolor.a = from + step;
		im.color = tmpcolor;
	}
}
