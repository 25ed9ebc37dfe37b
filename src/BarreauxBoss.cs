/*
 * Runs the cutscene that opens the boss fight. When the player's controller enters this trigger,
 * it switches to a cinematic camera, locks player control and starts the boss music. Over the next
 * six seconds it lowers Grid and turns the boss around, then hands camera and control back and
 * starts BossComportment by setting isAlive.
 */
using UnityEngine;

public class BarreauxBoss : MonoBehaviour
{
    private BossComportment boss;
    [SerializeField]private GameObject Grid;
    private bool hasToClose;
    private float timer;
    [SerializeField]private Camera cinematicCamera;
    [SerializeField]private AudioSource audioSource;
    [SerializeField] private AudioClip bossMusic;
    private Camera mainCamera;
    private Quaternion tempRotation;

    private void Start() {
        boss = FindObjectOfType<BossComportment>();
        // The target rotation is the boss's starting rotation turned 180° about Y.
        tempRotation = boss.transform.rotation;
        tempRotation.eulerAngles += new Vector3(0f,180f,0f);
    }

    private void Update() {
        if(hasToClose) {
            timer += Time.deltaTime;

            // At 1.5 units per second for 2.8 s, Grid moves down about 4.2 units, then stops.
            if(timer < 2.8f) {
                Grid.transform.Translate(Vector3.up * Time.deltaTime * (-1.5f));
            }
            else if(timer > 6) {
                cinematicCamera.enabled = false;
                mainCamera.enabled = true;
                Camera.SetupCurrent(mainCamera);
                Controller2.controllerEnabled = true;
                try {
                    GameObject.Find("UI").transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                }
                catch(System.NullReferenceException) {}
                boss.isAlive = true;
                boss.fightStart = false;
                Destroy(this);
            }

            // Each frame closes 10% of the remaining angle, easing the boss toward tempRotation
            // until the component is destroyed.
            if(timer > 2.5f) {
                boss.transform.rotation = Quaternion.Lerp(boss.transform.rotation, tempRotation, .1f);
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player" && other.name == "3rdPersonController") {
            hasToClose = true;
            cinematicCamera.enabled = true;
            mainCamera = Camera.main;
            mainCamera.enabled = false;
            Controller2.controllerEnabled = false;
            Camera.SetupCurrent(cinematicCamera);
            GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.slidingDoorSound);
            audioSource.clip = bossMusic;
            audioSource.Play();
        }
    }
}
