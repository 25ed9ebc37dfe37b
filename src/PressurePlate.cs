/*
 * Latches plateActivated when a PuzzleBall-tagged object touches it, either by collision or by
 * trigger. Once latched, the plate sinks 0.2 units per second for half a second, 0.1 units in
 * total.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    public bool plateActivated;
    float timer;
    void Update()
    {
        if (plateActivated)
        {
            timer += Time.deltaTime;
            if (timer < .5f)
            {
                transform.Translate(Vector3.up * Time.deltaTime * -.2f);
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "PuzzleBall")
        {
            plateActivated = true;

        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PuzzleBall")
        {
            plateActivated = true;
            // Only the trigger path plays the sound, and it plays on every PuzzleBall entry
            // because the flag is not checked first.
            GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.pressureTileSound);
        }
    }
}
