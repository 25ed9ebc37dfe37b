/*
 * Runs a one-second respawn sequence through static state shared by every instance. PlayerRespawn
 * records the player, its current Rigidbody constraints and the respawn flag. Update then freezes
 * the player's position, moves the player to the spawner at 0.5 s and restores the constraints at
 * 1 s. In the "grotte" scene, only the instance that is the spawner runs the sequence.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Respawn : MonoBehaviour
{
    public static bool isRespawning = false;

    private static bool hasRespawned = false;

    private static GameObject player;
    private static GameObject spawner;

    /// <summary>
    /// Saved before the freeze, so the restore at 1 s gives back the player's own constraints
    /// rather than FreezePosition.
    /// </summary>
    private static RigidbodyConstraints constraints;

    public float timer = 0f;

    [SerializeField]
    private bool isCheckpoint;

    private void Start()
    {
        
    }

    private void Update()
    {

        if (SceneManager.GetActiveScene().name == "grotte")
        {
            if (spawner == this.gameObject && isRespawning){
                player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

                timer += Time.deltaTime;

                // hasRespawned is static, so the move happens once per sequence even when several
                // instances tick. For example, a timer of 0.52 moves the player, and a later 0.6
                // skips the move.
                if (timer >= .5f && !hasRespawned)
                {
                    player.transform.position = spawner.transform.position;
                    hasRespawned = true;
                }

                if (timer >= 1f)
                {
                    player.GetComponent<Rigidbody>().constraints = constraints;

                    isRespawning = false;
                    // With spawner cleared, the next respawn in this scene needs a new spawner
                    // from PlayerRespawn or SetCheckpoint.
                    spawner = null;
                    timer = 0f;
                    hasRespawned = false;
                }
            }
        }
        else
        {
            if (isRespawning)
            {
                player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

                timer += Time.deltaTime;

                if (timer >= .5f && !hasRespawned)
                {
                    player.transform.position = spawner.transform.position;
                    hasRespawned = true;
                }

                if (timer >= 1f)
                {
                    player.GetComponent<Rigidbody>().constraints = constraints;

                    isRespawning = false;
                    timer = 0f;
                    hasRespawned = false;
                }
            }
            // Every instance counts the sequence here, so each starts the next one from 0.
            else
            {
                timer = 0f;
            }
        }
    }

    public static void PlayerRespawn(GameObject _player, GameObject _object, bool respawn)
    {
        isRespawning = respawn;
        player = _player;

        if (SceneManager.GetActiveScene().name == "grotte")
        {
            spawner = _object;
        }

        // This is read before Update applies FreezePosition, so a call made mid-sequence stores
        // the frozen constraints instead.
        constraints = _player.GetComponent<Rigidbody>().constraints;
    }

    public static void SetCheckpoint(GameObject _checkpoint)
    {
        spawner = _checkpoint;
    }
}
