/*
 * Copies a UI Slider's value into the mixer's exposed "musicVol" or "sfxVol" parameter; the passed
 * GameObject must carry a Slider component.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SetAudioLevels : MonoBehaviour {

    public AudioMixer mainMixer;

    public void SetMusicLevel(GameObject slid)
    {
        mainMixer.SetFloat("musicVol", slid.GetComponent<Slider>().value);
    }
    public void SetSfxLevel(GameObject slid)
    {
        mainMixer.SetFloat("sfxVol", slid.GetComponent<Slider>().value);
    }
}
