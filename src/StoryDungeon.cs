/*
 * Runs a dungeon's scripted sequence, keyed by a static state number that other scripts also set.
 * In some states, `Update` moves the fire, wind and dirt guide objects toward waypoint objects and
 * advances the state once all of them arrive. In the other states it waits for an outside script
 * or for `GunRoll.nbArms` to change. `ChangeUI` shows the shared story panel, picks its text by
 * state and restarts the timer; `Update` hides the panel 10 seconds later. The static panel
 * reference is found in `Awake` or `Start`, and `ChangeUI`, `TempText` and `GetUI` need it set
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryDungeon : MonoBehaviour
{
    /// <summary>
    /// Shared static step number. `Update` acts only on 1, 3, 8, 10, 12, 15, 16, 18, 19, 20 and 23;
    /// other values wait for another script to change it. It is not reset here, so it keeps its
    /// value across instances.
    /// </summary>
    public static int currentState = 0;
    /// <summary>
    /// Seconds since the last `ChangeUI`; being static, it is shared by every instance.
    /// </summary>
    public static float timer = 0f;

    /// <summary>
    /// Static so the static methods can reach the one story panel.
    /// </summary>
    [SerializeField] private static GameObject UI;

    [SerializeField] private GameObject fire;
    [SerializeField] private GameObject wind;
    [SerializeField] private GameObject dirt;

    /// <summary>
    /// Waypoint groups per step; fire3 and wind3 are reused later in states 15 and 19.
    /// </summary>
    [SerializeField] private GameObject fire1;
    [SerializeField] private GameObject wind1;
    [SerializeField] private GameObject dirt1;

    [SerializeField] private GameObject fire2;
    [SerializeField] private GameObject wind2;
    [SerializeField] private GameObject dirt2;

    [SerializeField] private GameObject fire3;
    [SerializeField] private GameObject wind3;
    [SerializeField] private GameObject dirt3;

    [SerializeField] private GameObject fire4;
    [SerializeField] private GameObject wind4;
    [SerializeField] private GameObject dirt4;

    [SerializeField] private GameObject wind5;

    [SerializeField] private GameObject fireFinal;
    [SerializeField] private GameObject windFinal;
    [SerializeField] private GameObject dirtFinal;

    /// <summary>
    /// Activated once when state 20 is reached.
    /// </summary>
    [SerializeField] private GameObject triggerFinal;


    private void Awake()
    {
        // Because `UI` is static, an instance created after it is set skips the lookup.
        while (UI == null)
        {
            UI = GameObject.Find("StoryCanvas").transform.GetChild(0).gameObject;
            
        }
    }

	void Start()
    {
        while (UI == null)
        {
            // Fallback path, used only if `Awake` left the panel unset.
            UI = GameObject.Find("UI").transform.GetChild(0).Find("StoryUI").gameObject;
        }

        UI.transform.GetChild(0).GetComponent<Text>().text = "Naussica... I was waiting\nfor you.\nCome at me.";
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Checked every frame, so the panel hides 10 seconds after the last `ChangeUI`, which
        // resets the timer to 0.
        if (timer > 10f)
        {
            UI.SetActive(false);
        }

        switch (currentState)
        {
            case 1:
                // `MoveTowards` moves at most 10 units per second and never overshoots, so each
                // position eventually equals its target exactly.
                fire.transform.position = Vector3.MoveTowards(fire.transform.position, fire1.transform.position, 10f * Time.deltaTime);
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, wind1.transform.position, 10f * Time.deltaTime);
                dirt.transform.position = Vector3.MoveTowards(dirt.transform.position, dirt1.transform.position, 10f * Time.deltaTime);

                // All three guides must arrive. Going to state 2 calls `ChangeUI`, which has no
                // text for 2, so the panel reappears with its previous line.
                if(fire.transform.position == fire1.transform.position && wind.transform.position == wind1.transform.position && dirt.transform.position == dirt1.transform.position)
                {
                    currentState += 1;
                    ChangeUI();
                }
                break;

            case 3:
                // Only the dirt guide moves here, at half the usual speed.
                dirt.transform.position = Vector3.MoveTowards(dirt.transform.position, dirt2.transform.position, 5f * Time.deltaTime);

                if (dirt.transform.position == dirt2.transform.position)
                {
                    currentState += 1;
                    ChangeUI();
                }
                break;

            case 8:
                fire.transform.position = Vector3.MoveTowards(fire.transform.position, fire2.transform.position, 10f * Time.deltaTime);
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, wind2.transform.position, 10f * Time.deltaTime);
                dirt.transform.position = Vector3.MoveTowards(dirt.transform.position, dirt3.transform.position, 10f * Time.deltaTime);

                if (fire.transform.position == fire2.transform.position && wind.transform.position == wind2.transform.position && dirt.transform.position == dirt3.transform.position)
                {
                    // Advances to 9 without reshowing the panel.
                    currentState += 1;
                }
                break;

            case 10:
                fire.transform.position = Vector3.MoveTowards(fire.transform.position, fire3.transform.position, 10f * Time.deltaTime);
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, wind3.transform.position, 10f * Time.deltaTime);

                if (fire.transform.position == fire3.transform.position && wind.transform.position == wind3.transform.position)
                {
                    currentState += 1;
                    // State 11 has no text case, so the previous line is shown again.
                    ChangeUI();
                }
                break;

            case 12:
                fire.transform.position = Vector3.MoveTowards(fire.transform.position, fire4.transform.position, 10f * Time.deltaTime);
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, wind4.transform.position, 10f * Time.deltaTime);

                if (fire.transform.position == fire4.transform.position && wind.transform.position == wind4.transform.position)
                {
                    // Reaching 13 here does not show text; SpearCollectible also sets 13 and calls
                    // `ChangeUI` when the fire spear is touched.
                    currentState += 1;
                }
                break;

            case 15:
                fire.transform.position = Vector3.MoveTowards(fire.transform.position, fire3.transform.position, 10f * Time.deltaTime);

                if (fire.transform.position == fire3.transform.position)
                {
                    currentState += 1;
                }
                break;

            case 16:

                // Waits for the fourth weapon, counted by SpearCollectible on each pickup.
                if (GunRoll.nbArms == 4)
                    currentState = 20;
                break;

            case 18:
                // There is no exit from this state here; the wind guide stops at wind5 until
                // another script sets a new state.
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, wind5.transform.position, 10f * Time.deltaTime);
                break;

            case 19:
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, wind3.transform.position, 10f * Time.deltaTime);

                if (wind.transform.position == wind3.transform.position)
                {
                    // Returns to 16, which again waits for four weapons.
                    currentState = 16;
                }
                break;

            case 20:
                triggerFinal.SetActive(true);
                // Advancing right away makes the activation happen on a single frame only.
                currentState++;
                break;
            case 23:
                fire.transform.position = Vector3.MoveTowards(fire.transform.position, fireFinal.transform.position, 10f * Time.deltaTime);
                wind.transform.position = Vector3.MoveTowards(wind.transform.position, windFinal.transform.position, 10f * Time.deltaTime);
                dirt.transform.position = Vector3.MoveTowards(dirt.transform.position, dirtFinal.transform.position, 10f * Time.deltaTime);

                if (fire.transform.position == fireFinal.transform.position && wind.transform.position == windFinal.transform.position && dirt.transform.position == dirtFinal.transform.position)
                {
                    // State 24 has no case, so the sequence ends here.
                    currentState += 1;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads `currentState`, so callers set the state first. States without a case still show the
    /// panel and restart the timer, keeping the previous text.
    /// </summary>
    public static void ChangeUI()
    {
        timer = 0f;

        UI.SetActive(true);

        switch (currentState)
        {
            case 1:
                UI.transform.GetChild(0).GetComponent<Text>().text = "You are here, quick you\nneed to netralize\nKusameru oni";
                break;

            case 3:
                UI.transform.GetChild(0).GetComponent<Text>().text = "The key to open the cursed\ndoor is behind this gate.\nThere has to be a way\nto open it.";
                break;
            
            case 5:
                UI.transform.GetChild(0).GetComponent<Text>().text = "Yes !\nThis could work !";
                break;

            case 6:
                UI.transform.GetChild(0).GetComponent<Text>().text = "Well done !\nThe source of the sealing\nis probably hidden\nsomewhere in this room.";
                break;

            case 7:
                UI.transform.GetChild(0).GetComponent<Text>().text = "The curse is now lifted,\nlet's continue !";
                break;

            case 10:
                UI.transform.GetChild(0).GetComponent<Text>().text = "Your approaching\nyour goal.";
                break;

            case 13:
                UI.transform.GetChild(0).GetComponent<Text>().text = "You want the power\nof chaos ?\nTake this.";
                break;

            case 14:
                UI.transform.GetChild(0).GetComponent<Text>().text = "Light up these braseros\nto open the gate.";
                break;

            case 17:
                UI.transform.GetChild(0).GetComponent<Text>().text = "This spear contains\nthe power of airbending.\nYou'll need it.";
                break;

            case 18:
                UI.transform.GetChild(0).GetComponent<Text>().text = "These mills control the\nbridges. Make them\nwork to make your way.";
                break;

            case 19:
                UI.transform.GetChild(0).GetComponent<Text>().text = "If you are bold enough,\nsurf on a tornado to go faster.";
                break;

            case 22:
                UI.transform.GetChild(0).GetComponent<Text>().text = "Kusameru oni awaits.\nOpen the door with\nyour new skills.";
                break;

            case 23:
                UI.transform.GetChild(0).GetComponent<Text>().text = "Prepare for a great battle." ;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Replaces the text without showing the panel or restarting the timer.
    /// </summary>
    public static void TempText(string text)
    {
        UI.transform.GetChild(0).GetComponent<Text>().text = text;
    }

    public static GameObject GetUI()
    {
        return UI;
    }
}
