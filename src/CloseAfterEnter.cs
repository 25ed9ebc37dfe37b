/*
 * When the player enters the trigger, this hands the view to a cinematic camera, locks Controller2
 * and lowers Grid at 1.5 units per second for 2.3 seconds, about 3.45 units. It then restores the
 * main camera and controls, and destroys itself so the sequence runs once.
 */
using UnityEngine;

public class CloseAfterEnter : MonoBehaviour
{
    [SerializeField] GameObject Grid;

    bool hasToClose = false;
    float timer = 0f;

    [SerializeField] Camera cinematicCamera;
    Camera mainCamera;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            hasToClose = true;
            cinematicCamera.enabled = true;
            // Captured before it is disabled, because Camera.main only finds enabled cameras, and
            // Update needs this camera to switch back.
            mainCamera = Camera.main;
            mainCamera.enabled = false;
            Controller2.controllerEnabled = false;
            Camera.SetupCurrent(cinematicCamera);
            GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
        }
    }
    void Update()
    {
        if (hasToClose)
        {
            timer += Time.deltaTime;
            if (timer < 2.3f)
                Grid.transform.Translate(Vector3.up * Time.deltaTime * -1.5f);
            else
            {
                cinematicCamera.enabled = false;
                mainCamera.enabled = true;
                Camera.SetupCurrent(mainCamera);
                Controller2.controllerEnabled = true;
                Destroy(gameObject);
            }
        }
    }
}
