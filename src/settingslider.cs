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
        float tmp=0;
        if(mainMixer.GetFloat("musicVol",out tmp))
        {
            musicsli.value=tmp;
        }
        if(mainMixer.GetFloat("sfxVol",out tmp))
        {
            sfxsli.value=tmp;
        }
    }
}
