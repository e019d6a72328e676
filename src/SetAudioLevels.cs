using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SetAudioLevels : MonoBehaviour {

    public AudioMixer mainMixer;

    public void SetMusicLevel(GameObject slid)
    {
        //get the current value of the <slid> slider and store it in float var "musicVValue"
        Slider value = slid.GetComponent<Slider>();
        float musicVValue = value.value;
        // The slider value goes straight into the exposed mixer parameter musicVol, so the slider
        // range must match that parameter's units.
        mainMixer.SetFloat("musicVol", musicVValue);
    }
    public void SetSfxLevel(GameObject slid)
    {
        //get the current value of the <slid> slider and store it in float var "musicVValue"
        Slider value = slid.GetComponent<Slider>();
        float musicVValue = value.value;
        // Same rule for the sfxVol parameter.
        mainMixer.SetFloat("sfxVol", musicVValue);
    }
}
