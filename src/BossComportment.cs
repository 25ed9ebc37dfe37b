/*
 * Drives the boss fight from Update as a small state machine that BarreauxBoss starts by setting
 * isAlive. While fightStart is false, the boss holds its place and faces the player until 3
 * seconds pass or it takes 3 hits. Phase 0 then walks toward the player and picks one of three
 * attacks, and each attack returns to the idle wait when it ends. Once hp drops to 0, the death
 * sequence runs a single time, after which the music fades out and a screen fade starts. Setup in
 * every phase depends on the shared procOnce guard.
 */
using UnityEngine;
using UnityEngine.AI;

public class BossComportment : MonoBehaviour
{
    [SerializeField]public AudioClip[] bossSounds;
    public ParticleSystem seismeFX;
    private bool firstAttack = true;
    [SerializeField]private Animator bossAnim;
    public NavMeshAgent agent;
    public bool fightStart;
    private Controller2 player;
    private float cooldownFight;
    /// <summary>
    /// Current phase: 0 approaches the player, and 1 to 3 are the attacks chosen in phase 0.
    /// </summary>
    private int paternCount;
    /// <summary>
    /// One-shot guard shared by every phase and by the idle wait; each transition clears it so the
    /// next phase's setup runs on its first frame.
    /// </summary>
    private bool procOnce;
    private bool procEnd;
    [SerializeField]private GameObject weapon;
    private float timerAttack;
    private float timerAttack2;
    private float timerAttack3;
    private float timerIdle;
    private float baseSpeed;
    [SerializeField]public GameObject bodySlam;
    private float distanceAttack;
    private int nextPatern;
    private Vector3 tempPosition;
    private float countHit;
    public bool gotHit;
    public bool isAlive;
    public float hp = 100;
    public bool canBeHit = true;
    private float timerFade;
    [SerializeField]private Animator fade;
    AudioSource music;

    private void Start() {
        player = FindObjectOfType<Controller2>();
        agent = GetComponent<NavMeshAgent>();
        // Stored so the ×6 and ×5 charge speeds can be undone when attacks two and three end.
        baseSpeed = agent.speed;
        music = GameObject.Find("Music").GetComponent<AudioSource>();
    }

    private void Update() 
    {
        if(hp <= 0) {
            if(!procEnd) {
                // bossSounds must hold at least seven clips, because index 6 is the death sound.
                gameObject.GetComponent<AudioSource>().clip = bossSounds[6];
                gameObject.GetComponent<AudioSource>().Play();
                bossAnim.Play("Death");
                isAlive = false;
                agent.isStopped = true;
                PlayerManager.instance.win = true;
                procEnd = true;
            }

            if(procEnd) {
                // At 0.005 per frame, a volume of 1 reaches 0 after 200 frames, so the fade speed
                // depends on the frame rate.
                music.volume -= .005f;

                timerFade += Time.deltaTime;
                // The fade bool is set in every frame once the timer passes 4 s.
                if(timerFade > 4) {
                    fade.SetBool("isFading",true);
                }
            }
        }
        if(isAlive) {
            if(fightStart) {
                switch(paternCount) {
                    case 0:
                        agent.isStopped = false;
                        agent.SetDestination(player.transform.position);
                        if(!procOnce) {
                            procOnce = true;
                            bossAnim.SetBool("isWalking",true);
                            // The integer Random.Range excludes its upper bound, giving 1 to 5: 5
                            // (20%) charges forward, 4 (20%) rushes the player, and 1 to 3 (60%)
                            // strikes in melee from 2.5 units.
                            int rand = Random.Range(1,6);
                            if(rand == 5) {
                                distanceAttack = 7f;
                                nextPatern = 2;
                            }
                            else if(rand == 4) {
                                distanceAttack = 10f;
                                nextPatern = 3;
                            }
                            else if(rand < 4) {
                                distanceAttack = 2.5f;
                                nextPatern = 1;
                            }
                        }
                        // The approach ends once the path has at most distanceAttack left, for
                        // example 10 units before attack three.
                        if(agent.remainingDistance <= distanceAttack) {
                            paternCount = nextPatern;
                            procOnce = false;
                            bossAnim.SetBool("isWalking",false);
                        }
                    break;

                    case 1:
                        timerAttack += Time.deltaTime;
                        if(!procOnce) {
                            agent.isStopped = true;
                            procOnce = true;
                            bossAnim.SetBool("AttackOne",true);
                            // BossWeapon deals damage only while this collider is enabled, which
                            // here lasts 0.4 s.
                            weapon.GetComponent<BoxCollider>().enabled = true;
                        }
                        if(timerAttack >= .4f) {
                            agent.isStopped = false;
                            timerAttack = 0;
                            bossAnim.SetBool("AttackOne",false);
                            procOnce = false;
                            weapon.GetComponent<BoxCollider>().enabled = false;
                            paternCount = 0;
                            fightStart = false;
                        }
                    break;

                    case 2:
                        timerAttack2 += Time.deltaTime;
                        if(!procOnce) {
                            procOnce = true;
                            bossAnim.SetBool("AttackTwo",true);
                            // The speed is scaled inside the one-shot block so it is applied only
                            // once; scaling it every frame would compound the multiplier.
                            agent.SetDestination(transform.position + transform.forward * 7);
                            agent.speed *= 6f;
                        }
                        if(timerAttack2 >= 1.7f) {
                            agent.speed = baseSpeed;
                            agent.isStopped = true;
                            bossAnim.SetBool("AttackTwo",false);
                            timerAttack2 = 0;
                            procOnce = false;
                            paternCount = 0;
                            fightStart = false;
                        }
                    break;

                    case 3:
                        timerAttack3 += Time.deltaTime;
                        if(!procOnce) {
                            procOnce = true;
                            bossAnim.SetBool("AttackThree",true);
                            // The target is the player's position when the attack starts, and it
                            // is not updated during the 1.7 s rush.
                            agent.SetDestination(player.transform.position);
                            agent.speed *= 5f;
                        }
                        if(timerAttack3 >= 1.7f) {
                            agent.speed = baseSpeed;
                            agent.isStopped = true;
                            bossAnim.SetBool("AttackThree",false);
                            timerAttack3 = 0;
                            procOnce = false;
                            paternCount = 0;
                            fightStart = false;
                        }
                    break;
                    
                }
            }
            else {
                if(gotHit) {
                    // Each hit restarts the 3 s wait and replays Got_Hit from its first frame.
                    cooldownFight = 0;
                    countHit++;
                    bossAnim.Play("Got_Hit",0,0);
                    gotHit = false;
                }
                cooldownFight += Time.deltaTime;
                agent.SetDestination(player.transform.position);
                if(!procOnce) {
                    agent.isStopped = false;
                    procOnce = true;
                    tempPosition = agent.transform.position;
                    // With updatePosition off and nextPosition pinned to the stored spot every
                    // frame, the transform stays in place while the agent keeps a path to the
                    // player.
                    agent.updatePosition = false;
                }
                agent.nextPosition = tempPosition;
                if(cooldownFight >= 3) {
                    agent.updatePosition = true;
                    agent.isStopped = true;
                    cooldownFight = 0;
                    procOnce = false;
                    // When the wait ends, control passes to phase 0, which picks the next attack.
                    fightStart = true;
                    paternCount = 0;
                }
                // A third hit ends the wait at once; countHit is cleared only here, so hits taken
                // in earlier waits still count.
                if(countHit >= 3) {
                    countHit = 0;
                    agent.updatePosition = true;
                    agent.isStopped = true;
                    cooldownFight = 0;
                    procOnce = false;
                    fightStart = true;
                    paternCount = 0;
                }
            }
        }
    }

    public void InstantiateWaveFX() {
        Quaternion myRotation = new Quaternion();
        myRotation.eulerAngles = new Vector3(-90,0,90);
        // The spawned effect uses a fixed rotation of (-90, 0, 90) that ignores the boss's facing,
        // and its object is destroyed after 3 seconds.
        Destroy(Instantiate(seismeFX,transform.position,myRotation).gameObject,3);
    }
}
