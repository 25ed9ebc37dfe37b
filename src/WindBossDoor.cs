/*
 * A turbine that, once activatePulse is set, plays its sound once and spins about its local right
 * axis for just over 3 seconds. It then latches isOn, which OpenBossDoor reads, and resets its
 * flags so it can pulse again.
 */
using UnityEngine;
public class WindBossDoor : MonoBehaviour
{
    float angleSpeed = 500;
    public bool activatePulse;
    public bool isOn;
    float timer;
    bool soundPlayed;
    void Update()
    {
        if (activatePulse)
        {
            if (!soundPlayed)
            {
                GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.turbine);
                soundPlayed = true;
            }
            timer += Time.deltaTime;
            // Speed rises as 500 × timer degrees per second during the first second, then falls as
            // 500 / timer; for example, 250 at 2 seconds.
            if (timer >= 1)
                transform.Rotate(Vector3.right, Time.deltaTime * angleSpeed / timer);
            else
                transform.Rotate(Vector3.right, Time.deltaTime * angleSpeed * timer);
            if (timer > 3)
            {
                isOn = true;
                activatePulse = false;
                soundPlayed = false;
                timer = 0;
            }
        }
    }
}
