using UnityEngine;

public class PlayerLookAt : MonoBehaviour
{
    public float speed = 5.0f;

    // Update is called once per frame
    void Update()
    {

        // Mouse look is ignored until the cursor is locked.
        if (Cursor.lockState != CursorLockMode.Locked) //Si le curseur n'est pas lock, le return
        {
            return;
        }


        //met a jour la position de la souris
        float _horizontalRotation = Input.GetAxis("Mouse X") * speed;
        float _verticalRotation = Input.GetAxis("Mouse Y") * speed;

        transform.Rotate(0, _horizontalRotation, 0);
        // Pitch is negated so moving the mouse up tilts the view upward.
        transform.Rotate(-_verticalRotation, 0, 0, Space.Self);

    }
}
