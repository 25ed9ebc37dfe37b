/*
 * Central audio hub for the player: one static instance holds the serialized clip sets, and each
 * frame it reads the player controller's state to pick footstep, death and jump sounds for
 * playerSoundSource. Awake claims the static slot, Start looks up the controller and audio sources
 * on playerObject, and Update relies on that lookup. The plus and minus keys also change the
 * global listener volume.
 */
using UnityEngine;
using UnityEngine.Audio;
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Points to the first AudioManager that ran Awake; later copies destroy themselves.
    /// </summary>
    public static AudioManager instance;

    private Controller2 player;

    private AudioSource[] ambianceSource;

    [SerializeField]
    private GameObject playerObject;


    [SerializeField]
    public AudioClip dungeonTheme;
    #region structures
    [System.Serializable]
    public struct FXSounds
    {
        [SerializeField]
        public AudioClip beltOpenSound;
        [SerializeField]
        public AudioClip beltCloseSound;
        [SerializeField]
        public AudioClip beltRotatingSound;
        [SerializeField]
        public AudioClip pickUpSpearSound;
        [SerializeField]
        public AudioClip pickUpPotionSound;
        [SerializeField]
        public AudioClip pickUpHerbSound;
        [SerializeField]
        public AudioClip[] interractRockButton;
        [SerializeField]
        public AudioClip pressurePlateSound;
        [SerializeField]
        public AudioClip[] interractPaperSound;
        [SerializeField]
        public AudioClip pauseMenuOpenSound;
        [SerializeField]
        public AudioClip pauseMenuCloseSound;
    }
    public FXSounds fXSounds;    


    public AudioSource playerSoundSource;

    [System.Serializable]
    public struct PlayerSounds
    {
        [SerializeField]
        public AudioClip plouf;
        [SerializeField]
        public AudioClip[] attackSounds;
        [SerializeField]
        public AudioClip[] deathSounds;
        [SerializeField]
        public AudioClip[] jumpSounds;
        [SerializeField]
        public AudioClip[] footSteps;
        [SerializeField]
        public AudioClip[] hitSounds;
    }

    [SerializeField]
    public PlayerSounds playerSounds;

    [System.Serializable]
    public struct Sounds
    {
        public AudioClip[] walkSounds;
        public AudioClip[] attackSounds;
        public AudioClip[] gruntSounds;
        public AudioClip[] deathSounds;
    }
    [SerializeField]
    public Sounds[] enemySounds;
    
    [SerializeField]
    public AudioClip tornado;
    [SerializeField]
    public AudioClip[] windBall = new AudioClip[2];
    [SerializeField]
    public AudioClip fireBall;
    [SerializeField]
    public AudioClip pillarSound;
    [SerializeField]
    public AudioClip turbine;
    [SerializeField]
    public AudioClip[] creaks;
    [SerializeField]
    public AudioClip[] fireSounds;
    [SerializeField]
    public AudioClip rollingBall;
    [SerializeField]
    public AudioClip pressureTileSound;
    [SerializeField]
    public AudioClip slidingDoorSound;
    #endregion

    /// <summary>
    /// Latches after the first death sound so it plays only once; nothing here clears it.
    /// </summary>
    private bool dead;
    [SerializeField]
    public AudioClip OpenChest;
    [SerializeField]
    public AudioClip TakePotion;


    /// <summary>
    /// Seconds since the last footstep, shared by walking and sprinting, so the count carries over
    /// when switching between them.
    /// </summary>
    private float timer;
    private bool playedAttackSound;

    private void Awake()
    {
       


        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }


    }

    void Start()
    {

        ambianceSource = playerObject.GetComponents<AudioSource>();
        // playerObject must carry a Controller2, since Update reads its state every frame.
        player = playerObject.GetComponent<Controller2>();

    }

    private void Update()
    {
        switch (player.state)
        {
            case Controller2.PlayerState.IDLE:
                timer = 0;
                playedAttackSound = false;
                break;
            case Controller2.PlayerState.WALK:
                // Steps come every half second while walking: at 60 fps deltaTime is about 0.0167,
                // so the timer passes 0.5 after roughly 30 frames. Coming from IDLE the timer
                // starts at 0, so the first step waits that long.
                if (timer >= .5f)
                {
                    // The integer Random.Range excludes its upper bound, giving an index from 0 to
                    // Length - 1, so the array must hold at least one clip.
                    int soundNumber = UnityEngine.Random.Range(0, playerSounds.footSteps.Length);
                    playerSoundSource.clip = playerSounds.footSteps[soundNumber];
                    // Assigning the clip and calling Play restarts the source, cutting off a step
                    // that is still sounding.
                    playerSoundSource.Play();
                    timer = 0f;
                }
                timer += Time.deltaTime;
                playedAttackSound = false;
                break;
            case Controller2.PlayerState.SPRINT:
                // Sprinting shortens the gap to 0.3 s, about three steps per second.
                if (timer >= .3f)
                {
                    int soundNumber = UnityEngine.Random.Range(0, playerSounds.footSteps.Length);
                    playerSoundSource.clip = playerSounds.footSteps[soundNumber];
                    playerSoundSource.Play();
                    timer = 0f;
                }
                timer += Time.deltaTime;
                playedAttackSound = false;
                break;
            case Controller2.PlayerState.DEATH:
                if (dead==false)
                {
                    dead = true;
                    // PlayOneShot leaves the source's clip property alone, so the death sound
                    // layers over a footstep instead of replacing it.
                    playerSoundSource.PlayOneShot(playerSounds.deathSounds[UnityEngine.Random.Range(0,playerSounds.deathSounds.Length)]);
                }
                break;
            case Controller2.PlayerState.JUMP:
                playerSoundSource.PlayOneShot(playerSounds.jumpSounds[UnityEngine.Random.Range(0, playerSounds.jumpSounds.Length)]);
                break;
        }
        if (!playerSoundSource.isPlaying)
        {
            playerSoundSource.clip = null;
        }


       

        if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Plus))
        {
            // GetKeyDown fires once per press, so each press moves the master volume of every
            // sound by 0.1.
            AudioListener.volume += .1f;
        }
        if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus))
        {
            AudioListener.volume -= .1f;

        }
    }
}
