/*
 * Runs a tutorial in which each object carrying this component plays one step, chosen by its
 * serialized role. Start looks up the shared prompt panel, mask and tutorial root, binds a start
 * and an update delegate for that role, and runs the start delegate once; Update then calls the
 * update delegate every frame. Progress flags, scores and timers are static, so all instances
 * share them and separate objects can advance one step together. Steps hand over by enabling the
 * next tutorial object, by destroying themselves, or by switching role and rerunning Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoScript : MonoBehaviour
{
    /// <summary>
    /// Signature shared by the paired start and update routines of every step.
    /// </summary>
    public delegate void TutoFunction();
    /// <summary>
    /// Both are bound by SetTuto from role; calling either while it is still null would throw.
    /// </summary>
    private TutoFunction StartTuto;
    private TutoFunction UpdateTuto;

    /// <summary>
    /// Chooses the step this instance runs; the change-weapon step rewrites it to SPELL at runtime
    /// and reruns Start to rebind the delegates.
    /// </summary>
    [SerializeField] private TutoState role;

    /// <summary>
    /// Static, so one value is shared by every instance; the combat step clears it on start and
    /// sets it again once the player has lost health.
    /// </summary>
    public static bool allowAttack = true;

    /// <summary>
    /// One value per tutorial step; Start's switch and the trigger callbacks branch on it.
    /// </summary>
    private enum TutoState
    {
        LOOK,
        MOVEMENTS,
        COMBAT,
        LOOT_HERBS,
        CHANGE_WEAPON,
        SPELL,
        LOOT_CHEST,
        ARENA,
    }

    /// <summary>
    /// Counts look hits across all look targets; the look step ends once it reaches the number of
    /// children under the shared parent.
    /// </summary>
    static int lookScore;
    /// <summary>
    /// Each is set once its movement binding has been pressed; order does not matter.
    /// </summary>
    static bool q, s, d, z, spacebar;

    /// <summary>
    /// The look step resets it to 0 on the third hit and ends the step once it passes 2 seconds.
    /// </summary>
    static float timer;
    /// <summary>
    /// Accumulates scaled frame time, so it stands still while the combat step holds Time.timeScale
    /// at 0.
    /// </summary>
    static float timerCombat;
    /// <summary>
    /// Combat stage flags; each branch of Update_CombatTuto checks which of attacked, dashed and
    /// threw are already set.
    /// </summary>
    static bool attacked;
    static bool dashed;
    static bool threw;
    /// <summary>
    /// Set once the mouse wheel moves while Tab is held, which unlocks the equip and follow
    /// prompts.
    /// </summary>
    static bool hasNavigated;
    static bool chestOpened;

    /// <summary>
    /// Counts arena enemies killed; the arena step shows its closing text when this reaches 2.
    /// </summary>
    static int arenaScore;

    static GameObject canvas;

    /// <summary>
    /// Panel under the scene's Canvas that holds the prompt text.
    /// </summary>
    public static GameObject UI;

    /// <summary>
    /// Overlay shown while the combat step pauses time.
    /// </summary>
    static GameObject mask;


    static GameObject tutoObject;

    /// <summary>
    /// First child Text of UI; every step writes its prompt here.
    /// </summary>
    public static Text text;



    // Start is called before the first frame update
    void Start()
    {
        // Objects are found by name and child index each time an instance starts, so the scene
        // hierarchy must keep this layout.
        UI = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
        mask = GameObject.Find("UICamera").transform.GetChild(0).Find("Mask").gameObject;

        tutoObject = GameObject.Find("TUTO_OBJECTS");

        text = UI.transform.GetChild(0).GetComponent<Text>();

        // Every TutoState value has a case, so both delegates are assigned before StartTuto runs.
        switch (role)
        {
            case TutoState.LOOK:
                SetTuto(Start_LookTuto, Update_LookTuto);
                break;
            case TutoState.MOVEMENTS:
                SetTuto(Start_MoveTuto, Update_MoveTuto);
                break;
            case TutoState.COMBAT:
                SetTuto(Start_CombatTuto, Update_CombatTuto);
                break;
            case TutoState.LOOT_HERBS:
                SetTuto(Start_HerbsTuto, Update_HerbsTuto);
                break;
            case TutoState.CHANGE_WEAPON:
                SetTuto(Start_ChangeWeaponTuto, Update_ChangeWeaponTuto);
                break;
            case TutoState.SPELL:
                SetTuto(Start_SpellTuto, Update_SpellTuto);
                break;
            case TutoState.LOOT_CHEST:
                SetTuto(Start_ChestTuto, Update_ChestTuto);
                break;
            case TutoState.ARENA:
                SetTuto(Start_ArenaTuto, Update_ArenaTuto);
                break;
        }

        StartTuto();
    }

    void Update()
    {
        // Runs the bound step every frame; once Destroy(this) takes effect, this component stops
        // receiving Update calls.
        UpdateTuto();
    }

    void SetTuto(TutoFunction _startFunction, TutoFunction _updateFunction)
    {
        StartTuto = _startFunction;
        UpdateTuto = _updateFunction;
    }

    /// <summary>
    /// Disables the player's controller for this step and sets starting material values by target
    /// name; the update routine changes them when the target is looked at.
    /// </summary>
    private void Start_LookTuto()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2>().enabled = false;
        switch (transform.name)
        {
            case "Fire":
                GetComponent<MeshRenderer>().material.SetFloat("Vector1_43EA6D08", -1);
                break;
            case "Wind":
                GetComponent<MeshRenderer>().material.SetFloat("Vector1_AC3D2E86", -30);
                GetComponent<MeshRenderer>().material.SetVector("Vector2_2820D68B", new Vector4(5, 0));
                GetComponent<MeshRenderer>().material.SetVector("Vector2_E1AFA49A", new Vector4(5, 0));
                break;
            case "Dirt":
                GetComponent<MeshRenderer>().material.SetFloat("Vector1_43EA6D08", -0.5f);
                break;
        }

        UI.transform.Find("réticule").gameObject.SetActive(true);
        UI.SetActive(true);
        UI.transform.GetChild(0).GetComponent<Text>().text = "Hey look up !";
    }
    private void Update_LookTuto()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2>().state = Controller2.PlayerState.IDLE;

        RaycastHit hit;
        // Casts from the main camera along its forward axis; only a hit on an object with this
        // object's name counts.
        if (Physics.Raycast(new Ray(Camera.main.transform.position, Camera.main.transform.forward), out hit))
        {
            if (hit.collider.name == gameObject.name)
            {
                switch (transform.name)
                {
                    case "Fire":
                        GetComponent<MeshRenderer>().material.SetFloat("Vector1_43EA6D08", 1);
                        break;

                    case "Wind":
                        GetComponent<MeshRenderer>().material.SetFloat("Vector1_AC3D2E86", 0.8f);
                        GetComponent<MeshRenderer>().material.SetVector("Vector2_2820D68B", new Vector4(1, 0));
                        GetComponent<MeshRenderer>().material.SetVector("Vector2_E1AFA49A", new Vector4(1, 0));
                        break;

                    case "Dirt":
                        GetComponent<MeshRenderer>().material.SetFloat("Vector1_43EA6D08", 0.3f);
                        break;
                }
                // Because the count is shared, the first and second hits each show a line and
                // remove that target's component, and the third resets timer and removes the
                // reticle object.
                lookScore++;
                switch (lookScore)
                {
                    case 1:
                        text.text = "Finally. We need your help.";
                        // Destroy takes effect after this frame, so the end check below still runs
                        // once.
                        Destroy(this);
                        break;

                    case 2:
                        text.text = "And you need ours.";
                        Destroy(this);
                        break;

                    case 3:
                        text.text = "We guide you to the child,\n" +
                                                    "you clear this place\n" +
                                                    "from these monsters.";
                        // Restarts timer so that the final line stays up at least 2 seconds before
                        // the step closes.
                        timer = 0;
                        Destroy(UI.transform.Find("réticule").gameObject);
                        break;
                }
            }
        }

        // Example: with three look targets under one parent, lookScore is 3 after the third hit;
        // once timer exceeds 2, the step hides the UI, enables the movement step and re-enables
        // the controller.
        if (lookScore >= transform.parent.childCount && timer > 2)
        {
            Destroy(this);
            UI.SetActive(false);
            tutoObject.transform.Find("MoveTuto").GetChild(0).gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2>().enabled = true;
        }

        // Added after the checks, so timer measures the time since the third hit reset it.
        timer += Time.deltaTime;
    }

    private void Start_MoveTuto()
    {
        UI.SetActive(true);

        text.text = "Z,Q,S,D to move\n" +
                    "SPACEBAR to jump.\n" +
                    "Hold SHIFT to run.";
    }
    private void Update_MoveTuto()
    {
        // Bindings come from Controller2.Controls; GetKeyDown is true only on the frame of the
        // press.
        if (Input.GetKeyDown(Controller2.Controls.left))
        {
            q = true;
        }
        if (Input.GetKeyDown(Controller2.Controls.up))
        {
            z = true;
        }
        if (Input.GetKeyDown(Controller2.Controls.down))
        {
            s = true;
        }
        if (Input.GetKeyDown(Controller2.Controls.right))
        {
            d = true;
        }
        if (Input.GetKeyDown(Controller2.Controls.jump))
        {
            spacebar = true;
        }

        // Once all five bindings have been pressed, this shows the travel hint and destroys this
        // object, which ends the step.
        if (q && s && d && z && spacebar)
        {
            text.text = "Find a way to the temple.\n" +
                        "Be aware, you might\n" +
                         "encounter some foes.";

            Destroy(gameObject);
        }
    }

    private void Start_CombatTuto()
    {
        // Attack stays blocked until the player is first hurt.
        allowAttack = false;
    }
    private void Update_CombatTuto()
    {
        // Health below max is read as the sign that the player has been hit; time freezes, the
        // mask shows and attacking is allowed again.
        if (!attacked && GameObject.Find("Player").GetComponent<PlayerManager>().healthPoint < GameObject.Find("Player").GetComponent<PlayerManager>().maxHealthPoint)
        {
            UI.SetActive(true);
            // With timeScale at 0, Update still runs and reads input, so the prompt can wait for a
            // key press.
            Time.timeScale = 0;
            mask.SetActive(true);
            allowAttack = true;
            text.text = "You are getting attacked ! LEFT-CLICK to attack.";
        }
        // Pressing attack while hurt resumes time and restarts timerCombat for the next stage.
        if (!attacked && !dashed && !threw &&  Input.GetKeyDown(Controller2.Controls.attack) && GameObject.Find("Player").GetComponent<PlayerManager>().healthPoint < GameObject.Find("Player").GetComponent<PlayerManager>().maxHealthPoint)
        {
            Time.timeScale = 1;
            mask.SetActive(false);
            timerCombat = 0;
            attacked = true;
            dashed = true;
        }

        if (attacked && !dashed && !threw && timerCombat > 3f)
        {
            Time.timeScale = 0;
            mask.SetActive(true);
            text.text = "Double tap Q, D, or D to dash toward this direction.";

            if (GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().state == Controller2.PlayerState.DASH)
            {
                mask.SetActive(false);
                Time.timeScale = 1;
                dashed = true;
                timerCombat = 0;
            }
        }

        // After 1.5 seconds of unpaused play, time freezes again for the spear prompt.
        if (attacked && dashed && !threw && timerCombat > 1.5f)
        {
            Time.timeScale = 0;
            mask.SetActive(true);
            UI.transform.GetChild(0).GetComponent<Text>().text = "Hold RIGHT-CLICK to aim\n" +
                                                                "then LEFT-CLICK to\n" +
                                                                "throw your spear.";

            // Holding the aim binding resumes time; letting go before throwing freezes it again on
            // the next frame, and pressing attack while aiming ends the stage.
            if (Input.GetKey(Controller2.Controls.aiming))
            {
                Time.timeScale = 1;
                mask.SetActive(false);

                if (Input.GetKeyDown(Controller2.Controls.attack))
                {
                    threw = true;
                    UI.SetActive(false);
                }
            }
        }

        // Scaled deltaTime is 0 while paused, so the waits above only count unpaused time.
        timerCombat += Time.deltaTime;
    }

    private void Start_HerbsTuto()
    {

    }

    private void Update_HerbsTuto()
    {

    }

    private void Start_ChangeWeaponTuto()
    {

    }
    private void Update_ChangeWeaponTuto()
    {
        // This step reacts only while the DirtSpear under the belt's first child is active.
        if (GameObject.Find("BeltPivot").transform.GetChild(0).Find("DirtSpear").gameObject.activeSelf)
        {
            if (!hasNavigated)
            {
                text.text = "Let me show you how it\n" +
                            "works. First, hold TAB to\n" +
                            "open your weapon inventory.";
            }

            // While Tab is held, the scroll prompt shows; once the wheel has moved, the equip
            // prompt replaces it.
            if (Input.GetKey(KeyCode.Tab))
            {
                text.text = "SCROLL to navigate between\n" +
                             "your weapons. Read the\n" +
                             "description to learn more.";

                if (hasNavigated)
                {
                    text.text = "Release TAB to equip\n" +
                                "the current weapon";
                }

                if (Input.mouseScrollDelta.y != 0)
                    hasNavigated = true;
            }


            // After Tab is released and the wheel has moved, this object moves toward its parent's
            // second child at 10 units per scaled second.
            if (!Input.GetKey(KeyCode.Tab) && hasNavigated)
            {
                text.text = "Follow me.";
                transform.position = Vector3.MoveTowards(transform.position, transform.parent.GetChild(1).position, Time.deltaTime * 10);
            }

            // MoveTowards lands exactly on the target, so this equality becomes true; role then
            // becomes SPELL and Start rebinds the delegates, so later frames run Update_SpellTuto.
            if (transform.position == transform.parent.GetChild(1).position)
            {
                role = TutoState.SPELL;
                Start();
            }


            // Removes the look step object if it still exists under TUTO_OBJECTS.
            if (GameObject.Find("TUTO_OBJECTS").transform.Find("LookTuto") != null)
                Destroy(GameObject.Find("TUTO_OBJECTS").transform.Find("LookTuto").gameObject);
        }
    }

    private void Start_SpellTuto()
    {

    }

    private void Update_SpellTuto()
    {
        // When activeSpell cast to int is 0, the pillar prompt shows; otherwise the dirt spear
        // prompt shows while that spear is active.
        if ((int)GameObject.Find("Player").transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell == 0)
        {
            text.text = "Hurry up ! Cross this rope,\n" +
                "aim a surface then press E\n" +
                "to summon a pillar\n" +
                "to help you move around";
        }
        else
        {
            if(GameObject.Find("BeltPivot").transform.GetChild(0).Find("DirtSpear").gameObject.activeSelf)
            {
                text.text = "Select the dirt spear\n" +
                            "to use it power";
            }

        }
    }

    private void Start_ChestTuto()
    {

    }

    private void Update_ChestTuto()
    {

    }

    private void Start_ArenaTuto()
    {

    }

    private void Update_ArenaTuto()
    {
        // When the enemy on this object targets the player, the Dirt object under the grandparent
        // slides toward EndPoint at 10 units per scaled second.
        if (GetComponent<EnemyBehavior>().target.CompareTag("Player"))
        {
            text.text = "Seems Kusameru Oni\n" +
                        "sent his henchmen.";

            transform.parent.parent.Find("Dirt").position = Vector3.MoveTowards(transform.parent.parent.Find("Dirt").position,transform.parent.parent.Find("EndPoint").position ,Time.deltaTime*10);
        }


        // Destroy(this) is deferred, so the score check below still runs in the frame the enemy
        // dies.
        if (GetComponent<EnemyBehavior>() != null && GetComponent<EnemyBehavior>().data.state == EnemyManager.EnemyState.DEAD)
        {
            Destroy(this);
            arenaScore++;
        }
        
        // arenaScore is static, so two arena enemies add one each; the second death shows the
        // closing text and destroys the UI after 5 seconds.
        if (arenaScore == 2)
        {
            text.text = "I knew you could do it.\n" +
                        "The temple is not far now,\n" +
                        "use your skills to access it.";

            transform.parent.parent.Find("Dirt").GetComponent<MeshRenderer>().material.SetFloat("Vector1_43EA6D08", 0.3f);
            Destroy(UI, 5);
        }
    }

    /// <summary>
    /// Hides the UI and destroys both this object and its former parent, detaching this object
    /// first so that each has its own Destroy call.
    /// </summary>
    void TerminateTuto()
    {
        UI.SetActive(false);
        GameObject parent = transform.parent.gameObject;
        transform.parent = null;
        Destroy(parent);
        Destroy(gameObject);
    }

    /// <summary>
    /// Only LOOT_HERBS, SPELL and LOOT_CHEST react here, and each needs the collider to be tagged
    /// Player.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        switch (role)
        {
            case TutoState.LOOK:

                break;
            case TutoState.MOVEMENTS:

                break;
            case TutoState.COMBAT:

                break;
            case TutoState.LOOT_HERBS:
                if (other.CompareTag("Player"))
                {
                    UI.SetActive(true);
                    text.text = "Use these herbs with\n" +
                        "F to restore you health.";

                }
                break;
            case TutoState.CHANGE_WEAPON:

                break;
            case TutoState.SPELL:
                if (other.CompareTag("Player"))
                {
                    // Removes LookTuto under the grandparent if it is still there, then hides the
                    // prompt.
                    if (transform.parent.parent.Find("LookTuto") != null)
                        Destroy(transform.parent.parent.Find("LookTuto").gameObject);

                    UI.SetActive(false);
                }
                break;
            case TutoState.LOOT_CHEST:
                if (other.CompareTag("Player"))
                {

                    UI.SetActive(true);

                    // Removes the spell step's script so it stops updating, resets the Dirt
                    // material value, and moves Dirt under ArenaTuto.
                    Destroy(transform.parent.parent.Find("SpellTuto").GetChild(0).GetComponent<TutoScript>());
                    transform.parent.parent.Find("SpellTuto").Find("Dirt").GetComponent<MeshRenderer>().material.SetFloat("Vector1_43EA6D08", -0.5f);
                    transform.parent.parent.Find("SpellTuto").Find("Dirt").parent = transform.parent.parent.Find("ArenaTuto");

                    text.text = "Open this chest with F\n" +
                     "Maybe there is something\ninteresting in it.";
                }
                break;
            case TutoState.ARENA:

                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {

    }

    /// <summary>
    /// While the player stays inside, the interact binding hides the herb prompt or shows the
    /// potion text at the chest.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        switch (role)
        {
            case TutoState.LOOT_HERBS:
                if (other.CompareTag("Player") && Input.GetKeyDown(Controller2.Controls.interract))
                    UI.SetActive(false);
                break;
            case TutoState.LOOT_CHEST:
                if (other.CompareTag("Player") && Input.GetKeyDown(Controller2.Controls.interract))
                {
                    text.text = "You found healing potions,\n" +
                        "press A to restore your health\n" +
                        " on the go. Do not abuse them.";
                }
                break;
        }
    }
}
