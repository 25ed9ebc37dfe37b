/*
 * Deals 3 damage to the player at most once each time this object is enabled, because OnEnable
 * clears the guard.
 */
using UnityEngine;

public class BodySlam : MonoBehaviour
{
    private bool procOnce;

    private void OnEnable() {
        procOnce = false;
    }

    private void OnTriggerEnter(Collider other) {
        if(!procOnce && other.tag == "Player" && other.name == "3rdPersonController") {
            other.gameObject.transform.parent.GetComponent<PlayerManager>().TakeDamage(3);
            procOnce = true;
        }
    }
}
