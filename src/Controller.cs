/*
 * Moves and animates the player from rebindable keys held in the nested static Controls class.
 * Update samples input and a ground raycast, sets the walking, running, jumping, attacking,
 * casting and aiming flags and from them picks state. FixedUpdate then applies physics for the
 * movement states, while Update itself runs the timed Attack, Aiming and Spell states. The attack
 * and spell states share one timer field and reset it when entered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
  private Rigidbody rb;
  private float timer = 0;
  private float timerDash;
  private float timerDoubleTap;
  private float timerBeforeFall;

  /// <summary>
  /// Static, so it toggles every Controller at once; the two cheat keys in Update still work while
  /// it is false.
  /// </summary>
  public static bool controllerEnabled = true;
  
  public PlayerState state;

  bool[] triggerTimer = new bool[3];

  public enum PlayerState{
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
  };

  [SerializeField] private LayerMask layerMask;

  [SerializeField] private float speed = 5.0f;
  [SerializeField] private float jumpForce = 5.0f;
  [SerializeField] public GameObject selectedSpear;
  [SerializeField] private GameObject spawnPointShot;
  /// <summary>
  /// This class only reads the list; Update turns the player toward the nearest entry when an
  /// attack starts.
  /// </summary>
  [System.NonSerialized] public List<GameObject> enemiesClose = new List<GameObject>();
  bool atkProcOnce;
  public bool spearReady = true;

  //Animator
  [Space(20)]
  [SerializeField] private Animator playerAnim;

  //Climb
  [Space(20)]
  [SerializeField] private GameObject stepRayUpper;
  [SerializeField] private GameObject stepRayLower;
  [SerializeField] private float stepHeight = 0.3f;
  [SerializeField] private float stepSmooth = 0.1f;

  //Spells
  [Space(20)]
  [SerializeField] Spell[] spells;
  [SerializeField] public ActiveSpell activeSpell;
  public float spellCooldown = 0;
  public float activeSpellMaxCooldown;

  [SerializeField] Image spellCooldownUI;
  /// <summary>
  /// The values double as indexes into spells, so the order of Spell components under this object
  /// must match EARTH, WIND, FIRE.
  /// </summary>
  public enum ActiveSpell { 
    NONE = -1,
    EARTH = 0, 
    WIND = 1, 
    FIRE = 2 
  }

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

    public static KeyCode flyCheat = KeyCode.F1;
    public static KeyCode healCheat = KeyCode.F2;

    /// <summary>
    /// Returns 1, -1 or 0, and holding up and down together cancels to 0; HoriAxis works the same
    /// with right and left.
    /// </summary>
    public static float VertAxis()
    {
      float f = 0;

      if (Input.GetKey(up))
      {
        f++;
      }
      if (Input.GetKey(down))
      {
        f--;
      }

      return f;
    }

    public static float HoriAxis()
    {
      float f = 0;

      if (Input.GetKey(right))
      {
        f++;
      }
      if (Input.GetKey(left))
      {
        f--;
      }
      
      return f;
    }
  }

  public enum DashDirection {
    NONE = -1,
    LEFT,
    BACK,
    RIGHT
  }

  [SerializeField] bool walking, running, grounded, jumping, attacking, casting, aiming;
  DashDirection dashDirection = DashDirection.NONE;

  // Start is called before the first frame update
  void Start()
  {
    Time.timeScale = 1;
    Cursor.lockState = CursorLockMode.Locked;
    Cursor.visible = false;
    rb = GetComponent<Rigidbody>();
    spells = GetComponentsInChildren<Spell>();
  }

  // Update is called once per frame
  void FixedUpdate()
  {
    // Only states that move the body are handled here; ATTACK, AIMING and SPELL run from Update,
    // and JUMP's handler is empty, so the velocity set at takeoff carries on.
    if (!controllerEnabled) {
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
      case PlayerState.DEATH:
        Death();
        break;
    }
  }

  void Update()
  {
    if (Input.GetKey(Controls.flyCheat)) {
      Vector3 vel = rb.velocity;
      vel.y = 0f;
      rb.velocity = vel;
      transform.Translate(transform.up * 0.25f);
    }

    if (Input.GetKey(Controls.healCheat)) {
      PlayerManager.instance.healthPoint = 20;
    }

    // Zeroed every frame so collisions cannot spin the body; facing is set only by the rotation
    // code in this class.
    rb.angularVelocity = Vector3.zero;

    if (!controllerEnabled) {
      walking = false; playerAnim.SetBool("Walk", false);
      running = false; playerAnim.SetBool("Run", false);
      grounded = true; playerAnim.SetBool("Grounded", true);
      jumping = false;
      attacking = false;
      playerAnim.SetBool("Attack", false);
      casting = false;
      aiming = false;
      return;
    }

    // The timed states run before this frame's input is read, so they act on the state chosen last
    // frame.
    switch (state) {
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

    if (PlayerManager.instance.dead) {
      return;
    }

    // The ray starts 0.2 up and 0.3 along world z from the pivot, reaches 0.2 below it and hits
    // only layerMask. The grounded flag drops at once, but the animator's Grounded waits until 0.1
    // s airborne, so short gaps do not start the fall animation.
    if (Physics.Raycast(transform.position + new Vector3(0, 0.2f, 0.3f), Vector3.down, 0.4f, layerMask))
    {
      timerBeforeFall = 0f;
      grounded = true; playerAnim.SetBool("Grounded", true);
    } else {
      grounded = false;
      timerBeforeFall += Time.deltaTime;
      if (timerBeforeFall > 0.1f) {
        playerAnim.SetBool("Grounded", false);
      }
    }

    if (spellCooldown > 0) {
      spellCooldown -= Time.deltaTime;

      // Example: with 1.5 s left of a maxCooldown of 3, the UI image is half filled.
      activeSpellMaxCooldown = spells[(int) activeSpell].maxCooldown;

      spellCooldownUI.fillAmount = spellCooldown / activeSpellMaxCooldown;
    }

    // While an attack, cast or aim is under way on the ground, input is ignored and state stays
    // put until Attack, Spell or Aiming clears its flag.
    if (attacking && grounded) {
      return;
    } else if (casting && grounded) {
      return;
    } else if (aiming && grounded) {
      return;
    }

    // The melee spear deals damage only during an attack; any frame that gets past the return
    // above switches it off.
    selectedSpear.GetComponent<Spear>().canDamage(false);

    if (Controls.VertAxis() != 0 || Controls.HoriAxis() != 0)
    {
      walking = true; playerAnim.SetBool("Walk", true);
    } else {
      walking = false; playerAnim.SetBool("Walk", false);
    }

    running = Input.GetKey(Controls.sprint);
    playerAnim.SetBool("Run", running);

    jumping = Input.GetKeyDown(Controls.jump);

    aiming = Input.GetKey(Controls.aiming); 

    if (!aiming) {
      if (TutoScript.allowAttack) {
        attacking = Input.GetKeyDown(Controls.attack);
        playerAnim.SetBool("Attack", attacking);
      }
    } else {
      attacking = false;
      playerAnim.SetBool("Attack", false);
    }

    casting = Input.GetKeyDown(Controls.spell);

    // The branches are ordered by priority: walking while pressing jump on the ground matches
    // neither WALK nor SPRINT and becomes JUMP, and leaving the ground without a jump press gives
    // FALL.
    if (walking && !running && !jumping && !attacking && !casting && !aiming && grounded) {
      state = PlayerState.WALK;
    }
    else if (walking && running && !jumping && !attacking && !casting && !aiming && grounded) {
      state = PlayerState.SPRINT;
    }
    else if (aiming && grounded) {
      state = PlayerState.AIMING;
    }
    else if (jumping && grounded) {
      state = PlayerState.JUMP;
      transform.position += new Vector3(0, 0.1f, 0);
      Vector3 vel = rb.velocity;
      vel.y += jumpForce;
      rb.velocity = vel;
    }
    else if (!jumping && !grounded) {
      state = PlayerState.FALL;
    }
    else if (casting && grounded) {
      state = PlayerState.SPELL;
      timer = 0;
    }
    else if (attacking && grounded) {
      state = PlayerState.ATTACK;
      timer = 0;
      //LOOK AT CLOSEST ENEMY
      if (enemiesClose.Count > 0) {
        // Linear search for the nearest enemy; one farther than 5000 is never chosen, and index 0
        // is the fallback.
        float shorterDistance = 5000f;
        int shorterDistanceID = 0;
        for (int i = 0; i < enemiesClose.Count; i++) {
          float distance = Vector3.Distance(enemiesClose[i].transform.position, transform.position);
          if (distance < shorterDistance) {
            shorterDistance = distance; shorterDistanceID = i;
          }
        }

        Quaternion newRot = Quaternion.LookRotation((enemiesClose[shorterDistanceID].transform.position - transform.position).normalized);
        // Zeroing the quaternion's x and z and renormalizing keeps only the turn about the
        // vertical axis, so an enemy above or below does not tilt the player.
        newRot.x = 0;
        newRot.z = 0;
        transform.rotation = newRot.normalized;
      }
    }
    else if (!walking && !running && grounded && !jumping && !attacking && !aiming) {
      state = PlayerState.IDLE;
    }

    jumping = false;
  }

  #region Movement
  void PositionUpdate(float _speed) {

    // The camera's forward is flattened and renormalized so pitch does not slow forward motion,
    // and vertical speed is kept below. The two axes are not normalized together: at speed 5 a
    // diagonal moves about 7.07 per second.
    Vector3 forwardDirection = Camera.main.transform.forward;
    forwardDirection.y = 0f;

    Vector3 Velocity = forwardDirection.normalized * Controls.VertAxis() * _speed
          + Camera.main.transform.TransformDirection(Vector3.right)* Controls.HoriAxis() * _speed;
    Velocity.y = rb.velocity.y;
    rb.velocity = Velocity;

    StepClimb();
  }

  void RotationUpdate() {

    Vector3 lookDirection = Camera.main.transform.forward * Controls.VertAxis() * 90
          + Camera.main.transform.right * Controls.HoriAxis() * 90;
    lookDirection.y = 0f;
    Quaternion targetRotation = Quaternion.LookRotation(lookDirection);
    // A Lerp factor of 0.5 turns the player halfway toward the input direction each physics step;
    // the factors of 90 scale length only and leave the direction unchanged.
    transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.5f);
  }

  /// <summary>
  /// Casts 0.01-long rays forward, forward-right and forward-left from the lower point; when a
  /// lower ray hits a surface that is not exactly vertical and the matching upper ray is clear, the
  /// body rises by stepSmooth. Each direction that passes adds its own rise, so up to three per
  /// step.
  /// </summary>
  void StepClimb() {
    if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(Vector3.forward), out RaycastHit hit, 0.01f)) { 
      if (!Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(Vector3.forward), 0.01f) && hit.normal.y != 0f) { 
        rb.position += new Vector3(0f, stepSmooth, 0f); 
      } 
    }

    if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(1.5f, 0f, 1f), out hit, 0.01f)) {
      if (!Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(1.5f, 0f, 1f), 0.01f) && hit.normal.y != 0f) {
        rb.position += new Vector3(0f, stepSmooth, 0f);
      }
    }

    if (Physics.Raycast(stepRayLower.transform.position, transform.TransformDirection(-1.5f, 0f, 1f), out hit, 0.01f)) {
      if (!Physics.Raycast(stepRayUpper.transform.position, transform.TransformDirection(-1.5f, 0f, 1f), 0.01f) && hit.normal.y != 0f) {
        rb.position += new Vector3(0f, stepSmooth, 0f);
      }
    }
  }

  void AirControl(float _speed) {
    Vector3 velocity = rb.velocity;
    // Added on top of the current velocity every physics step; Fall passes 0.2, so speed builds
    // gradually up to the ±5 clamp, for example 4.9 + 0.2 on x becomes 5.
    velocity += Camera.main.transform.TransformDirection(Vector3.forward) * Controls.VertAxis() * _speed
        + Camera.main.transform.TransformDirection(Vector3.right) * Controls.HoriAxis() * _speed;

    velocity.x = Mathf.Clamp(velocity.x, -5, 5);
    velocity.z = Mathf.Clamp(velocity.z, -5, 5);

    velocity.y = 0f;

    // With y zeroed first, this ray points along horizontal travel only; a surface within 0.2 of
    // the upper point cancels horizontal motion before y is restored.
    if (Physics.Raycast(stepRayUpper.transform.position, velocity, 0.2f)) {
      velocity.x = 0;
      velocity.z = 0;
    }

    velocity.y = rb.velocity.y;

    rb.velocity = velocity;
  }
  #endregion

  #region States functions
  void Idle()
  {    
    Vector3 Velocity = rb.velocity;
    Velocity.x = 0f;
    Velocity.z = 0f;
    rb.velocity = Velocity;
    rb.angularVelocity = Vector3.zero;
  }

  void Walk()
  {
    PositionUpdate(speed);
    RotationUpdate();
  }

  void Sprint() {
    
    PositionUpdate(speed * 2f);
    RotationUpdate();
  }

  void Jump() {
  }

  void Fall() {
    AirControl(0.2f);
  }

  /// <summary>
  /// Runs each frame from Update and holds the body still, vertically too. At 0.6 s the spear is
  /// armed and its trail starts, only once thanks to atkProcOnce; at 2.02 s attacking is cleared so
  /// the next Update can leave the state.
  /// </summary>
  void Attack() {
    rb.velocity = Vector3.zero;

    timer += Time.deltaTime;
    if (timer >= 0.6f && atkProcOnce == false)
    {
      playerAnim.SetBool("Attack", false);

      atkProcOnce = true;
      GetComponentInChildren<Spear>().canDamage(true);
      GetComponentInChildren<Spear>().TrailSpear.Play();
    }
    else if (timer >= 2.02f)
    {
      atkProcOnce = false;
      attacking = false;
      GetComponentInChildren<Spear>().TrailSpear.Stop();
      timer = 0;
    }
  }

  void Spell() {
    rb.velocity = Vector3.zero;

    if (activeSpell == ActiveSpell.NONE){
      casting = false;
      return;
    }

    // timer measures how long the spell key is held, and meanwhile the player turns toward the
    // camera's flat forward.
    if (Input.GetKey(Controls.spell)) {
      timer += Time.deltaTime;

      //TOURNER LE PERSONNAGE VERS LA CAMERA PENDANT QUE CAST
      Vector3 lookDirection = Camera.main.transform.forward * 50;
      lookDirection.y = 0f;
      Quaternion targetRotation = Quaternion.LookRotation(lookDirection);
      transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.5f);
    }

    if (Input.GetKeyUp(Controls.spell)) {
      // A release during cooldown casts nothing but still ends the cast. Example: a 0.15 s hold
      // gives ShortSpell, a 0.5 s hold gives LongSpell.
      if (!(spellCooldown > 0)) {
        if (timer < 0.2f) {
          spells[(int) activeSpell].ShortSpell();
        } else {
          spells[(int) activeSpell].LongSpell();
        }
      }

      timer = 0;
      casting = false;
    }
  }

  void Aiming()
  {
    rb.velocity = Vector3.zero;

    //TOURNER LE PERSONNAGE VERS LA CAMERA PENDANT QUE ATTEND
    Vector3 rotToCam = Camera.main.transform.forward * 50;
    rotToCam.y = 0f;
    Quaternion targetRotation = Quaternion.LookRotation(rotToCam);
    transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.5f);

    if (Input.GetKeyDown(Controls.attack) && spearReady) {
      // The thrown copy gets a new Rigidbody moving at 30 along the camera's forward; spearReady
      // stays false until other code sets it back, so no further throw happens until then.
      GameObject O_Spear1 = Instantiate(selectedSpear, spawnPointShot.transform.position, Camera.main.transform.rotation);
      O_Spear1.transform.localScale = new Vector3(4.83f, 3.8f, 6.8f);
      O_Spear1.GetComponent<Spear>().spearOriginal = selectedSpear;
      O_Spear1.GetComponent<Spear>().isThrown = true;
      O_Spear1.GetComponent<Spear>().canDamage(true);
      O_Spear1.GetComponent<Spear>().rb = O_Spear1.AddComponent<Rigidbody>();
      O_Spear1.GetComponent<Spear>().rb.velocity = Camera.main.transform.TransformDirection(Vector3.forward) * 30;
      O_Spear1.GetComponent<MeshRenderer>().material.SetFloat("_DissolvePosition", 5);
      spearReady = false;
    }

    if (Input.GetKeyUp(Controls.aiming))
    {
      aiming = false;
    }
  }

  void Death()
  {
    // Sets the Die trigger on every physics step while the state is DEATH.
    playerAnim.SetTrigger("Die");
  }
  #endregion

  void OnCollisionEnter(Collision collision)
  {
  }


  void OnTriggerEnter(Collider other)
  {
    if (other.transform.tag == "Checkpoint")
    {
      Respawn.SetCheckpoint(other.gameObject);
    }

    if (other.transform.tag == "spawner")
    {
      // Resetting first clears any earlier pending Plouf trigger before it is set again.
      GameObject.Find("TransitionCanvas").transform.GetChild(0).GetComponent<Animator>().ResetTrigger("Plouf");
      GameObject.Find("TransitionCanvas").transform.GetChild(0).GetComponent<Animator>().SetTrigger("Plouf"); 
      Respawn.PlayerRespawn(gameObject, other.gameObject, true);
      Camera.main.transform.Find("PlayerSoundSource").GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.playerSounds.plouf);
    }
  }
}
