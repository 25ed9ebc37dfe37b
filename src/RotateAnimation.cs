using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Spins about local up at 500 degrees per second.
        transform.Rotate(Vector3.up * Time.deltaTime * 500);
    }
}
