/*
 * Drives the player through a state machine held in state. Update reads input and a ground sphere
 * check each frame to pick the PlayerState, and FixedUpdate runs the handler for that state, then
 * moves the CharacterController by targetDirection. The handlers share targetDirection,
 * V3velocity, running and several timers, so values from one step carry into the next. Attack and
 * Aiming drive the held and thrown Spear, Idle and Walk poll the spell key, and the static
 * cooldown fields are readable from other classes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerComportement3 : MonoBehaviour
{
    public float turnSpeed = 10f;
    public KeyCode sprintJoystick = KeyCode.JoystickButton2, sprintKeyboard = KeyCode.LeftShift;
    public KeyCode jumpKeyboard = KeyCode.Space;
    /// <summary>
    /// True once an attack has begun, so Attack runs its start-up (animation, facing a target) only
    /// on its first step; the end of the attack and Dash clear it.
    /// </summary>
    private bool oneAttack;
    public float jumpPower = 10f;
    /// <summary>
    /// Added to V3velocity.y per second while jumping or falling; it is negative, so upward speed
    /// shrinks.
    /// </summary>
    public float gravity = -98.1f;
    public float speedMultiplier = 5f;
    public float groundDist = 0.5f;

    public PlayerState state;
    public bool lockToCameraForward;
    /// <summary>
    /// Seconds since the attack began: damage turns on at 0.6 and the attack ends at 2.
    /// </summary>
    private float timerAttack;
    /// <summary>
    /// Seconds spent in the current dash; the dash ends at 1.
    /// </summary>
    private float timerDash;
    /// <summary>
    /// Seconds since the first tap of Q, S or D; a second tap of the same key under 0.3 starts a
    /// dash.
    /// </summary>
    private float timerDoubleTap;
    private float turnSpeedMultiplier;
    private float speed;
    private bool isSprinting;
    private Vector3 targetDirection;
    private Vector2 input;
    private Quaternion freeRotation;
    [SerializeField] public Camera mainCamera;
    public Transform groundCheck;
    public LayerMask groundMask;
    public bool isGrounded;
    public PlayerAnim playerAnim;
    float velocity;
    private CharacterController characterController;
    public Vector3 V3velocity;
    public List<GameObject> enemiesClose;
    private float jumpHeight = 1f;
    /// <summary>
    /// Scale on move speed set by the state: 0.6 walking, 1.2 sprinting, 0.5 in some airborne
    /// cases; UpdateTargetDirection multiplies the camera axes by it.
    /// </summary>
    public float running;
    /// <summary>
    /// Copy of running taken when a jump starts; Jump and Fall compare it to decide whether to slow
    /// air steering.
    /// </summary>
    public float inertie;
    public GameObject spawnPointShot;
    public GameObject selectedSpear;
    public ActivateOnKeypress activateOnKeypress;
    public bool canThrow = true;
    /// <summary>
    /// One pending-tap flag per dash key: index 0 for Q, 1 for S, 2 for D.
    /// </summary>
    private bool[] triggerTimer = new bool[3];
    float throwSpeed = 28f;
    private float focusPower = 1f;
    /// <summary>
    /// Cleared when a spear is thrown; a melee attack can start only while it is true.
    /// </summary>
    public bool isLanceRegenerated = true;


    private bool isAiming;
    /// <summary>
    /// Limits the 0.6 s damage and trail start to once per attack; Update resets it when a new
    /// attack begins.
    /// </summary>
    private bool procOnce;
    public Camera myCam;

    public Spell[] spells;
    public ActiveSpell activeSpell;
    float spellTime;
    /// <summary>
    /// Carries the frame-based release of E into FixedUpdate, which clears it after the handler
    /// runs, so each release reaches Spell on one physics step only.
    /// </summary>
    private bool spellKeyUp;
    private DashDirection dashDirection = DashDirection.NONE;

    /// <summary>
    /// Static and so shared by every instance; while above zero, Spell only counts it down and no
    /// spell can be cast.
    /// </summary>
    public static float spellCooldown;
    /// <summary>
    /// Refreshed from the active spell's maxCooldown on each step that the cooldown is running.
    /// </summary>
    public static float activeSpellMaxCooldown;

    void Start()
    {
        // UseInteraction sets timeScale to 0 when pausing, so the scene starts by restoring normal
        // time.
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked; //Le curseur ne sort plus de l'écran
        Cursor.visible = false;
        characterController = GetComponent<CharacterController>();
        state = PlayerState.IDLE;
        running = 1;
        // A non-zero start lets Gravity act at once, since it runs only while V3velocity.y is
        // non-zero or the player is off the ground.
        V3velocity.y = .3f;
    }

    private void FixedUpdate()
    {
        // SPRINT shares Walk, which picks the sprint speed itself; DEATH has no case, so only the
        // final Move runs for it.
        switch (state)
        {
            case PlayerState.IDLE:
                Idle();
                break;
            case PlayerState.WALK:
                Walk();
                break;
            case PlayerState.SPRINT:
                Walk();
                break;
            case PlayerState.JUMP:
                Jump();
                break;
            case PlayerState.FALL:
                Fall();
                break;
            case PlayerState.ATTACK:
                // Melee is gated by TutoScript.allowAttack; when that is false the attack is
                // dropped back to IDLE.
                if (TutoScript.allowAttack) Attack();
                else state = PlayerState.IDLE;
                break;
            case PlayerState.AIMING:
                Aiming();
                break;
            case PlayerState.DASH:
                Dash();
                break;
        }
        spellKeyUp = false;

        // Horizontal motion for every state is applied here, once per physics step; the standing
        // states zero targetDirection before this.
        characterController.Move(targetDirection * Time.deltaTime);
    }

    /// <summary>
    /// Builds the horizontal move from input and the camera axes, forward with its y removed and
    /// right left as it is, both scaled by speedMultiplier * running. Example: input (0, 1),
    /// speedMultiplier 5 and running 0.6 give a forward length of up to 3 per second, shorter when
    /// the camera pitches, because y is cut after scaling.
    /// </summary>
    public virtual void UpdateTargetDirection()
    {
        turnSpeedMultiplier = 1f;

        var forward = mainCamera.transform.TransformDirection(Vector3.forward);
        forward *= speedMultiplier * running;
        forward.y = 0;

        var right = mainCamera.transform.TransformDirection(Vector3.right);
        right *= speedMultiplier * running;
        targetDirection = input.x * right + input.y * forward;
    }

    void Update()
    {
        // No input, ground check or state change is processed once dead.
        if (state == PlayerState.DEATH) return;
        if (Input.GetKeyUp(KeyCode.E)) spellKeyUp = true;
        // Releasing Fire2 only clears the aiming flags here; the state itself is replaced further
        // down once grounded input is read.
        if(state == PlayerState.AIMING && !Input.GetButton("Fire2"))
        {
            focusPower = 1;
            isAiming = false;
        }

        // The held spear deals damage only during ATTACK, and Attack turns it on at 0.6 s.
        if (state != PlayerState.ATTACK) selectedSpear.GetComponent<Spear>().canDamage(false);

        if (state != PlayerState.IDLE && state != PlayerState.AIMING)
            playerAnim.setIdle(false);

        if (state != PlayerState.FALL)
            playerAnim.setFall(false);

        // Grounded means any collider on groundMask lies within groundDist of groundCheck.
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDist, groundMask);

        if (!isGrounded)
        {
            // Leaving the ground turns IDLE, WALK and SPRINT into FALL; JUMP, ATTACK, AIMING and
            // DASH keep their state in the air.
            if (state == PlayerState.IDLE || state == PlayerState.WALK || state == PlayerState.SPRINT)
            {
                state = PlayerState.FALL;
            }
        }

        // Every grounded state except JUMP, ATTACK and DASH is chosen again each frame from the
        // axes, so FALL and AIMING are overwritten here too. Sprinting here needs the keyboard
        // key, though Walk also accepts sprintJoystick.
        if (isGrounded && state != PlayerState.JUMP && state != PlayerState.ATTACK && state != PlayerState.DASH)
        {
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
            {
                state = PlayerState.WALK;
                if (Input.GetKey(sprintKeyboard))
                    state = PlayerState.SPRINT;
            }
            else if (isGrounded) state = PlayerState.IDLE;

            // Starting a jump zeroes V3velocity.y so that Jump applies jumpPower on its first
            // step, and stores running in inertie for air steering.
            if (Input.GetKeyDown(jumpKeyboard))
            {
                state = PlayerState.JUMP;
                playerAnim.setJump(true);
                V3velocity.y = 0;
                inertie = running;
            }
        }

        if (isGrounded)
        {
            //update les conditions de dash ici
            if (state == PlayerState.IDLE || state == PlayerState.SPRINT ||
                state == PlayerState.WALK || state == PlayerState.ATTACK)
            {
                // left dash
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    // Each dash first turns the body to the camera's yaw, so the sideways and back
                    // moves in Dash follow the view.
                    var forwardY = Quaternion.Euler(0, mainCamera.transform.eulerAngles.y, 0);
                    transform.rotation = forwardY;
                    state = PlayerState.DASH;
                    dashDirection = DashDirection.LEFT;
                    playerAnim.setDash(dashDirection);
                    
                }

                // back dash
                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    var forwardY = Quaternion.Euler(0, mainCamera.transform.eulerAngles.y, 0);
                    transform.rotation = forwardY;
                    state = PlayerState.DASH;
                    dashDirection = DashDirection.BACK;
                    playerAnim.setDash(dashDirection);
                    
                }

                // right dash
                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    var forwardY = Quaternion.Euler(0, mainCamera.transform.eulerAngles.y, 0);
                    transform.rotation = forwardY;
                    state = PlayerState.DASH;
                    dashDirection = DashDirection.RIGHT;
                    playerAnim.setDash(dashDirection);
                    
                }

                // left dash double Q
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    // A tap on one double-tap key clears the other two flags, so only two taps of
                    // the same key in a row count.
                    triggerTimer[1] = false;
                    triggerTimer[2] = false;
                    // Example: Q at 0.0 s sets flag 0 and resets the timer; Q again at 0.2 s finds
                    // the flag set with 0.2 < 0.3, so a left dash starts.
                    if (triggerTimer[0] && timerDoubleTap < 0.3f)
                    {
                        var forwardY = Quaternion.Euler(0, mainCamera.transform.eulerAngles.y, 0);
                        transform.rotation = forwardY;
                        state = PlayerState.DASH;
                        dashDirection = DashDirection.LEFT;
                        playerAnim.setDash(dashDirection);
                        
                    }
                    else
                    {
                        triggerTimer[0] = true;
                        timerDoubleTap = 0f;
                    }
                }

                // back dash double S
                if (Input.GetKeyDown(KeyCode.S))
                {
                    triggerTimer[2] = false;
                    triggerTimer[0] = false;
                    if (triggerTimer[1] && timerDoubleTap < 0.3f)
                    {
                        var forwardY = Quaternion.Euler(0, mainCamera.transform.eulerAngles.y, 0);
                        transform.rotation = forwardY;
                        state = PlayerState.DASH;
                        dashDirection = DashDirection.BACK;
                        playerAnim.setDash(dashDirection);
                        
                    }
                    else
                    {
                        triggerTimer[1] = true;
                        timerDoubleTap = 0f;
                    }
                }

                // right dash double D
                if (Input.GetKeyDown(KeyCode.D))
                {
                    triggerTimer[0] = false;
                    triggerTimer[1] = false;
                    if (triggerTimer[2] && timerDoubleTap < 0.3f)
                    {
                        var forwardY = Quaternion.Euler(0, mainCamera.transform.eulerAngles.y, 0);
                        transform.rotation = forwardY;
                        state = PlayerState.DASH;
                        dashDirection = DashDirection.RIGHT;
                        playerAnim.setDash(dashDirection);
                        
                    }
                    else
                    {
                        triggerTimer[2] = true;
                        timerDoubleTap = 0f;
                    }
                }

                // The timer advances only while a first tap is pending and the player is grounded
                // in a state that allows dashing.
                if (triggerTimer[0] || triggerTimer[1] || triggerTimer[2]) timerDoubleTap += Time.deltaTime;

                // After 0.3 s, or on a Z press, every pending tap is forgotten.
                if (timerDoubleTap > 0.3f || Input.GetKeyDown(KeyCode.Z))
                {
                    triggerTimer[0] = false;
                    triggerTimer[1] = false;
                    triggerTimer[2] = false;
                    timerDoubleTap = 0f;
                }
            }
        }

        // activateOnKeypress is enabled only while grounded in IDLE, WALK or SPRINT.
        if (isGrounded && (state == PlayerState.IDLE || state == PlayerState.SPRINT || state == PlayerState.WALK))
        {
            activateOnKeypress.enabled = true;

            // Fire1 starts a melee attack unless aiming or the spear has not come back; Fire2
            // alone enters aiming.
            if (Input.GetButton("Fire1") && !isAiming && isLanceRegenerated)
            {
                state = PlayerState.ATTACK;
                procOnce = false;
            }
            else if (Input.GetButton("Fire2"))
                state = PlayerState.AIMING;
        }
        else
            activateOnKeypress.enabled = false;
    }

    /// <summary>
    /// Called only from Fall: adds gravity to V3velocity.y and moves by it, leaving a grounded
    /// player with no vertical speed alone. Example: gravity -98.1 and a 0.02 s step take about
    /// 1.96 off the speed each step.
    /// </summary>
    void Gravity()
    {
        if (V3velocity.y != 0 || !isGrounded)
        {
            V3velocity.y += gravity * Time.deltaTime;
            characterController.Move(V3velocity * Time.deltaTime);
        }
    }

    /// <summary>
    /// Keeps air steering from input, cut to running 0.5 when the jump began at a low speed
    /// (inertie below 0.3), then applies gravity.
    /// </summary>
    void Fall()
    {
        input.x = Input.GetAxis("Horizontal");
        input.y = Input.GetAxis("Vertical");
        if (inertie < 0.3f) running = 0.5f;

        playerAnim.setFall(true);

        playerAnim.setSprint(false);
        playerAnim.setWalk(false);
        playerAnim.setIdle(false);
        UpdateTargetDirection();
        Gravity();
    }

    /// <summary>
    /// Stops all movement; while activateOnKeypress reports boosted, turns the body toward the
    /// camera and throws on Fire1.
    /// </summary>
    void Aiming()
    {
        V3velocity = Vector3.zero;
        characterController.Move(Vector3.zero);
        characterController.SimpleMove(Vector3.zero);
        targetDirection = Vector3.zero;


        playerAnim.setIdle(true);

        playerAnim.setFall(false);
        playerAnim.setSprint(false);
        playerAnim.setWalk(false);


        if (activateOnKeypress.returnBoosted())
        {
            isAiming = true;

            var maRotation = Quaternion.Lerp(transform.rotation, myCam.transform.rotation,
                turnSpeed * Time.deltaTime);
            // Zeroing the x and z of the blended rotation keeps its yaw part, so the body does not
            // tip with the camera's pitch.
            maRotation.x = 0;
            maRotation.z = 0;
            transform.rotation = maRotation;

            if (Input.GetButton("Fire1") && canThrow)
            {
                // Both flags are cleared, so no second throw and no melee attack can happen until
                // they are set true again.
                canThrow = false;
                isLanceRegenerated = false;
                // The thrown copy starts at spawnPointShot facing the camera, gets a new Rigidbody
                // and flies at throwSpeed (28) along spawnPointShot's forward; spearOriginal links
                // it back to the held spear.
                GameObject shootSpear = Instantiate(selectedSpear, spawnPointShot.transform.position,
                    myCam.transform.rotation);
                shootSpear.transform.localScale = new Vector3(4.83f, 3.8f, 6.8f);
                shootSpear.GetComponent<Spear>().spearOriginal = selectedSpear;
                shootSpear.GetComponent<Spear>().isThrown = true;
                shootSpear.GetComponent<Spear>().canDamage(true);
                shootSpear.GetComponent<Spear>().rb = shootSpear.AddComponent<Rigidbody>();
                shootSpear.GetComponent<Spear>().rb.velocity = spawnPointShot.transform.forward * throwSpeed;
                shootSpear.GetComponent<MeshRenderer>().material.SetFloat("_DissolvePosition", 5);
            }
        }
    }

    /// <summary>
    /// On the first step, freezes, starts the animation and faces the closest entry of
    /// enemiesClose. Later steps count timerAttack: at 0.6 s the held spear starts damaging and its
    /// trail plays, and at 2 s the attack ends in IDLE.
    /// </summary>
    void Attack()
    {
        V3velocity = Vector3.zero;
        characterController.Move(Vector3.zero);
        characterController.SimpleMove(Vector3.zero);
        targetDirection = Vector3.zero;
        if (!oneAttack)
        {
            oneAttack = true;
            playerAnim.setAttack(true);
            timerAttack = 0f;

            if (enemiesClose.Count > 0)
            {
                // 5000 is the starting bound, so when every enemy is farther than that, index 0 is
                // faced.
                float shortestDistance = 5000f;
                int enemyPlace = 0;
                Quaternion lookAtRot;
                for (int i = 0; i < enemiesClose.Count; i++)
                {
                    float dist = Vector3.Distance(enemiesClose[i].transform.position, transform.position);
                    if (dist < shortestDistance)
                    {
                        shortestDistance = dist;
                        enemyPlace = i;
                    }
                }

                lookAtRot = Quaternion.LookRotation((enemiesClose[enemyPlace].transform.position - transform.position)
                    .normalized);
                lookAtRot.x = 0;
                lookAtRot.z = 0;
                transform.rotation = lookAtRot.normalized;
            }
        }
        else timerAttack += Time.deltaTime;

        // The return ends this step here, so the 2 s check waits for a later step.
        if (timerAttack >= 0.6f && !procOnce)
        {
            procOnce = true;
            selectedSpear.GetComponent<Spear>().canDamage(true);
            selectedSpear.GetComponent<Spear>().TrailSpear.Play();
            return;
        }
        if (timerAttack >= 2f)
        {
            playerAnim.setAttack(false);
            selectedSpear.GetComponent<Spear>().TrailSpear.Stop();
            oneAttack = false;
            timerAttack = 0;
            state = PlayerState.IDLE;
        }
    }

    /// <summary>
    /// Works in three phases set by V3velocity.y. Zero means the jump has just begun and jumpPower
    /// is applied, a positive value means rising and gravity is subtracted, and a negative value
    /// hands over to FALL with a small downward speed. Example: jumpPower 10, gravity -98.1 and
    /// 0.02 s steps lose about 1.96 per step, so the rise lasts about six steps.
    /// </summary>
    void Jump()
    {
        input.x = Input.GetAxis("Horizontal");
        input.y = Input.GetAxis("Vertical");
        // Air steering is cut to running 0.5 when the jump began below 0.5, where Fall uses a 0.3
        // threshold.
        if (inertie < 0.5f) running = 0.5f;
        if (V3velocity.y == 0)
        {
            V3velocity.y = jumpPower;
        }
        else if (V3velocity.y > 0)
        {
            V3velocity.y += gravity * Time.deltaTime;
        }
        else if (V3velocity.y < 0.3f)
        {
            V3velocity.y = -.3f;
            playerAnim.setFall(true);
            playerAnim.setJump(false);
            state = PlayerState.FALL;
        }

        UpdateTargetDirection();
        characterController.Move(V3velocity * Time.deltaTime);
    }

    /// <summary>
    /// Sets running from the sprint keys (1.2 sprinting, 0.6 walking), recomputes targetDirection,
    /// turns the body toward it and polls the spell key; FixedUpdate then applies the move.
    /// </summary>
    void Walk()
    {
        input.x = Input.GetAxis("Horizontal");
        input.y = Input.GetAxis("Vertical");

        if (state != PlayerState.FALL && state != PlayerState.JUMP)
        {
            isSprinting = (Input.GetKey(sprintJoystick) || Input.GetKey(sprintKeyboard)) &&
                          input != Vector2.zero;
            if (isSprinting)
            {
                running = 1.2f;
                playerAnim.setSprint(true);
                playerAnim.setFall(false);
            }
            else
            {
                playerAnim.setFall(false);
                playerAnim.setSprint(false);
                playerAnim.setWalk(true);
                running = 0.6f;
            }
        }

        UpdateTargetDirection();
        if (input != Vector2.zero && targetDirection.magnitude > 0.1f)
        {
            Vector3 lookDirection = targetDirection.normalized;
            freeRotation = Quaternion.LookRotation(lookDirection, transform.up);
            // Any yaw difference at all makes the input direction's yaw the target, and the Slerp
            // covers turnSpeed times the step of the remaining angle. Example: turnSpeed 10 and a
            // 0.02 s step close a fifth of the gap each step.
            float diffRotation = freeRotation.eulerAngles.y - transform.eulerAngles.y;
            float eulerY = transform.eulerAngles.y;

            if (diffRotation < 0 || diffRotation > 0) eulerY = freeRotation.eulerAngles.y;
            Vector3 euler = new Vector3(0, eulerY, 0);

            characterController.transform.rotation = Quaternion.Slerp(transform.rotation,
                Quaternion.Euler(euler),
                turnSpeed * turnSpeedMultiplier * Time.deltaTime);
        }

        // Walking carries no vertical speed, so a later fall begins Gravity from zero.
        V3velocity.y = 0;

        Spell();
    }

    /// <summary>
    /// Zeroes all motion, sets the idle animation flags, clears any dash animation and polls the
    /// spell key.
    /// </summary>
    void Idle()
    {
        V3velocity = Vector3.zero;
        characterController.Move(Vector3.zero);
        characterController.SimpleMove(Vector3.zero);
        targetDirection = Vector3.zero;


        playerAnim.setIdle(true);

        playerAnim.setWalk(false);
        playerAnim.setSprint(false);
        playerAnim.setDash(DashDirection.NONE);

        Spell();
    }

    /// <summary>
    /// Cancels any attack and pending double taps, then moves 2 units per second along the body's
    /// left, right or back for one second before returning to IDLE. The end check runs before the
    /// move, so the direction is already NONE on the last step and nothing moves then.
    /// </summary>
    void Dash()
    {
        oneAttack = false;
        playerAnim.setAttack(false);
        selectedSpear.GetComponent<Spear>().TrailSpear.Stop();
        timerDoubleTap = 0f;
        triggerTimer[1] = false;
        triggerTimer[2] = false;
        triggerTimer[0] = false;
        if (timerDash >= 1f)
        {
            state = PlayerState.IDLE;
            dashDirection = DashDirection.NONE;
            timerDash = 0;
        }

        switch (dashDirection)
        {
            case DashDirection.LEFT:
                characterController.Move(-transform.right * 2 * Time.fixedDeltaTime);
                break;
            case DashDirection.RIGHT:
                characterController.Move(transform.right * 2 * Time.fixedDeltaTime);
                break;
            case DashDirection.BACK:
                characterController.Move(-transform.forward * 2 * Time.fixedDeltaTime);
                break;
        }

        timerDash += Time.fixedDeltaTime;
    }

    /// <summary>
    /// While spellCooldown is above zero, only counts it down. Otherwise, with a spell chosen,
    /// holding E for 0.2 s or more turns the player toward the camera's forward, and the release
    /// casts LongSpell after such a hold or ShortSpell after a shorter tap.
    /// </summary>
    void Spell()
    {
        if (spellCooldown > 0)
        {
            spellCooldown -= Time.deltaTime;
            // spells is indexed by the enum value: EARTH 0, WIND 1, FIRE 2.
            activeSpellMaxCooldown = spells[(int) activeSpell].maxCooldown;
            return;
        }

        if (activeSpell == ActiveSpell.NONE)
        {
            return;
        }

        if (Input.GetKey(KeyCode.E))
        {
            spellTime += Time.deltaTime;

            if (spellTime >= 0.2f)
            {
                // The target point is the camera's forward scaled by 50 around the player, at the
                // player's own height, so the player faces the camera's yaw without tilting.
                var lookDir = Camera.main.transform.forward;
                lookDir.y = transform.position.y;

                lookDir.x *= 50;
                lookDir.z *= 50;

                transform.LookAt(lookDir + new Vector3(transform.position.x, 0, transform.position.z));
            }
        }

        if (spellKeyUp)
        {
            if (spellTime < 0.2f)
            {
                spells[(int) activeSpell].ShortSpell();
            }
            else
            {
                spells[(int) activeSpell].LongSpell();
            }

            // The hold time resets only on release.
            spellTime = 0;
        }
    }


    public void MovePlayer(Transform _target)
    {
        // The offset goes through the controller, so collisions can stop the player short of the
        // target.
        characterController.Move(_target.position - transform.position);
    }

    public CharacterController GetController()
    {
        return characterController;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // The controller is disabled around the position change because an enabled
        // CharacterController can override a direct transform change.
        if (hit.transform.tag == "spawner")
        {
            characterController.enabled = false;
            transform.position = hit.transform.position;
            characterController.enabled = true;
        }
    }

    public enum PlayerState
    {
        IDLE,
        WALK,
        SPRINT,
        JUMP,
        FALL,
        ATTACK,
        AIMING,
        DEATH,
        DASH,
    }

    public enum ActiveSpell
    {
        EARTH,
        WIND,
        FIRE,
        NONE
    }

    public enum DashDirection
    {
        /// <summary>
        /// NONE is -1, which makes LEFT, BACK and RIGHT 0, 1 and 2.
        /// </summary>
        NONE = -1,
        LEFT,
        BACK,
        RIGHT,
        
    }
    
}
