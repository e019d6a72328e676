/*
 * Runs the character-selection bar. At wake it fills the character slots from scene groups, hides
 * buttons whose slot stays empty and selects the first filled slot. Later clicks switch the
 * controlled character, darken the chosen button and swap the two ability icons. Selection goes
 * through characterinput.changecharacter, which also moves the camera target, and through
 * changeabilitybutton, which maps a slot to its sprite pair. buttonarray and chararray are
 * index-aligned, and slot i uses sprites 2i and 2i+1.
 */
using UnityEngine;
using UnityEngine.UI;

public class changecharacterbutton : MonoBehaviour
{
	public GameObject[] buttonarray;
	public GameObject[] chararray;
	GameObject cam;
	GameObject charinput;

	public GameObject ability1;
	public GameObject ability2;

	public Sprite[] abilitysprite;

	Color pressedColor = new Color32(126, 126, 126, 255);

	void Awake()
	{
		// Both components must be in the scene when Awake runs, because each lookup is
		// dereferenced at once.
		cam = FindObjectOfType<TouchCamera>().gameObject;
		charinput = FindObjectOfType<characterinput>().gameObject;

		// Each group's first child becomes the character for a fixed slot (0, 1 or 2). A missing
		// group leaves whatever the inspector put in that slot.
		if (GameObject.Find("wizardgroup"))
		{
			chararray[0] = GameObject.Find("wizardgroup").transform.GetChild(0).gameObject;
		}
		if (GameObject.Find("magicgroup"))
		{
			chararray[1] = GameObject.Find("magicgroup").transform.GetChild(0).gameObject;
		}
		if (GameObject.Find("chefgroup"))
		{
			chararray[2] = GameObject.Find("chefgroup").transform.GetChild(0).gameObject;
		}

		// The loop is bounded by buttonarray, so chararray must be at least as long.
		for(int i = 0; i < buttonarray.Length; i++)
		{
			if (chararray[i] == null)
			{
				buttonarray[i].SetActive(false);
				continue;
			}

			// The camera target is set right away, so only the first filled slot is selected. For
			// example, with slot 0 empty, slot 1 becomes the starting character.
			if (cam.GetComponent<TouchCamera>().target == null && chararray[i] != null)
			{
				cam.GetComponent<TouchCamera>().target = chararray[i];
				charinput.GetComponent<characterinput>().changecharacter(chararray[i]);
				changeabilitybutton(i);
				buttonarray[i].GetComponent<Image>().color = pressedColor;
			}
		}
	}

    /// <summary>
    /// All buttons go back to white first, so only the clicked one stays darkened. A button not in
    /// the array leaves none pressed; a character that cannot be selected (held in a bubble) leaves
    /// the bar as it is.
    /// </summary>
    public void buttonclick(GameObject button)
	{
		int clicked = System.Array.IndexOf(buttonarray, button);
		// This reads getinput.enabled, the same flag changecharacter tests. A refused character
		// therefore keeps the previous button darkened.
		if (clicked >= 0 && !chararray[clicked].GetComponent<getinput>().enabled)
			return;
		for (int i = 0; i < buttonarray.Length; i++)
		{
			buttonarray[i].GetComponent<Image>().color = Color.white;
		}

		// Buttons 0 and 1 share an else-if chain, while button 2 is tested on its own. With
		// distinct buttons, at most one branch runs.
		if (button == buttonarray[0])
		{
			charinput.GetComponent<characterinput>().changecharacter(chararray[0]);
			changeabilitybutton(0);
			button.GetComponent<Image>().color = pressedColor;
		}
		else if (button == buttonarray[1])
		{
			charinput.GetComponent<characterinput>().changecharacter(chararray[1]);
			changeabilitybutton(1);
			button.GetComponent<Image>().color = pressedColor;
		}

		if (button == buttonarray[2])
		{
			charinput.GetComponent<characterinput>().changecharacter(chararray[2]);
			changeabilitybutton(2);
			button.GetComponent<Image>().color = pressedColor;
		}
	}

	/// <summary>
	/// Change ability buttons' icon.
	/// </summary>
	/// <param name="a">Character Number(0~2).</param>
	public void changeabilitybutton(int a)
	{
		// GetComponentInChildren also searches the object itself, so the Image may sit on the
		// ability object or on one of its children.
		Image ability1img = ability1.GetComponentInChildren<Image>();
		Image ability2img = ability2.GetComponentInChildren<Image>();

		// For example, a = 1 gives sprites 2 and 3. Any value outside 0–2 leaves both icons as
		// they were.
		switch (a)
		{
			case 0:
				ability1img.sprite = abilitysprite[0];
				ability2img.sprite = abilitysprite[1];
				break;
			case 1:
				ability1img.sprite = abilitysprite[2];
				ability2img.sprite = abilitysprite[3];
				break;
			case 2:
				ability1img.sprite = abilitysprite[4];
				ability2img.sprite = abilitysprite[5];
				break;
			default:
				break;
		}
	}
}
