/*
 * Fetches BossComportment from the parent object when it starts and keeps it in a private field.
 */
using UnityEngine;

public class BossHitBox : MonoBehaviour
{
    private BossComportment boss;

    private void Start() {
        boss = transform.parent.gameObject.GetComponent<BossComportment>();
    }

    private void Update() {
        
    }

    private void OnTriggerEnter(Collider other) {
         
    }
}
