/*
 * Opens an external page from each of two buttons. Both fields hold the same address, so both
 * buttons open the same page.
 */
using UnityEngine;

public class credits : MonoBehaviour
{
	string email_Url = "https://www.facebook.com/ExampleStudio/";
	string facebook_Url = "https://www.facebook.com/ExampleStudio/";

	public void email_Btn()
	{
		OpenUrl(email_Url);
	}

	public void facebook_Btn()
	{
		OpenUrl(facebook_Url);
	}

	void OpenUrl(string Url)
	{
		Application.OpenURL(Url);
	}
}
