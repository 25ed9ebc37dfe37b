/*
 * Waits until the linked fire is lit and the wind turbine reports isOn, or until SetOpen is called
 * directly. It then advances the story state, locks controls and switches to a cinematic camera.
 * Both door halves slide along their local left axis at one unit per second for 3 seconds.
 * Afterwards the main camera and controls are restored and the object is destroyed.
 */
using UnityEngine;
public class OpenBossDoor : MonoBehaviour
{
    [SerializeField] GameObject leftDoor;
    [SerializeField] GameObject rightDoor;
    [SerializeField] Camera cinematicCamera;
    Camera mainCamera;
    bool open;
    float t;
    [SerializeField] WindBossDoor wind;
    [SerializeField] TurnOnFire fire;
    void Update()
    {
        if (open)
        {
            t += Time.deltaTime;
            leftDoor.transform.Translate(Vector3.left * Time.deltaTime);
            rightDoor.transform.Translate(Vector3.left * Time.deltaTime);
            if (t > 3)
            {
                cinematicCamera.enabled = false;
                mainCamera.enabled = true;
                Camera.SetupCurrent(mainCamera);
                Controller2.controllerEnabled = true;
                Destroy(gameObject);
            }
        }
        else if (fire.isOnFire && wind.isOn)
            SetOpen();
    }
    public void SetOpen()
    {
        GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
        StoryDungeon.currentState++;
        StoryDungeon.ChangeUI();
        open = true;
        cinematicCamera.enabled = true;
        // Captured before being disabled, since Camera.main no longer returns a disabled camera.
        mainCamera = Camera.main;
        mainCamera.enabled = false;
        Controller2.controllerEnabled = false;
        Camera.SetupCurrent(cinematicCamera);
    }
}
