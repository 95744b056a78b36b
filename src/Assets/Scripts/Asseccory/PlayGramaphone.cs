/*
 * Sets the gramophone Animator's PlayGramophon bool and switches the given AudioSource to
 * bossMusic, starting it from the beginning.
 */
using UnityEngine;

public class PlayGramaphone : MonoBehaviour
{
    public AudioClip bossMusic;
    public AudioSource cam_Audio;
    public void PlayGramophon()
    {
        GetComponent<Animator>().SetBool("PlayGramophon", true);
        cam_Audio.clip = bossMusic;
        cam_Audio.Play();
    }
}
