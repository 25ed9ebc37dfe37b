/*
 * Runs the door-opening cutscene. SetOpen plays a sliding sound, advances the story state and
 * switches to the cinematic camera with player control off. Update then slides both doors for
 * three seconds. It then restores the main camera and control, advances the story state again and
 * destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenDoors : MonoBehaviour
{
    [SerializeField]
	private GameObject leftDoor;
	[SerializeField]
	private GameObject rightDoor;
	[SerializeField]
	private Camera cinematicCamera;
    private Camera mainCamera;
	private bool open = false;
	private float t = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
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
                StoryDungeon.currentState++;
				Destroy(gameObject);
			}
		}
    }
	
	public void SetOpen ()
	{
        GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
        StoryDungeon.currentState++;
        StoryDungeon.ChangeUI();
        open = true;
		cinematicCamera.enabled = true;
		// The camera that was main is stored so that Update can switch back to it.
		mainCamera = Camera.main;
		mainCamera.enabled = false;		
        Controller2.controllerEnabled = false;
		Camera.SetupCurrent(cinematicCamera);
	}
}
