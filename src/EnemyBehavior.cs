/*
 * Per-enemy component that holds an enemy's references and runtime stats and drives it each frame
 * through delegates supplied by EnemyManager. Awake fills in missing references, Start copies the
 * type's stats template from the manager and installs SetBehavior, and Update runs the generic
 * state handler, the type-specific handler and then the one-shot animator push, in that order.
 */
using UnityEngine;
using UnityEngine.AI;
public class EnemyBehavior : MonoBehaviour
{
    [SerializeField]
    public EnemyManager manager;

    public EnemyManager.Enemy_Behavior genericUpdate;
    public EnemyManager.Enemy_Behavior specificUpdate;
    public EnemyManager.Set_Animator SetAnimator;
    public EnemyManager.EnemyType type;
    public EnemyManager.EnemyData data;
    public NavMeshAgent agent;
    public Transform[] checkPoints;
    public Transform target;
    public Animator animator;
    public Collider zone;
    public AudioSource audioSource;

    private void Awake()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if(animator == null)
        {
            animator = GetComponent<Animator>();
        }
        if(zone == null)
        {
            // The enemy is expected to share a parent with a "Zone" object that has a
            // SphereCollider.
            zone = transform.parent.Find("Zone").GetComponent<SphereCollider>();
        }
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }
        agent.angularSpeed = 360;
        if(target == null)
        {
            // checkPoints must hold at least one entry, since the initial target is its first
            // element.
            target = checkPoints[0];
        }
    }
    private void Start()
    {
        // An EnemyManager must exist in the scene, or manager stays null and Start fails below.
        if (manager == null)
        {
            manager = FindObjectOfType<EnemyManager>();
        }
        // Inspector values are saved before the overwrite so a nonzero detectionDistance or hp
        // overrides the template: hp 50 set here beats a template hp of 30, while 0 keeps 30.
        float detectionDistance = data.detectionDistance;
        int HpInit = data.hp;
        data = manager.dataCollection[(int)type];
        if(detectionDistance != 0)
        {
            data.detectionDistance = detectionDistance;
        }
        if(HpInit != 0)
        {
            data.hp = HpInit;
        }
        
        agent.speed = data.movementSpeed;
        data.sounds = AudioManager.instance.enemySounds[(int)data.type];

        transform.Find("DetectionRange").GetComponent<SphereCollider>().radius = data.detectionDistance;
        transform.Find("AttackRange").GetComponent<SphereCollider>().radius = data.attackRange; 
        genericUpdate = manager.SetBehavior;
        SetAnimator = manager.SetAnimator;
    }

    private void Update()
    {
        
        if(genericUpdate != null)
        {
            genericUpdate(this);
        }

        if(specificUpdate != null)
        {
            specificUpdate(this);
        }
        if(SetAnimator != null)
        {
            SetAnimator(this, data.state);
        }
    }
   
}
