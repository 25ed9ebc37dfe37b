/*
 * Trigger that follows the enemy's position every frame and makes the enemy's BasicEnemyAI attack
 * the player on entry.
 */
using UnityEngine;

public class TooCloseToEnemy : MonoBehaviour
{
    [SerializeField]
    private Transform enemy;
    // Update is called once per frame
    private void Update()
    {
        this.transform.position = enemy.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            enemy.gameObject.GetComponent<BasicEnemyAI>().Attack(other.gameObject);
        }
    }
}
