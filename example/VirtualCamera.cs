// The host's part: the scene's virtual camera that keeps the main camera behind the player
// (what Cinemachine does for the game; it is not rebuilt).
using UnityEngine;

public class VirtualCamera : MonoBehaviour
{
    public Transform follow;
    public Vector3 offset = new Vector3(0, 2, -5);

    void Update()
    {
        if (follow != null && GetComponent<Cinemachine.CinemachineBrain>().enabled) transform.position = follow.position + offset;
    }
}
