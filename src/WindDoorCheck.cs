/*
 * A door opened from outside through SetOpen, as AirKey does. SetOpen locks controls, switches to
 * the cinematic camera and plays the sliding sound. Update then raises the object 1.5 units per
 * second for 3 seconds, 4.5 units, before restoring the main camera and controls and destroying
 * the object.
 */
using UnityEngine;

public class WindDoorCheck : MonoBehaviour
{
    int count;
    bool isOpen;
    float timer = 0f;
    [SerializeField] Camera cinematicCamera;
    Camera mainCamera;
    void Update()
    {
        if (isOpen)
        {
            timer += Time.deltaTime;
            if (timer < 3)
                gameObject.transform.Translate(Vector3.up * Time.deltaTime * 1.5f);
            else
            {
                Controller2.controllerEnabled = true;     
                cinematicCamera.enabled = false;
                mainCamera.enabled = true;
                Camera.SetupCurrent(mainCamera);
                Controller2.controllerEnabled = true;
                Destroy(gameObject);
            }
        }
    }
    public void SetOpen()
    {
        Controller2.controllerEnabled = false;
        isOpen = true;
        cinematicCamera.enabled = true;
        // Captured before being disabled, because a disabled camera is no longer returned by
        // Camera.main.
        mainCamera = Camera.main;
        mainCamera.enabled = false;
        Controller2.controllerEnabled = false;
        Camera.SetupCurrent(cinematicCamera);
        GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
    }
}
