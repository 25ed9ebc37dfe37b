/*
 * Gives enemies line-of-sight detection and a leash, picking its behaviour by the name of the
 * object it sits on. A "DetectionRange" trigger sets the parent EnemyBehavior's target to the
 * player, and a "Zone" trigger sends its own enemy back to patrol when that enemy leaves it.
 */
using UnityEngine;

public class CheckingCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && gameObject.name == "DetectionRange")
        {
            Vector3 direction = Vector3.Normalize(other.transform.position - transform.position);
            RaycastHit hit;
            // The ray starts at the trigger centre, and the player only becomes the target if the
            // first thing hit is on the Player layer, so walls block detection.
            if(Physics.Raycast(new Ray(transform.position, direction), out hit))
            {

                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    GetComponentInParent<EnemyBehavior>().target = other.transform;
                }
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {
        
        if (other.CompareTag("Player") && gameObject.name == "DetectionRange")
        {
            Vector3 direction = Vector3.Normalize(other.transform.position - transform.position);
            RaycastHit hit;
            if (Physics.Raycast(new Ray(transform.position, direction), out hit))
            {

                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    GetComponentInParent<EnemyBehavior>().target = other.transform;
                }
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(gameObject.name == "Zone" && other.CompareTag("Enemy"))
        {
            EnemyBehavior bhv = transform.parent.GetComponentInChildren<EnemyBehavior>();
            // Only reacts when the exiting collider is a direct child of this zone's own enemy, so
            // other enemies passing through are ignored.
            if (bhv.gameObject == other.transform.parent.gameObject)
            {
                bhv.target = bhv.checkPoints[bhv.data.cpIndex];
                bhv.data.state = EnemyManager.EnemyState.IDLE;
                bhv.genericUpdate = bhv.manager.BehaviorManager;
                // Stays off until Move re-enables it on reaching its destination.
                bhv.transform.Find("DetectionRange").gameObject.SetActive(false);
            }
            
        }
    }
}
