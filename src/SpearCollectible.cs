/*
 * A pickup spear spins in place and, when the player walks into its trigger, shows a prompt panel
 * with its `text`; it may also advance the tutorial or story dialogue, depending on the object's
 * name. While the player stays inside and presses the interact key, the pickup looks for the belt
 * child with its own name and sets the player's active spell. It then enables that belt entry,
 * increments the shared `GunRoll.nbArms`, re-spaces the belt, gives the held spear this mesh and
 * material, and destroys itself. It writes the static `StoryDungeon.currentState` shared with the
 * dungeon script. `Start` must locate the panel and belt before any trigger fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpearCollectible : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Text textUI;
    [SerializeField] private GameObject belt;
    [SerializeField] private GameObject playerSpear;
    [SerializeField] private Material spearMat;

    public string text;

    void Start()
    {
        // Overwrites any inspector value with a fixed child path under the UICamera object; the
        // panel stays hidden until the player enters the trigger.
        panel = GameObject.Find("UICamera").transform.GetChild(0).GetChild(2).gameObject;
        panel.SetActive(false);

        // Passing true includes inactive children, which is required because the panel was
        // deactivated on the line above.
        textUI = panel.GetComponentInChildren<Text>(true);

        // The belt is the first child of the GunRoll object, and its children are weapon entries
        // whose names must match pickup object names exactly.
        belt = FindObjectOfType<GunRoll>().transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Spins the pickup at 50 degrees per second, independent of frame rate.
        transform.Rotate(Vector3.up * Time.deltaTime * 50f);

        if (playerSpear == null)
        {
            // Retried every frame until a Spear exists, so the pickup in `OnTriggerStay` has a
            // held spear to restyle.
            playerSpear = FindObjectOfType<Spear>().gameObject;
        }
            
    }

    // colider
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            panel.SetActive(true);
            textUI.text = text;
            // Dialogue is chosen by the object's name, so a renamed pickup still shows the prompt
            // but advances no story.
            switch (gameObject.name)
            {
                case "DirtSpear":
                    // If the tutorial UI is not set in this scene, the exception is swallowed and
                    // the prompt still shows.
                    try
                    {
                        TutoScript.UI.SetActive(true);
                        TutoScript.text.text = "I impregnated this\nspear with my power.\nTake it.";
                    }
                    catch (System.NullReferenceException)
					{

					}
                    break;
                case "FireSpear":
                    try
                    {
                        // The state must be set before `ChangeUI`, which reads it to pick the line
                        // for 13 and restarts the 10 second display timer.
                        StoryDungeon.currentState = 13;
                        StoryDungeon.ChangeUI();
                    }
                    catch (System.NullReferenceException)
					{

					}
                    break;
                case "AirSpear":
                    try
                    {
                        // State 17 selects the airbending line in `ChangeUI`.
                        StoryDungeon.currentState = 17;
                        StoryDungeon.ChangeUI();
                    }
                    catch (System.NullReferenceException)
					{

					}
                    break;

            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        // `GetKeyDown` is true only on the frame of the press, so holding the key picks up once.
        if (other.tag == "Player" && Input.GetKeyDown(Controller2.Controls.interract))
        {
            // If no belt child has this pickup's name, the press does nothing and the pickup
            // remains.
            for (int i = 0; i < belt.transform.childCount; i++)
            {
                if (belt.transform.GetChild(i).name == gameObject.name)
                {
                    switch(gameObject.name)
                    {
                        case "AirSpear":
                            GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.WIND;
                            // State 18 makes `StoryDungeon.Update` move the wind guide toward its
                            // fifth waypoint.
                            StoryDungeon.currentState = 18;
                            StoryDungeon.ChangeUI();
                            break;
                        case "DirtSpear":
                            GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.EARTH;
                            break;
                        case "FireSpear":
                            GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.FIRE;
                            belt.transform.Find(gameObject.name).gameObject.SetActive(true);
                            // State 14 shows the brazier hint.
                            StoryDungeon.currentState = 14;
                            StoryDungeon.ChangeUI();
                            break;
                        case "StandardSpear":
                            GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell = Controller2.ActiveSpell.NONE;
                            break;
                    }

                    belt.transform.GetChild(i).gameObject.SetActive(true);
                    // Moving the entry to index 0 makes `Replace` give it the first slot.
                    belt.transform.GetChild(i).SetAsFirstSibling();
                    // Incremented before `Replace` so the spacing counts the new weapon;
                    // `StoryDungeon` state 16 waits for this to reach 4.
                    GunRoll.nbArms++;
                    panel.SetActive(false);
                    Replace();

                    AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.pickUpSpearSound);

                    playerSpear.GetComponent<MeshFilter>().mesh = GetComponent<MeshFilter>().mesh;
                    playerSpear.GetComponent<MeshRenderer>().enabled = true;
                    playerSpear.GetComponent<MeshRenderer>().material = spearMat;
                    PlayerManager.instance.ChangeSpellUI();

                    // Unity destroys the object at the end of the frame, so the rest of the loop
                    // still runs.
                    Destroy(gameObject);
                }
                    
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            panel.SetActive(false);
            // Resets the prompt text when the player leaves.
            textUI.text = "0";
        }  
    }

    /// <summary>
    /// Resets the belt parent and GunRoll rotation, then spreads the active entries evenly, offset
    /// by 180 degrees. The spacing assumes `nbArms` equals the number of active children.
    /// </summary>
    private void Replace()
    {
        int count = 0;

        // On remet le belt à sa position de base
        belt.transform.parent.rotation = Quaternion.Euler(0, 0, 0);
        GunRoll.ResetRotation();
        for (int i = 0; i < belt.transform.childCount; i++)
        {
            // Si l'arme est actvie, on recalibre la rotation en fonction du nombre total d'armes et on réinitialise sa rotation 
            if (belt.transform.GetChild(i).gameObject.activeSelf)
            {
                // Integer division: with `nbArms` 3, the step is 120, so the active entries get
                // 180, 300 and 420 degrees.
                float angleToRotateBy = 360 / (GunRoll.nbArms) * count;
                belt.transform.GetChild(i).localRotation = Quaternion.Euler(0, angleToRotateBy + 180, 0);
                count += 1;
            }
        }

    }
}
