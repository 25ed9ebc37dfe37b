/*
 * Projectile pushed forward at a fixed speed that ends on hitting anything other than the player
 * or a spear. When it ends, it hides itself, turns its collider into a trigger three times wider
 * and lingers for three seconds. While it lingers, the trigger sets Burnable objects alight and
 * destroys them after three seconds, and it flags unlit torches through TurnOnFire.
 */
using UnityEngine;

public class FireBall : MonoBehaviour
{
    [SerializeField]
    private float speed = 10;
    [SerializeField]
    private GameObject burnParticles;
    private Rigidbody rb;
    private float time;
    private SphereCollider collider;
    private Transform effect;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        collider = GetComponent<SphereCollider>();
        effect = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is reset every frame, so the ball keeps a straight course at constant speed.
        rb.velocity = transform.forward * speed;
        // After about five seconds in flight, the ball ends the same way as on impact.
        if (time <= 5)
        {
            time += Time.deltaTime;
        }
        else
        {
            DestroyBall();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Spear"))
        {
            // Further contacts between this collider and the player or spear are ignored, so the
            // ball passes through them.
            Physics.IgnoreCollision(collision.collider, gameObject.GetComponent<SphereCollider>());
        }
        else
        {
            collider.isTrigger = true;
            // Widening the collider once it is a trigger lets OnTriggerEnter catch objects around
            // the impact point. For example, a radius of 0.5 becomes 1.5.
            collider.radius *= 3;
            DestroyBall();
        }
    }

    void DestroyBall()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        rb.isKinematic = true;
        effect.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        Destroy(gameObject, 3);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Burnable"))
        {
            GameObject burn = Instantiate(burnParticles, other.transform);
            burn.transform.SetParent(other.transform);
            Destroy(other.gameObject, 3);
        }
        if (other.tag == "Torche" && !other.GetComponent<TurnOnFire>().isOnFire)
        {
            other.GetComponent<TurnOnFire>().interaction = true;
        }
    }
}
