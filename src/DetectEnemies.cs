/*
 * Follows the player's position and rotation every frame so its trigger collider travels with
 * them. It keeps Controller2.enemiesClose in step: objects tagged EnemyHitBox or BossHitBox are
 * added on entering the trigger and removed on leaving.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectEnemies : MonoBehaviour
{
    [SerializeField] GameObject player;

    private void Update()
    {
        transform.position = player.transform.position;
        transform.rotation = player.transform.rotation;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "EnemyHitBox")
        {
            player.GetComponent<Controller2>().enemiesClose.Add(other.gameObject);
        }
        else if(other.tag == "BossHitBox")
        {
            player.GetComponent<Controller2>().enemiesClose.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "EnemyHitBox")
        {
            player.GetComponent<Controller2>().enemiesClose.Remove(other.gameObject);
        }
        else if (other.tag == "BossHitBox")
        {
            player.GetComponent<Controller2>().enemiesClose.Remove(other.gameObject);
        }
    }
}
