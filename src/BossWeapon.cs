/*
 * Deals 3 damage each time the player enters this trigger; BossComportment enables this collider
 * only during attack one.
 */
using UnityEngine;

public class BossWeapon : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player" && other.name == "3rdPersonController") {
            other.gameObject.transform.parent.GetComponent<PlayerManager>().TakeDamage(3);
        }
    }
}
