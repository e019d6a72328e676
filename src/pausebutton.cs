using UnityEngine;

public class pausebutton : MonoBehaviour
{
	GameObject ui;

	void Start () {
	}
	
	void Update () {
		
	}

	public void clickpause()
	{
		// The "UI" object is looked up on the first click and kept after that.
		if(ui == null)
			ui = GameObject.Find("UI");
		// A click pauses the game and hides ui; the next one shows it and resumes.
		bool pause = ui.activeSelf;
		ui.SetActive(!pause);
		Time.timeScale = pause ? 0 : 1;
	}
}
