/*
 * Moves the object along its own axes with W/S and A/D, scaled by deltaTime so speed is per
 * second, then turns it left and right with the mouse while the cursor is locked.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float movementSpeed = 10.0f;
    public float lookatspeed = 5.0f;

    void Update()
    {
        //Verifie si une touche est enfoncé
        if (Input.GetKey("w"))
        {
            // Because of the else-if, W wins when W and S are both held.
            transform.position += transform.TransformDirection(Vector3.forward) * Time.deltaTime * movementSpeed;
        }
        else if (Input.GetKey("s"))
        {
            transform.position -= transform.TransformDirection(Vector3.forward) * Time.deltaTime * movementSpeed;
        }

        // Holding A and D together cancels out, and neither branch moves.
        if (Input.GetKey("a") && !Input.GetKey("d"))
        {
            transform.position += transform.TransformDirection(Vector3.left) * Time.deltaTime * movementSpeed;
        }
        else if (Input.GetKey("d") && !Input.GetKey("a"))
        {
            // Subtracting the left vector moves the object to its right.
            transform.position -= transform.TransformDirection(Vector3.left) * Time.deltaTime * movementSpeed;
        }

        // Only the mouse turn is skipped; keyboard movement above has already run this frame.
        if (Cursor.lockState != CursorLockMode.Locked) //Si le curseur n'est pas lock, le return
        {
            return;
        }

        //Horizontal movement
        float _horizontalRotation = Input.GetAxis("Mouse X") * lookatspeed;
        float _verticalRotation = Input.GetAxis("Mouse Y") * lookatspeed;
        // Only yaw is applied, turning about the object's own up axis.
        transform.Rotate(0, _horizontalRotation, 0);
    }
}
