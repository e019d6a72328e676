/*
 * Gathers movement and two ability presses and passes them to the current character's
 * getinput.Move on each physics step. changecharacter swaps the character and the camera target
 * together.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class characterinput : MonoBehaviour
{
	public GameObject m_character;

	private Vector3 m_CamForward;
	public Vector3 m_Move;

	private bool m_ability;
	private bool m_ability2;

	public GameObject cam;

	private void Update()
	{
		// The press is latched: once seen in any Update it stays true until FixedUpdate uses it,
		// so presses in frames without a physics step are kept.
		if (!m_ability) // wait for ability input
			m_ability = CrossPlatformInputManager.GetButtonDown("Jump");

		if(!m_ability2)// wait for ability2 input
			m_ability2 = CrossPlatformInputManager.GetButtonDown("Fire1");
	}

    private void FixedUpdate()
	{
		// pass the input to the current character
		m_character.GetComponent<getinput>().Move(m_Move, m_ability, m_ability2);

		// Cleared after Move so that each press fires its ability once.
		m_ability = false;
		m_ability2 = false;
	}

	public void changecharacter(GameObject targetchar)
    {
        // A character with a disabled getinput is refused, and the current character and camera
        // stay as they were.
        if(targetchar.GetComponent<getinput>().enabled == true)
        {
            m_character = targetchar;
            cam.GetComponent<TouchCamera>().target = targetchar;
        }
    }
}
