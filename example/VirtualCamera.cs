// The host's part: the scene's free-look camera that keeps the main camera behind the player and
// turns it around the player with the mouse (what Cinemachine does for the game; it is not rebuilt).
using UnityEngine;

public class VirtualCamera : MonoBehaviour
{
    public Transform follow;
    public Vector3 offset = new Vector3(0, 2, -5);
    // Degrees turned for each unit of the mouse axes.
    public float speed = 3;
    float yaw, pitch;

    void Update()
    {
        if (follow == null || !GetComponent<Cinemachine.CinemachineBrain>().enabled) return;
        float x = Input.GetAxis("Mouse X"), y = Input.GetAxis("Mouse Y");
        if (x != 0 || y != 0)
        {
            yaw += x * speed;
            pitch = Mathf.Clamp(pitch - y * speed, -30, 60);
            transform.rotation = Quaternion.Euler(pitch, yaw, 0);
        }
        // The camera circles the point at its height above the player, looking at it.
        transform.position = follow.position + Vector3.up * offset.y + Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, offset.z);
    }
}
