/*
 * Polls every TurnOnFire in fires each frame. Once all of them burn at the same time, it sets
 * story state 15 and starts a cinematic: the object rises 1.5 units per second for 3 seconds (4.5
 * units) while controls are locked. The main camera and controls then return and the object is
 * destroyed.
 */
using UnityEngine;
public class FireCheck : MonoBehaviour
{
    public TurnOnFire[] fires;
    int count;
    bool isOpen;
    float timer = 0f;
    [SerializeField] Camera cinematicCamera;
    Camera mainCamera;
    void Update()
    {
        if (!isOpen)
        {
            // Rebuilt every frame, so a fire that goes out again undoes the progress.
            count = 0;
            for (int i = 0; i < fires.Length; i++) if (fires[i].isOnFire) count++;
            // An empty fires array gives 0 == 0 and opens on the first frame.
            if (count == fires.Length)
            {
                StoryDungeon.currentState = 15;
                isOpen = true;
                cinematicCamera.enabled = true;
                mainCamera = Camera.main;
                mainCamera.enabled = false;
                Controller2.controllerEnabled = false;
                Camera.SetupCurrent(cinematicCamera);
                GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
            }
        }
        else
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
                Destroy(gameObject);
            }
        }

    }
}
