/*
 * Options panel. Tab shows one child tab and hides the others, and the volume setters pass slider
 * values straight to exposed AudioMixer parameters. Quit returns to tab 1 before closing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Options : MonoBehaviour
{
    public AudioMixer audioMixer;

    public void Tab(int _id)
    {
        // The loop starts at 1, so child 0 is never hidden.
        for (int i = 1; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.GetChild(_id).gameObject.SetActive(true);
    }
    
    public void MainVolume(float _value)
    {
        audioMixer.SetFloat("Master", _value);
    }

    public void MusicVolume(float _value)
    {
        audioMixer.SetFloat("Music", _value);
    }

    public void CharactersVolume(float _value)
    {
        // One slider drives both the Player and the Enemy groups.
        audioMixer.SetFloat("Player", _value);
        audioMixer.SetFloat("Enemy", _value);
    }

    public void SFXVolume(float _value)
    {
        audioMixer.SetFloat("SFX", _value);
    }

    public void test()
    {

    }

    public void Quit()
    {
        Tab(1);
        gameObject.SetActive(false);
    }
}
