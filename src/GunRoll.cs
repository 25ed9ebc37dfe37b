/*
 * Drives a rotating belt of spears that the player scrolls to pick a spell. The mouse wheel starts
 * a one-step turn in either direction, RotateBelt spins the belt over one unscaled second, and
 * FinishRotation trims the excess, raycasts from the UI camera to find the spear in front and sets
 * the player's active spell. Rotation state lives in static fields, so other classes can start,
 * block or reset it.
 */
using UnityEngine;

public class GunRoll : MonoBehaviour
{
    [SerializeField] GameObject playerSpear;
    [SerializeField]
    private Camera UICamera;
    /// <summary>
    /// 0 when idle, +1 or -1 while turning; wheel input is ignored until it returns to 0.
    /// </summary>
    public static int isRotating;
    public static float timeRotation = 1;
    public static float rotationDone = 0;
    int index;
    public static int nbArms;
    public static bool canRoll;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The belt object survives scene loads, and each active child of its first child counts as
        // one slot.
        nbArms = 0;
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            if (transform.GetChild(0).GetChild(i).gameObject.activeSelf)
            {
                playerSpear.GetComponent<MeshRenderer>().enabled = true;
                nbArms++;
            }
        }
    }

    void Update()
    {
        if (canRoll)
        {
            if (isRotating == 0)
            {
                if (Input.mouseScrollDelta.y < 0)
                {
                    AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.beltRotatingSound, 0.6f);
                    isRotating = 1;
                    rotationDone = 0;
                    // index wraps both ways, e.g. with 4 arms 3 goes to 0 and 0 to 3; the spell
                    // itself is chosen by raycast, not by index.
                    if (index < nbArms - 1)
                    {
                        index++;

                    }
                    else index = 0;
                    // The old description is hidden before turning, and FinishRotation shows the
                    // new one.
                    ActivateDescription(false);
                }
                if (Input.mouseScrollDelta.y > 0)
                {
                    AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.beltRotatingSound, 0.6f);
                    isRotating = -1;
                    rotationDone = 0;
                    if (index > 0)
                    {
                        index--;
                    }
                    else index = nbArms - 1;
                    ActivateDescription(false);
                }
            }
            else if (nbArms > 0)
            {
                RotateBelt(isRotating);
            }
        }
    }
    void RotateBelt(int sens)
    {
        // Integer division gives the step angle, e.g. 4 arms means 90 degrees per second, and
        // unscaled time keeps the belt turning while Time.timeScale is 0.
        transform.Rotate(Vector3.up, sens * ((360 / nbArms) * Time.unscaledDeltaTime));
        timeRotation -= Time.unscaledDeltaTime;
        rotationDone += (360 / nbArms) * Time.unscaledDeltaTime;
        if (timeRotation <= 0)
        {
            FinishRotation(sens, transform);
        }
    }

    /// <summary>
    /// Lets other code start a turn; this call takes the first frame's step and Update continues it
    /// while canRoll holds.
    /// </summary>
    public void RotateOnClick(int sens)
    {
        rotationDone = 0;
        isRotating = sens;
        RotateBelt(sens);
    }

    public static void ResetRotation()
    {
        timeRotation = 1;
        isRotating = 0;
    }

    void FinishRotation(int sens, Transform _transform)
    {
        // Trims the angle gathered over the frames, e.g. with 4 arms and 92.5 done it turns back
        // 2.5 degrees.
        float rotSpell = -sens * (Mathf.Abs((360 / nbArms) - rotationDone));
        isRotating = 0;
        timeRotation = 1;
        _transform.Rotate(Vector3.up, rotSpell);
        Ray ray = new Ray(UICamera.transform.position, UICamera.transform.forward);
        RaycastHit rayhit = new RaycastHit();

        // Whichever spear is hit selects the spell, and any other name falls back to NONE.
        if (Physics.Raycast(ray, out rayhit))
        {
            switch (rayhit.transform.name)
            {
                case "AirSpear":
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.WIND;
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().changingSpear = true;

                    break;
                case "DirtSpear":
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.EARTH;
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().changingSpear = true;

                    break;
                case "FireSpear":
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.FIRE;
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().changingSpear = true;

                    break;
                case "StandardSpear":
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.NONE;
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().changingSpear = true;

                    break;
                default:
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.NONE;
                    GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().changingSpear = true;

                    break;
            }
            PlayerManager.instance.ChangeSpellUI();
            ActivateDescription(true);
        }
    }

    /// <summary>
    /// Undoes a turn in progress by rotating back the accumulated rotationDone, then clears the
    /// rotation state.
    /// </summary>
    public void RevertRotation()
    {
        if(nbArms > 0)
        {
            if (rotationDone != 360 % nbArms)
            {
                transform.Rotate(Vector3.up, -isRotating * rotationDone);
                ResetRotation();
            }
        }
        
    }

    public void ActivateDescription(bool _activation)
    {

        Ray ray = new Ray(UICamera.transform.position, UICamera.transform.forward);
            
        if (Physics.Raycast(ray, out RaycastHit rayhit))
        {

            // Only toggles when the first child of the hit collider's parent is named "Text".
            if (rayhit.collider.transform.parent.GetChild(0).name == "Text") rayhit.collider.transform.parent.GetChild(0).gameObject.SetActive(_activation);
        }
    }
}
