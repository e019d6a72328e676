/*
 * At start, copies the mixer's musicVol and sfxVol values into their sliders; a slider is left
 * unchanged when GetFloat reports the value unavailable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class settingslider : MonoBehaviour
{
    public Slider musicsli;
    public Slider sfxsli;
    public AudioMixer mainMixer;
    void Start()
    {
        float vol=0;
        if(mainMixer.GetFloat("musicVol",out vol))
        {
            musicsli.value=vol;
        }
        if(mainMixer.GetFloat("sfxVol",out vol))
        {
            sfxsli.value=vol;
        }
    }
}
