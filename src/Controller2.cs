/*
 * Drives the player character. Update reads keyboard and mouse input each frame and turns it into
 * a PlayerState. FixedUpdate moves the Rigidbody for the movement states. Update also runs the
 * frame-bound actions (melee combo, aiming and spear throw, spell casting), tracks ground contact,
 * animator flags and the spell cooldown display, and refreshes the held spear's look when
 * changingSpear is set. The two loops share fields: Update writes state and the input flags, and
 * FixedUpdate only reads state. enemiesClose is filled by a separate trigger object and read when
 * an attack starts, to face the nearest target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

public class Controller2 : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every Controller2 and readable from anywhere. While it is false,
    /// FixedUpdate only zeroes horizontal velocity, and Update clears the movement and attack flags
    /// and returns early.
    /// </summary>
    public static bool controllerEnabled = true;
    
    private bool[] triggerTimer = new bool[3];
    private DashDirection dashDirection = DashDirection.NONE;
    /// <summary>
    /// Layers the two downward ground raycasts in Update can hit; geometry outside this mask does
    /// not count as ground.
    /// </summary>
    [SerializeField] private LayerMask layerMask;

    private Rigidbody rb;

    /// <summary>
    /// Shared duration counter. Spell() adds hold time to it while the spell key is down, and the
    /// SPELL and ATTACK transitions in Update reset it to zero.
    /// </summary>
    private float timer;

    private bool atkProcOnce = false;

    private float timerDash;

    private float timerDoubleTap;

    private bool startTimerAiming = false;

    private float timerAiming;

    /// <summary>
    /// Base walking speed; Sprint passes twice this value to PositionUpdate.
    /// </summary>
    [SerializeField] private float speed = 5f;
    /// <summary>
    /// Added to the current vertical velocity when the jump fires rather than replacing it, so any
    /// vertical motion at that moment carries into the jump.
    /// </summary>
    [SerializeField] private float jumpForce = 5f;

    /// <summary>
    /// Filled and emptied by DetectEnemies triggers, and read only when a grounded attack starts.
    /// NonSerialized keeps Unity from storing this public list with the object.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> enemiesClose = new List<GameObject>();

    private float timerOffsetJump = 0;

    private float timerBeforeFall = 0;

    [SerializeField] private float stepHeight = 0.3f;
    /// <summary>
    /// Height added to rb.position each time a StepClimb probe finds a step, so a taller step is
    /// climbed over several physics steps.
    /// </summary>
    [SerializeField] private float stepSmooth = 0.1f;

    /// <summary>
    /// The spear held in hand. Melee attacks need its MeshRenderer to be enabled, and every thrown
    /// copy keeps a reference to it.
    /// </summary>
    [SerializeField] public GameObject selectedSpear;

    [SerializeField] private GameObject spawnPointShot;

    [Space(20)]
    [SerializeField] private Animator playerAnim;

    //Structure sense Step
    [Space(20)]
    [SerializeField] private GameObject stepRayUpper;
    /// <summary>
    /// Probe origins for StepClimb and AirControl. A step is climbed only when a ray from the lower
    /// one hits while the matching ray from the upper one stays clear.
    /// </summary>
    [SerializeField] private GameObject stepRayLower;

    private bool[] weaponUnlocked = new bool[4] { true, false, false, false };

    /// <summary>
    /// Starts true so the first Update applies the spear mesh, material and spell icons for
    /// activeSpell; set it again after changing activeSpell to refresh them.
    /// </summary>
    public bool changingSpear = true;
    /// <summary>
    /// Gates spear throws in Aiming(); a throw sets it to false.
    /// </summary>
    public bool spearReady = true;

    [Space(20)]
    Spell[] spells;
    /// <summary>
    /// Its integer value indexes spells, so EARTH, WIND and FIRE must match the order of the Spell
    /// components found under this object. The code checks for NONE (-1) before indexing, because
    /// -1 is not a valid index.
    /// </summary>
    [SerializeField] public ActiveSpell activeSpell;
    /// <summary>
    /// Seconds left before a spell can fire. Update counts it down, and Spell() casts only when it
    /// is zero or below.
    /// </summary>
    public float spellCooldown;
    /// <summary>
    /// Divisor for the cooldown fill. It is refreshed from the active spell while the cooldown runs
    /// and keeps its last value while activeSpell is NONE.
    /// </summary>
    public float activeSpellMaxCooldown;
    [SerializeField] private Image spellUI;
    [SerializeField] private Image spellCooldownUI;

    /// <summary>
    /// Key bindings held in static fields, so they are shared game-wide and can be changed at
    /// runtime. VertAxis and HoriAxis build digital axes from them.
    /// </summary>
    [System.Serializable]
    public static class Controls
    {
        public static KeyCode up = KeyCode.Z;
        public static KeyCode left = KeyCode.Q;
        public static KeyCode down = KeyCode.S;
        public static KeyCode right = KeyCode.D;
        public static KeyCode sprint = KeyCode.LeftShift;
        public static KeyCode jump = KeyCode.Space;
        public static KeyCode attack = KeyCode.Mouse0;
        public static KeyCode aiming = KeyCode.Mouse1;
        public static KeyCode spell = KeyCode.E;
        public static KeyCode heal = KeyCode.A;
        public static KeyCode interract = KeyCode.F;

        /// <summary>
        /// Returns +1, -1 or 0. Holding up and down together cancels to 0, which also stops
        /// walking.
        /// </summary>
        public static float VertAxis()
        {
            float vertAxis = 0;

            if (Input.GetKey(up))
                vertAxis++;
            if (Input.GetKey(down))
                vertAxis--;

            return vertAxis;
        }

        /// <summary>
        /// Same scheme as VertAxis: right gives +1, left gives -1, and both or neither give 0.
        /// </summary>
        public static float HoriAxis()
        {
            float horiAxis = 0;

            if (Input.GetKey(right))
                horiAxis++;
            if (Input.GetKey(left))
                horiAxis--;

            return horiAxis;
        }
    }


    /// <summary>
    /// Input flags rewritten by Update and combined to pick the next state. While grounded,
    /// attacking, casting and aiming also freeze input reading until their handlers clear them.
    /// </summary>
    private bool walking;
    private bool running;
    private bool grounded;
    private bool jumping;
    private bool jumpActivated;
    private bool attacking;
    public bool nextAttack;
    private bool casting;
    private bool aiming;

    /// <summary>
    /// Per-hit timers for the three-step combo in Attack(). timerAttack2 and timerAttack3 can start
    /// negative, which delays when the next press is accepted.
    /// </summary>
    private float timerAttack1;
    private float timerAttack2;
    private float timerAttack3;

    /// <summary>
    /// Combo step: 0 waits for the second press, 1 waits for the third, and 2 plays out the last
    /// hit.
    /// </summary>
    private int attackCount = 0;

    // Enum representing the diferent player's state
    public enum PlayerState
    {
        IDLE,
        WALK,
        SPRINT,
        JUMP,
        FALL,
        ATTACK,
        AIMING,
        DASH,
        SPELL,
        DEATH
    }

    public enum ActiveSpell
    {
        NONE = -1,
        EARTH,
        WIND,
        FIRE
    }

    public enum DashDirection
    {
        NONE = -1,
        LEFT,
        BACK,
        RIGHT
    }

    /// <summary>
    /// Current state; written only by Update, read by both Update and FixedUpdate.
    /// </summary>
    public PlayerState state;

    /// <summary>
    /// Time counted up after a throw and after start. While it is 0.5 or less, the aim key is not
    /// read, so aiming cannot restart right after a throw.
    /// </summary>
    private float cooldownAim = 0;

    /// <summary>
    /// The spear meshes and materials are indexed 0 for NONE, 1 EARTH, 2 FIRE and 3 WIND, as is
    /// spearToThrow. spellSprites follow 0 NONE, 1 EARTH, 2 WIND and 3 FIRE.
    /// </summary>
    [SerializeField] private Mesh[] spearMeshes;
    [SerializeField] private Material[] spearMaterials;
    [SerializeField] private GameObject[] spearToThrow;
    [SerializeField] private Sprite[] spellSprites;
    

    // Start is called before the first frame update
    void Start()
    {
        // Sets the global time scale to 1 so physics and Time.deltaTime run at normal speed in
        // this scene, then locks and hides the cursor.
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
            
        rb = GetComponent<Rigidbody>();
        // Collected in hierarchy order; that order decides which Spell each ActiveSpell value
        // selects.
        spells = GetComponentsInChildren<Spell>();
        state = Controller2.PlayerState.IDLE;
    }

    /// <summary>
    /// Physics-rate half of the controller, which sets velocity only for the movement states.
    /// ATTACK, AIMING and SPELL set velocity in their Update handlers, and any other state does
    /// nothing here.
    /// </summary>
    private void FixedUpdate()
    {       
        if (!Controller2.controllerEnabled)
        {
            Idle();
            return;
        }
        switch (state)
        {
            case PlayerState.IDLE:
                Idle();
                break;
            case PlayerState.WALK:
                Walk();
                break;
            case PlayerState.SPRINT:
                Sprint();
                break;
            case PlayerState.JUMP:
                Jump();
                break;
            case PlayerState.FALL:
                Fall();
                break;
        }
    }

    private void Update()
    {
        // Applies the held spear's mesh, material and icons once per change, then clears the flag
        // so these GetComponent calls are not repeated every frame.
        if (changingSpear)
        {
            switch (activeSpell)
            {
                case ActiveSpell.NONE:
                    selectedSpear.GetComponent<MeshRenderer>().material = spearMaterials[0];
                    selectedSpear.GetComponent<MeshFilter>().mesh = spearMeshes[0];
                    spellCooldownUI.sprite = spellSprites[0];
                    spellUI.sprite = spellSprites[0];
                    break;
                case ActiveSpell.EARTH:
                    selectedSpear.GetComponent<MeshRenderer>().material = spearMaterials[1];
                    selectedSpear.GetComponent<MeshFilter>().mesh = spearMeshes[1];
                    spellCooldownUI.sprite = spellSprites[1];
                    spellUI.sprite = spellSprites[1];
                    break;
                case ActiveSpell.WIND: // Index 3 means it's Wind in spearMaterials and spearMeshes
                    selectedSpear.GetComponent<MeshRenderer>().material = spearMaterials[3];
                    selectedSpear.GetComponent<MeshFilter>().mesh = spearMeshes[3];
                    spellCooldownUI.sprite = spellSprites[2];
                    spellUI.sprite = spellSprites[2];
                    break;
                case ActiveSpell.FIRE:
                    selectedSpear.GetComponent<MeshRenderer>().material = spearMaterials[2];
                    selectedSpear.GetComponent<MeshFilter>().mesh = spearMeshes[2];
                    spellCooldownUI.sprite = spellSprites[3];
                    spellUI.sprite = spellSprites[3];
                    break;
                default:
                    selectedSpear.GetComponent<MeshRenderer>().material = spearMaterials[0];
                    selectedSpear.GetComponent<MeshFilter>().mesh = spearMeshes[0];
                    spellCooldownUI.sprite = spellSprites[0];
                    spellUI.sprite = spellSprites[0];
                    break;
            }
            changingSpear = false;
        }
        // Cleared every frame so collisions never leave the body spinning; facing is set directly
        // through transform.rotation instead.
        rb.angularVelocity = Vector3.zero;
        // Every flag that can move the state machine is cleared and the matching animator bools
        // are turned off, so control resumes from a grounded idle.
        if (!Controller2.controllerEnabled)
        {
            state = PlayerState.IDLE;
            walking = false;
            playerAnim.SetBool("Walk", false);
            running = false;
            playerAnim.SetBool("Run", false);
            grounded = true;
            playerAnim.SetBool("Grounded", true);
            jumping = false;
            jumpActivated = false;
            playerAnim.SetBool("Jump", false);
            attacking = false;
            playerAnim.SetBool("Attack", false);
            playerAnim.SetBool("Reception", false);
            playerAnim.SetBool("Attack2", false);
            playerAnim.SetBool("Attack3", false);
            casting = false;
            aiming = false;
            return;
        }
            
        // These handlers run before this frame's input is read, so they see the state chosen last
        // frame. They live in Update because GetKeyDown and GetKeyUp are true for only one frame.
        switch (state)
        {
            case PlayerState.ATTACK:
                Attack();
                break;
            case PlayerState.AIMING:
                Aiming();
                break;
            case PlayerState.SPELL:
                Spell();
                break;
        }

        // Death returns before ground checks, the cooldown and input are handled, leaving state as
        // it was.
        if (PlayerManager.instance.dead)
        {
            playerAnim.SetBool("Death", true);
            return;
        }
        
        playerAnim.SetBool("Death", false);
        
        // Landing cue: while airborne and falling, a 0.9 ray from the same origin as the ground
        // check finds the ground before the 0.4 grounded ray does.
        if(!grounded && rb.velocity.y < 0 && Physics.Raycast(transform.position + new Vector3(0, 0.2f, 0.3f), Vector3.down, 0.9f, layerMask))
        {
            playerAnim.SetBool("Reception", true);
        }
        else if(!grounded)
        {
            playerAnim.SetBool("Reception", false);
        }

        // The origin is offset 0.2 up and 0.3 along world z, not local axes, so it does not turn
        // with the player; a hit within 0.4 counts as grounded.
        if (Physics.Raycast(transform.position + new Vector3(0, 0.2f, 0.3f), Vector3.down, 0.4f, layerMask))
        {
            timerBeforeFall = 0;
            
            grounded = true;            
            playerAnim.SetBool("Grounded", true);
        }
        else
        {
            grounded = false;            
            // grounded clears at once, but the animator flag changes only after more than 0.1 s in
            // the air. For example, three 0.04 s frames reach 0.12 and switch it.
            timerBeforeFall += Time.deltaTime;       

            if (timerBeforeFall > 0.1f)
                playerAnim.SetBool("Grounded", false);
        }
            

        // Counts down by frame time. The fill is the remaining time over the maximum, so 1.5 of 3
        // gives 0.5. The value can end slightly below zero, which Spell() still treats as ready.
        if(spellCooldown > 0)
        {
            spellCooldown -= Time.deltaTime;
            if (activeSpell != ActiveSpell.NONE) activeSpellMaxCooldown = spells[(int)activeSpell].maxCooldown;
            spellCooldownUI.fillAmount = spellCooldown / activeSpellMaxCooldown;
        }

        // While an action runs on the ground, input is not re-read, so its handler alone ends it
        // by clearing the flag. In the air these flags are overwritten below.
        if (attacking && grounded)
            return;

        if (casting && grounded)
            return;

        if (aiming && grounded)
            return;

        // Melee damage is off whenever no grounded action holds the player;
        // EventFunctions.CallCanDamage turns it on again.
        selectedSpear.GetComponent<Spear>().canDamage(false);

        //WALKING
        if (Controls.VertAxis() != 0 || Controls.HoriAxis() != 0)
        {
            walking = true;
            playerAnim.SetBool("Walk", true);
        }
        else
        {
            walking = false;
            playerAnim.SetBool("Walk", false);
        }

        //RUNNING
        running = Input.GetKey(Controls.sprint);
        playerAnim.SetBool("Run", running);

        //JUMPING
        jumpActivated = Input.GetKeyDown(Controls.jump); 

        //AIMING
		if (cooldownAim > 0.5f)
		{
            // Only this path updates aiming from the key; during the lockout aiming keeps its
            // previous value.
            aiming = Input.GetKey(Controls.aiming);
        }
        else
		{
            cooldownAim = cooldownAim + Time.deltaTime;
		}
            

        //ATTACKING
        if (!aiming && selectedSpear.GetComponent<MeshRenderer>().enabled == true)
        {
            // While the tutorial disallows attacks, the press is ignored and attacking keeps its
            // previous value.
            if (TutoScript.allowAttack)
                attacking = Input.GetKeyDown(Controls.attack);
            playerAnim.SetBool("Attack", attacking);
        }
        else
        {
            
            attacking = false;
            playerAnim.SetBool("Attack", false);
        }
            
        
        //CASTING
        casting = Input.GetKeyDown(Controls.spell);

        //Verification of State 
        //JUMP
        if (jumpActivated && grounded)          
        {
            // First branch of a priority chain (jump, walk, sprint, aim, fall, spell, attack,
            // idle) where only the first match acts. A jump press only arms jumping here; the
            // impulse comes from the delayed block below.
            jumping = true;
            playerAnim.SetBool("Jump", true);
        }
        else if (walking && !running && !jumping && !attacking && !casting && !aiming && grounded)
        {
            state = PlayerState.WALK;
        }
        else if (walking && running && !jumping && !attacking && !casting && !aiming && grounded)
        {
            state = PlayerState.SPRINT;
        }
        else if (aiming && grounded)
        {
            state = PlayerState.AIMING;
            playerAnim.SetBool("Aiming", true);
            playerAnim.SetBool("Throwing", false);
        }
        else if (!jumping && !grounded)
        {
            // Being airborne with no pending jump becomes FALL. This covers walking off a ledge,
            // and the air time after the JUMP state, because jumping is cleared when the impulse
            // fires.
            state = PlayerState.FALL;
        }
        else if (casting && grounded)
        {
            // timer restarts so Spell() measures only this press's hold time.
            state = PlayerState.SPELL;
            timer = 0;
        }
        else if (attacking && grounded)
        {
            // Starting a combo resets the step and all three timers, then turns the player to face
            // the nearest listed enemy.
            state = PlayerState.ATTACK;

            attackCount = 0;

            timerAttack1 = 0f;
            timerAttack2 = 0f;
            timerAttack3 = 0f;

            timer = 0;

            if (enemiesClose.Count > 0)
			{
                // Nearest-enemy search starting at 5000, so any closer entry replaces it. For
                // example, entries at 4 and 2 units leave index at 1; if none is nearer than 5000,
                // index stays 0.
                float distance = 5000f;
                int index = 0;
                for (int i = 0; i < enemiesClose.Count; i++)
				{
                    float tempDist = Vector3.Distance(enemiesClose[i].transform.position, this.transform.position);
                    if (tempDist < distance)
					{
                        distance = tempDist;
                        index = i;
					}
				}

                Quaternion newDir = Quaternion.LookRotation((enemiesClose[index].transform.position - this.transform.position).normalized);
                // Zeroing x and z and renormalizing keeps only the y and w parts, which is a pure
                // turn about the vertical axis, so the player never tilts toward a higher or lower
                // target.
                newDir.x = 0;
                newDir.z = 0;
                transform.rotation = newDir.normalized;
            }
                

        }
        else if (!walking && !running && grounded && !jumping && !attacking && !aiming)
        {
            // If no branch matches, for example when sprint is held with no direction key, the
            // previous state is kept.
            state = PlayerState.IDLE;
        }



        //Jump beginning
        if (jumping)
        {
            // The impulse fires 0.43 s after the press. Until then the state chosen above stays.
            // Then the body is raised 0.1 and jumpForce is added to vertical velocity.
            timerOffsetJump = timerOffsetJump + Time.deltaTime;
            if (timerOffsetJump > 0.43f)
            {
                state = PlayerState.JUMP;
                transform.position = transform.position + new Vector3(0, 0.1f, 0);
                Vector3 v = rb.velocity;
                v.y = v.y + jumpForce;
                rb.velocity = v;
                timerOffsetJump = 0;
                jumping = false;
                playerAnim.SetBool("Jump", false);
                playerAnim.SetBool("Reception", false);
            }

        }

        // Cleared at the end of each frame so a press left over from an early return cannot arm a
        // jump later.
        jumpActivated = false;
    }
    
    /// <summary>
    /// Sets horizontal velocity directly from camera-relative input and keeps vertical velocity for
    /// gravity. The forward vector is flattened so looking up or down does not slow movement.
    /// Diagonals are not normalized, so speed 5 with both keys gives about 7.07.
    /// </summary>
    private void PositionUpdate(float _speed)
    {
        Vector3 currentSpeed = Camera.main.transform.forward;
        currentSpeed.y = 0;
        Vector3 newPos = (currentSpeed.normalized * Controls.VertAxis() * _speed) + (Camera.main.transform.TransformDirection(Vector3.right) * Controls.HoriAxis() * _speed);
        newPos.y = rb.velocity.y;
        rb.velocity = newPos;

        // Runs every movement tick after the velocity change, probing for steps along the current
        // facing.
        StepClimb();
    }

    private void RotationUpdate()
    {
        if (Controls.VertAxis() != 0 || Controls.HoriAxis() != 0)
        {
            // Builds a camera-relative target direction; the 100 scale does not change it. Lerp at
            // 0.5 moves the rotation halfway toward the target on each physics step.
            Vector3 lookrotation = ((Camera.main.transform.forward * Controls.VertAxis()) * 100) + (Camera.main.transform.right * Controls.HoriAxis()) * 100;
            lookrotation.y = 0;
            Quaternion rotation = Quaternion.LookRotation(lookrotation);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 0.5f);
        }
    }

    /// <summary>
    /// Probes forward and along two diagonals about 56 degrees to each side. A lower-probe hit on a
    /// surface whose normal has a vertical part, with no upper-probe hit, lifts the body by
    /// stepSmooth. The rays are only 0.01 long, and all three checks can lift in one call.
    /// </summary>
    private void StepClimb()
    {
        RaycastHit hitLower;
        if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(Vector3.forward), out hitLower, 0.01f))
        {
            if (!(Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(Vector3.forward), 0.01f)) && hitLower.normal.y != 0)
            {
                rb.position += new Vector3(0, stepSmooth, 0);
            }
        }

        if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(1.5f, 0, 1), out hitLower, 0.01f))
        {
            if (!(Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(1.5f, 0, 1), 0.01f)) && hitLower.normal.y != 0)
            {
                rb.position += new Vector3(0, stepSmooth, 0);
            }
        }

        if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(-1.5f, 0, 1), out hitLower, 0.01f))
        {
            if (!(Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(-1.5f, 0, 1), 0.01f)) && hitLower.normal.y != 0)
            {
                rb.position += new Vector3(0, stepSmooth, 0);
            }
        }
    }

    /// <summary>
    /// Air steering adds a small input push to the current velocity instead of replacing it, then
    /// clamps x and z to ±5 each. For example, from rest, pushing 0.2 per step along a world axis
    /// reaches the clamp after 25 physics steps.
    /// </summary>
    private void AirControl(float _speed)
    {
        Vector3 currentSpeed = Camera.main.transform.forward;
        currentSpeed.y = 0;
        Vector3 newPos = rb.velocity;
        newPos = newPos + (currentSpeed.normalized * Controls.VertAxis() * _speed) + (Camera.main.transform.TransformDirection(Vector3.right) * Controls.HoriAxis() * _speed);
        newPos.x = Mathf.Clamp(newPos.x, -5, 5);
        newPos.z = Mathf.Clamp(newPos.z, -5, 5);
        // y is zeroed before the wall probe so the ray follows horizontal motion only; the real
        // vertical velocity is restored afterwards.
        newPos.y = 0;

        if (Physics.Raycast(stepRayUpper.transform.position, newPos.normalized, 0.2f)) //empeche de percuter le mur lors d'un saut contre les faces verticales des obstacles
        {
            newPos.x = 0;
            newPos.z = 0;
        }

        newPos.y = rb.velocity.y;
        rb.velocity = newPos;
    }

    /// <summary>
    /// Stops horizontal drift but keeps vertical velocity so gravity still acts; FixedUpdate also
    /// calls this while control is disabled.
    /// </summary>
    void Idle()
    {
        Vector3 v = rb.velocity;
        v.x = 0;
        v.z = 0;
        rb.velocity = v;	
        rb.angularVelocity = Vector3.zero;
    }

    void Walk()
    {
        PositionUpdate(speed);

        RotationUpdate();
    }

    void Sprint()
    {
        PositionUpdate(speed * 2);

        RotationUpdate();
    }

    void Jump()
    {

    }

    void Fall()
    {
        AirControl(0.2f);
    }

    /// <summary>
    /// A second press within 0.8 s sets Attack2 and starts timerAttack2 at press time minus 0.8, so
    /// the third press counts only in the 0.4 s after the first hit's 0.8 s. For example, a second
    /// press at 0.3 s gives -0.5, so the third press must land between 0.8 and 1.2 s. The last step
    /// then ends between 1.6 and 2.0 s after the third press.
    /// </summary>
    void Attack()
    {
        // Holds the player still for the whole combo; Update runs this once per frame.
        rb.velocity = Vector3.zero;

        if (attackCount == 0)
        {
            timerAttack1 += Time.deltaTime;
            if (Input.GetKeyDown(Controls.attack) && timerAttack1 < 0.8f)
            {
                playerAnim.SetBool("Attack2", true);
                attackCount = 1;
                timerAttack2 = timerAttack1 - 0.8f;
            }
            else if (timerAttack1 >= 0.8f)
            {
                // Timeout without a follow-up press: attacking is cleared so the next Update reads
                // input again and leaves ATTACK.
                playerAnim.SetBool("Attack", false);
                attacking = false;
                attackCount = 0;

                timerAttack2 = 0f;
                timerAttack1 = 0f;
            }
        }
        else if (attackCount == 1)
        {
            timerAttack2 += Time.deltaTime;
            if (Input.GetKeyDown(Controls.attack) && timerAttack2 < 0.4f && timerAttack2 >= 0)
            {
                playerAnim.SetBool("Attack3", true);
                timerAttack3 = timerAttack2 - 0.4f;
                attackCount = 2;
            }
            else if (timerAttack2 >= 0.4f)
            {
                playerAnim.SetBool("Attack", false);
                playerAnim.SetBool("Attack2", false);
                attacking = false;
                attackCount = 0;

                timerAttack2 = 0f;
                timerAttack1 = 0f;
            }
        }
        else if (attackCount == 2)
        {
            timerAttack3 += Time.deltaTime;
            if (timerAttack3 >= 1.6f)
            {
                attacking = false;
                playerAnim.SetBool("Attack", false);
                playerAnim.SetBool("Attack2", false);
                playerAnim.SetBool("Attack3", false);

                timerAttack1 = 0f;
                timerAttack2 = 0f;
                timerAttack3 = 0f;
                attackCount = 0;
            }
        }
    }

    /// <summary>
    /// Holding the key keeps the player still and turns them toward the camera's flat forward while
    /// timer measures the hold. On release, a hold under 0.2 s casts the short form and a longer
    /// hold the long form, but only if the cooldown is over; otherwise the press is spent with no
    /// cast. With no active spell, casting clears at once.
    /// </summary>
    void Spell()
    {
        rb.velocity = Vector3.zero;

        if (activeSpell == ActiveSpell.NONE)
        {
            casting = false;
            return;
        }
        if (Input.GetKey(Controls.spell))
        {
            timer += Time.deltaTime;
            var lookPos = Camera.main.transform.forward * 50;
            lookPos.y = 0;
            var rotation = Quaternion.LookRotation(lookPos);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 0.5f);
            
        }
        if (Input.GetKeyUp(Controls.spell))
        {
            if (spellCooldown <= 0)
                if (timer < 0.2f)
                    spells[(int)activeSpell].ShortSpell();
                else
                    spells[(int)activeSpell].LongSpell();
            timer = 0;
            casting = false;
        }
    }

    /// <summary>
    /// Keeps the player still and facing the camera's flat forward. An attack press while
    /// spearReady is true throws a copy from spearToThrow chosen by activeSpell. Releasing the aim
    /// key, or 0.2 s after a throw, clears aiming so Update can pick another state.
    /// </summary>
    void Aiming()
    {
        rb.velocity = Vector3.zero;

        var lookPos = Camera.main.transform.forward * 50;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 0.5f);

        if (Input.GetKeyDown(Controls.attack) && spearReady)
        {
            playerAnim.SetBool("Throwing", true);
            playerAnim.SetBool("Aiming", false);
            // Restarts the aim lockout that Update counts.
            cooldownAim = 0;
            Quaternion startRotation = Camera.main.transform.rotation;
            switch (activeSpell)
            {
                case ActiveSpell.NONE:
                    // The copy's Spear is linked back to this controller and to the held spear,
                    // with damage enabled. A Rigidbody is created here with velocity 30 along the
                    // camera's forward axis, so the spear flies where the camera points.
                    GameObject spear = Instantiate(spearToThrow[0], spawnPointShot.transform.position, startRotation);
                    spear.GetComponentInChildren<Spear>().controller = this;
                    spear.GetComponentInChildren<Spear>().spearOriginal = selectedSpear;
                    spear.GetComponentInChildren<Spear>().isThrown = true;
                    spear.GetComponentInChildren<Spear>().canDamage(true);
                    spear.GetComponentInChildren<Spear>().rb = spear.AddComponent<Rigidbody>();
                    spear.GetComponentInChildren<Spear>().rb.velocity = Camera.main.transform.TransformDirection(Vector3.forward) * 30;
                    spear.GetComponentInChildren<MeshRenderer>().material.SetFloat("_DissolveFactor", 0); //Fix bug apparition mesh au lancé a cause du dissolve
                    break;
                case ActiveSpell.EARTH:
                    GameObject spear1 = Instantiate(spearToThrow[1], spawnPointShot.transform.position, startRotation);
                    spear1.GetComponentInChildren<Spear>().controller = this;
                    spear1.GetComponentInChildren<Spear>().spearOriginal = selectedSpear;
                    spear1.GetComponentInChildren<Spear>().isThrown = true;
                    spear1.GetComponentInChildren<Spear>().canDamage(true);
                    spear1.GetComponentInChildren<Spear>().rb = spear1.AddComponent<Rigidbody>();
                    spear1.GetComponentInChildren<Spear>().rb.velocity = Camera.main.transform.TransformDirection(Vector3.forward) * 30;
                    spear1.GetComponentInChildren<MeshRenderer>().material.SetFloat("_DissolveFactor", 0);
                    break;
                case ActiveSpell.FIRE:
                    GameObject spear2 = Instantiate(spearToThrow[2], spawnPointShot.transform.position, startRotation);
                    spear2.GetComponentInChildren<Spear>().controller = this;
                    spear2.GetComponentInChildren<Spear>().spearOriginal = selectedSpear;
                    spear2.GetComponentInChildren<Spear>().isThrown = true;
                    spear2.GetComponentInChildren<Spear>().canDamage(true);
                    // For this prefab the Rigidbody goes on the first child instead of the root.
                    spear2.GetComponentInChildren<Spear>().rb = spear2.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
                    spear2.GetComponentInChildren<Spear>().rb.velocity = Camera.main.transform.TransformDirection(Vector3.forward) * 30;
                    spear2.GetComponentInChildren<MeshRenderer>().material.SetFloat("_DissolveFactor", 0);
                    break;
                case ActiveSpell.WIND:
                    GameObject spear3 = Instantiate(spearToThrow[3], spawnPointShot.transform.position, startRotation);
                    spear3.GetComponentInChildren<Spear>().controller = this;
                    spear3.GetComponentInChildren<Spear>().spearOriginal = selectedSpear;
                    spear3.GetComponentInChildren<Spear>().isThrown = true;
                    spear3.GetComponentInChildren<Spear>().canDamage(true);
                    spear3.GetComponentInChildren<Spear>().rb = spear3.AddComponent<Rigidbody>();
                    spear3.GetComponentInChildren<Spear>().rb.velocity = Camera.main.transform.TransformDirection(Vector3.forward) * 30;
                    spear3.GetComponentInChildren<MeshRenderer>().material.SetFloat("_DissolveFactor", 0);
                    break;
                default:
                    GameObject spear4 = Instantiate(spearToThrow[0], spawnPointShot.transform.position, startRotation);
                    spear4.GetComponentInChildren<Spear>().controller = this;
                    spear4.GetComponentInChildren<Spear>().spearOriginal = selectedSpear;
                    spear4.GetComponentInChildren<Spear>().isThrown = true;
                    spear4.GetComponentInChildren<Spear>().canDamage(true);
                    spear4.GetComponentInChildren<Spear>().rb = spear4.AddComponent<Rigidbody>();
                    spear4.GetComponentInChildren<Spear>().rb.velocity = Camera.main.transform.TransformDirection(Vector3.forward) * 30;
                    spear4.GetComponentInChildren<MeshRenderer>().material.SetFloat("_DissolveFactor", 0);
                    break;
            }

            // Blocks further throws until spearReady is true again; the timer below ends aiming
            // 0.2 s later.
            spearReady = false;
            startTimerAiming = true;
        }
        if (Input.GetKeyUp(Controls.aiming))
        {
            aiming = false;
            playerAnim.SetBool("Aiming", false);
        }
        if (startTimerAiming)
		{
            timerAiming += Time.deltaTime;
            if (timerAiming >= 0.2f)
            {
                startTimerAiming = false;
                timerAiming = 0;
                aiming = false;
            }
        }
            
        

    }

    void Death()
    {

    }

    /// <summary>
    /// Checkpoint-tagged triggers register a respawn point. Spawner-tagged ones play the
    /// transition, send the player back through Respawn and play a sound.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Checkpoint")
        {
            Respawn.SetCheckpoint(other.gameObject);
        }
        if (other.transform.tag == "spawner")
        {
            GameObject.Find("TransitionCanvas").transform.GetChild(0).GetComponent<Animator>().ResetTrigger("Plouf");
            GameObject.Find("TransitionCanvas").transform.GetChild(0).GetComponent<Animator>().SetTrigger("Plouf");
            Respawn.PlayerRespawn(this.gameObject, other.gameObject, true);
            gameObject.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.playerSounds.plouf);
        }
    }
}
