/*
 * Polls the pressure plates each frame. Once all of them are activated, it sets story state 6,
 * refreshes the UI and raises this object 4.5 units over 3 seconds under a cinematic camera.
 * Between 3 and 3.7 seconds the main camera and controls are restored each frame. After that only
 * this component is destroyed, so the raised pillar stays in place.
 */
using UnityEngine;
public class PillarCheck : MonoBehaviour
{
    [SerializeField] Camera cinematicCamera;
    Camera mainCamera;
    public PressurePlate[] plates;
    int count;
    bool isOpen;
    float timer = 0f;
    void Update()
    {
        if (!isOpen)
        {
            count = 0;
            for (int i = 0; i < plates.Length; i++) if (plates[i].plateActivated) count++;
            // An empty plates array meets this condition on the first frame.
            if (count == plates.Length)
            {
                StoryDungeon.currentState = 6;
                StoryDungeon.ChangeUI();
                cinematicCamera.enabled = true;
                mainCamera = Camera.main;
                mainCamera.enabled = false;
                Controller2.controllerEnabled = false;
                Camera.SetupCurrent(cinematicCamera);
                isOpen = true;
                GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer < 3)
                gameObject.transform.Translate(Vector3.up * Time.deltaTime * 1.5f);
            else if (timer < 3.7f)
            {
                cinematicCamera.enabled = false;
                mainCamera.enabled = true;
                Camera.SetupCurrent(mainCamera);
                Controller2.controllerEnabled = true;
            }
            else
                Destroy(this);
        }
    }
}
