/*
 * A fire that toggles when its public interaction flag is set. Update clears the flag, flips
 * isOnFire here and on every fire in otherFires, and starts or stops each particle effect to
 * match. Start picks a random looping clip. The volume then fades toward the starting volume while
 * lit and toward zero while out, at 0.6 per second.
 */
using UnityEngine;
public class TurnOnFire : MonoBehaviour
{
    public TurnOnFire[] otherFires;
    public ParticleSystem fireFX;
    public bool interaction;
    public bool isOnFire;
    /// <summary>
    /// Inspector volume, captured before Start mutes unlit fires; it is the ceiling of the fade.
    /// </summary>
    float startVolume;
    float volumeIncreaseRatio = .6f;
    private void Start()
    {
        startVolume = GetComponent<AudioSource>().volume;
        if (isOnFire)
            fireFX.Play();
        else
        {
            GetComponent<AudioSource>().volume = 0f;
        }
        GetComponent<AudioSource>().clip = AudioManager.instance.fireSounds[Random.Range(0, AudioManager.instance.fireSounds.Length)];
        GetComponent<AudioSource>().Play();
    }
    void Update()
    {
        if (interaction)
        {
            interaction = false;
            // Linked fires are flipped rather than forced on, so lighting this fire can put a
            // neighbour out.
            isOnFire = !isOnFire;
            for (int i = 0; i < otherFires.Length; i++)
            {
                otherFires[i].isOnFire = !otherFires[i].isOnFire;
                if (otherFires[i].isOnFire)
                    otherFires[i].fireFX.Play();
                else
                    otherFires[i].fireFX.Stop();
            }
            if (isOnFire)
                fireFX.Play();
            else
                fireFX.Stop();
        }
        if (isOnFire)
        {
            // Example: fading from 0 to a start volume of 0.6 takes one second at this rate.
            if (GetComponent<AudioSource>().volume < startVolume) GetComponent<AudioSource>().volume += Time.deltaTime * volumeIncreaseRatio;
        }
        else
            if (GetComponent<AudioSource>().volume > 0) GetComponent<AudioSource>().volume -= Time.deltaTime * volumeIncreaseRatio;
    }
}
