/*
 * Each particle collision with a Player-tagged object deals 2 damage through its parent
 * PlayerManager.
 */
using UnityEngine;

public class FireDamage : MonoBehaviour
{
    private void OnParticleCollision(GameObject other)
    {
        if (other.tag == "Player")
        {
            other.GetComponentInParent<PlayerManager>().TakeDamage(2);
        }
    }
}
