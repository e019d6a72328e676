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

	public void fadein()
	{
	}

	public void fadeout()
	{

	}
}
