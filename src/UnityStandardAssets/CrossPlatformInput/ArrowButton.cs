using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>
	/// The axis setters must run before input, because input reads hor and ver to build the move
	/// direction.
	/// </summary>
	public class arrowbutton : MonoBehaviour
	{
		//Input object to setup the move parameter in, set it when the arrow directions are pressed.
		public characterinput inputObj;

		//the character gameobject also refer it inside the input script.

		Vector3 forward;
		int hor;
		int ver;

		AudioSource auSource;

		bool moving;
		public float stepDelay = 0.5f;
		// Use this for initialization
		void Start () {
			auSource = GetComponent<AudioSource> ();
		}

		void Update(){
			//check if theres something for the player to push ahead, if so, stop play sounds.
			if (moving) {
				// Raycast normalizes the direction, so this checks 1 unit ahead. Anything there
				// stops the footstep sounds but not the movement.
				Ray beam = new Ray (inputObj.m_character.transform.position + new Vector3 (0, 0.5f, 0), forward / 2);
				RaycastHit info;
				if (Physics.Raycast (beam, out info, 1)) {
					stopFootsteps ();
				}
			}
		}

		public void input()
		{
			//changed it to button so it rotates accordingly. it relies on the camera rotation, tho.
			//take the camera rotation, get the rough manhattan drection
			//get the number of 90 degrees away from 0 and add 90, this is the current direction of the camera.
			int dir = Mathf.FloorToInt(Camera.main.transform.eulerAngles.y / 90.0f) * 90 + 90;
			//if the button value combination is oppsite such as (1,-1), it is right
			if (hor * ver < 0) {
				forward = Quaternion.Euler(0,dir,0) * Vector3.right * hor;
			}else if (hor * ver > 0) {
				forward = Quaternion.Euler(0,dir,0) * Vector3.forward * hor;
			} else {
				forward = Vector3.zero;
			}
			inputObj.m_Move = forward;
			moving = true;
			StartCoroutine(footsteps());
		}

		public void stopFootsteps(){
			moving = false;
			// This stops every coroutine on this component, including any footstep loops started
			// by repeated input.
			StopAllCoroutines ();
		}
		//axis input script that returns the corresponding direction value
		public void horsetaxis(int value){
			CrossPlatformInputManager.SetAxis("Horizontal", value);
			hor = value;
		}
		public void versetaxis(int value){
			CrossPlatformInputManager.SetAxis("Vertical", value);
			ver = value;
		}

		public void releasebutton(){
			CrossPlatformInputManager.SetAxis ("Horizontal", 0);
			CrossPlatformInputManager.SetAxis ("Vertical", 0);
			forward = Vector3.zero;
			inputObj.m_Move = forward;
			stopFootsteps ();

		}

		public IEnumerator footsteps(){
			while (moving) {
				// A step sounds only when ground is within 1 unit below chest height, once every
				// stepDelay seconds.
				Ray ray = new Ray (inputObj.m_character.transform.position + new Vector3 (0, 0.5f, 0), Vector3.down / 2);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 1)) {
					auSource.Play ();
				}
				yield return new WaitForSeconds (stepDelay);
			}
		}
	}
}
