/*
 * A wind pivot that, while activatePulse is set, turns every bridge object about its up axis and
 * spins itself about its right axis for just over 3 seconds. On the first pulse frame each bridge
 * gets a random creak clip and the turbine sound plays. When the pulse ends, the flags and timer
 * reset so it can pulse again.
 */
using UnityEngine;
public class WindPivot : MonoBehaviour
{
    [SerializeField] GameObject[] bridge;
    float angleSpeed=200;
    public bool activatePulse;
    float timer;
    bool soundPlayed;
    void Update()
    {
        if (activatePulse)
        {
            if (!soundPlayed)
            {
                for (int i = 0; i < bridge.Length; i++)
                {
                    bridge[i].GetComponent<AudioSource>().clip = AudioManager.instance.creaks[Random.Range(0, AudioManager.instance.creaks.Length)];
                    bridge[i].GetComponent<AudioSource>().Play();
                }
                GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.turbine);
                soundPlayed = true;
            }
            timer += Time.deltaTime;
            for (int i = 0; i < bridge.Length; i++)
            {
                // 90 / 3 gives 30 degrees per second, so a pulse of just over 3 seconds turns each
                // bridge about a quarter turn.
                bridge[i].transform.Rotate(Vector3.up, Time.deltaTime * 90 / 3);
            }
            // Spin speed ramps as 200 × timer during the first second, then falls as 200 / timer;
            // for example, 100 degrees per second at 2 seconds.
            if (timer >= 1)
                transform.Rotate(Vector3.right, Time.deltaTime * angleSpeed / timer);
            else
                transform.Rotate(Vector3.right, Time.deltaTime * angleSpeed * timer);
            if (timer > 3)
            {
                activatePulse = false;
                soundPlayed = false;
                timer = 0;
            }
        }
    }

}
