/*
 * On Awake, when on is set, moves the Player-tagged object onto this spawn point and clears the
 * fade flag.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public bool on = true;

    GameObject player;
    [SerializeField] Animator transitionAnimation;
    private void Awake()
    {
        if (on)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            player.transform.position = transform.position;
            transitionAnimation.SetBool("isFading", false);
        }
    }
}
