/*
 * Stores the slider value as the Volume preference. On objects flagged as audio sources, Start
 * applies the stored volume to their AudioSource, or vol (1) when nothing is stored yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsVolume : MonoBehaviour
{
    public float vol = 1;
    public Slider slider;
    public bool GO_is_A_Sourse;
    public void ToSaveProperties()
    {
        vol = slider.value;
        PlayerPrefs.SetFloat("Volume", vol);
    }
    public void ToGetProperties()
    {
        vol = PlayerPrefs.GetFloat("Volume", vol);
        GetComponent<AudioSource>().volume = vol;
    }
    void Start()
    {
        if(GO_is_A_Sourse)
        {
            ToGetProperties();
        }
    }
}
