using UnityEngine;

public class UIManager : MonoBehaviour
{
    //instance of the script to access to the script from another one
    public static UIManager instance;

    //the belt of weapon lance
    [SerializeField] private GameObject gunBelt;
    //the mask lance
    [SerializeField] private GameObject mask;

    // Start is called before the first frame update
    void Start()
    {
        //if it's the only script => give this script to the instance
        if (instance == null)
        {
            instance = this;
        }
        //if not => lance the destroy
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(transform.parent.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        //if you have minimum 2 weapons
        if (GunRoll.nbArms >= 2)
        {
            //if you press tab
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                //you can now rotate the belt
                GunRoll.canRoll = true;

                AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.beltOpenSound);

                //the belt and the mask as active
                gunBelt.SetActive(true);
                mask.SetActive(true);

                //slow the time
                Time.timeScale = 0.2f;

                //active the weapon descrition
                gunBelt.transform.parent.GetComponent<GunRoll>().ActivateDescription(true);
            }

            //if you release
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                //can't roll some more
                GunRoll.canRoll = false;

                AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.beltCloseSound);
                //reinit the rotation of the belt to the 1st rotation
                gunBelt.transform.parent.GetComponent<GunRoll>().RevertRotation();

                //belt and mask inactive
                gunBelt.SetActive(false);
                mask.SetActive(false);

                //time back to valte 1
                Time.timeScale = 1;
            }
        }
    }
}
