using UnityEngine;

public class WindBall : MonoBehaviour
{
    [SerializeField]
    private float speed = 10;
    private Rigidbody rb;
    private float time;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        rb.velocity = transform.forward * speed;
        // The ball lives about 5 s.
        if (time <= 5)
        {
            time += Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The wind sets the pulse of the mill or the door it meets.
        if (other.GetComponent<WindPivot>() != null)
        {
            other.GetComponent<WindPivot>().activatePulse = true;
        }
        if (other.GetComponent<WindBossDoor>() != null)
        {
            other.GetComponent<WindBossDoor>().activatePulse = true;
        }
    }
}
