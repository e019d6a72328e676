/*
 * Runs a fade image on the level UI. Start makes the image opaque and fades it out, and each
 * button action fades it back in before loading a scene. Coroutines are started by name. Restart
 * reloads the active scene by name, Next builds the next level's name from the digits in the
 * current one, and Return loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class levelpanelmanage : MonoBehaviour
{
	private Image im;

	void Start () {
		// The fade cover is the first Image found on this object or its children.
		im = GetComponentInChildren<Image>();
		Color tmpcolor = im.color;
		tmpcolor.a = 1;
		im.color = tmpcolor;

		StartCoroutine ("fadein");
	}
	
	public void Restartlevel()
	{	
		StartCoroutine ("fadeoutRestartlevel");
	}
	public void Nextlevel()
	{
		StartCoroutine ("fadeoutNextlevel");
	}
	public void Returnlevelselect()
	{
		StartCoroutine ("fadeoutReturnlevelselect");
	}

	IEnumerator fadein(){
		Color tmpcolor;

		// Alpha falls by frame time, so from 1 it reaches 0 in about a second. The assignment
		// after the loop fixes it at exactly 0.
		for (float i = im.color.a; i > 0f; i -= Time.deltaTime) {
			tmpcolor = im.color;
			tmpcolor.a = i;

			im.color = tmpcolor;
			yield return null;
		}

		tmpcolor = im.color;
		tmpcolor.a = 0;
		im.color = tmpcolor;

		yield return null;
	}

	IEnumerator fadeoutRestartlevel(){
		Color tmpcolor;

		// The fade starts from the current alpha, so a cover that is already partly opaque
		// finishes sooner.
		for (float i = im.color.a; i < 1f; i += Time.deltaTime) {
			tmpcolor = im.color;
			tmpcolor.a = i;

			im.color = tmpcolor;
			yield return null;
		}

		tmpcolor = im.color;
		tmpcolor.a = 1.0f;
		im.color = tmpcolor;

		// The scene loads only after the cover is fully opaque.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);

		yield return null;
	}

	IEnumerator fadeoutNextlevel(){
		Color tmpcolor;

		for (float i = im.color.a; i < 1f; i += Time.deltaTime) {
			tmpcolor = im.color;
			tmpcolor.a = i;

			im.color = tmpcolor;
			yield return null;
		}

		tmpcolor = im.color;
		tmpcolor.a = 1.0f;
		im.color = tmpcolor;


		// For example, "level07" gives "07", which is parsed to 7, incremented to 8 and padded to
		// "08", so "level08" loads. A name with no digits makes int.Parse throw.
		string numbersOnly = Regex.Replace(SceneManager.GetActiveScene().name, "[^0-9]", "");
		int lvnum = int.Parse(numbersOnly);
		lvnum++;
		numbersOnly = lvnum.ToString("00");

		SceneManager.LoadScene("level"+ numbersOnly);

		yield return null;
	}

	IEnumerator fadeoutReturnlevelselect(){
		Color tmpcolor;

		for (float i = im.color.a; i < 1f; i += Time.deltaTime) {
			tmpcolor = im.color;
			tmpcolor.a = i;

			im.color = tmpcolor;
			yield return null;
		}

		tmpcolor = im.color;
		tmpcolor.a = 1.0f;
		im.color = tmpcolor;

		// Loads by build index 1, not by scene name.
		SceneManager.LoadScene(1);

		yield return null;
	}
}
