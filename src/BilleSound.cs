/*
 * Ties the audio of a physics body to its motion: rolling volume follows speed each frame, and a
 * fast hit on anything not tagged Ground stops rolling and plays the fall sound.
 */
using UnityEngine;

public class BilleSound : MonoBehaviour
{
    [SerializeField] private AudioSource audioSourceRoll;
    [SerializeField] private AudioSource audioSourceFall;
    [SerializeField] private float reducFactor =0.5f;
    [SerializeField] private float seuilPoc = 1.0f;
    private Rigidbody rb;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // At rest the volume is 0.1; at speed 1 it is 1 * 0.5 + 0.1 = 0.6.
        audioSourceRoll.volume = rb.velocity.magnitude * reducFactor + 0.1f;
    }

    void OnCollisionEnter(Collision collision)
    {
        if(rb.velocity.magnitude >= seuilPoc && !collision.collider.CompareTag("Ground"))
        {
            audioSourceRoll.Stop();
            audioSourceFall.Play();
        }
    }
}
