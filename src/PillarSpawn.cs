/*
 * Pillar motion run in fixed steps. It rises two units a second for about 0.83 seconds, roughly
 * 1.67 units in all. It then sinks for ten steps at 0.2 units a second, which is 0.04 units at the
 * default 0.02-second step, and then turns kinematic. The object is destroyed 15 seconds after
 * Start.
 */
using UnityEngine;

public class PillarSpawn : MonoBehaviour
{
    private float timer;
    private int tick;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        timer = 0;
        tick = 10;
        Destroy(gameObject, 15);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (timer < 0.8333333f)
        {
            timer += Time.fixedDeltaTime;
            transform.Translate(transform.up * 2 * Time.fixedDeltaTime, Space.World);
        }
        else if (tick > 0)
        {
            tick--;
            transform.Translate(-transform.up * 0.2f * Time.fixedDeltaTime, Space.World);
        }
        else
        {
            rb.isKinematic = true;
        }
    }
}
