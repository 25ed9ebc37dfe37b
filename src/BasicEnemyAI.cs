/*
 * Drives a NavMesh enemy that loops through its checkpoints, pausing three seconds at each, and
 * switches to chasing and striking a target once Attack is called, which OnTriggerStay does when
 * it sees the player ahead. Update runs the whole state machine each frame from two flags, patrol
 * and seeking, and three timers: waitTime for pauses and give-up delays, attackspeed for the
 * two-second strike cooldown, and audioTimer for footsteps. When the target stays beyond 12 units
 * for over three seconds and a raycast no longer sees it within 30 degrees of facing, the chase
 * ends and patrol resumes from checkpoint 0.
 */
using UnityEngine;
using UnityEngine.AI;

public class BasicEnemyAI : MonoBehaviour
{
    NavMeshAgent agent;
    [SerializeField] int damage;
    [SerializeField] GameObject[] checkpoints;

    [SerializeField] Animator animator;
    [SerializeField] public AudioManager.Sounds sounds;
    public AudioSource audioSource;
    public GameObject target;

    /// <summary>
    /// patrol false means the enemy is chasing target; seeking is true while the chased target is
    /// beyond 12 units and the give-up delay is running.
    /// </summary>
    bool patrol = true, seeking = false;
    float attackspeed = 2f;

    int cp_index = 0;

    public float stunTime = 0f;
    float waitTime = 3f;
    float audioTimer = 0;

  public enum SoundType {
    WALK,
    ATTACK,
    GRUNT,
    DEATH
  }

  private void Start()
  {
    audioSource = GetComponent<AudioSource>();
    agent = GetComponent<NavMeshAgent>();
    if (checkpoints.Length != 0) {
      patrol = true;
      target = checkpoints[cp_index];
      agent.destination = target.transform.position;
    }
  }

  // Update is called once per frame
  void Update()
  {
    // While stunned, every timer and flag freezes, but the NavMeshAgent is not stopped here, so it
    // keeps following its current path.
    if (stunTime > 0f)
    {
      stunTime -= Time.deltaTime;
      return;
    }

    if (waitTime < 3f) {
      waitTime += Time.deltaTime;
    }
    if (agent.isStopped || !patrol)
    {
      attackspeed += Time.deltaTime;
    }
    if (!agent.isStopped) {
      audioTimer += Time.deltaTime;
      if (audioTimer > 0.5f) {
        audioSource.PlayOneShot(sounds.walkSounds[Random.Range(0, sounds.walkSounds.Length)]);
        audioTimer = 0f;
      }
      animator.SetBool("Move", true);
    } else if (agent.isStopped) {
      animator.SetBool("Move", false);
    }
    
    if (patrol) {
      if (checkpoints.Length == 0) {
        animator.SetBool("Move", false);
        return;
      }

      else if (agent.remainingDistance <= 0.1f && !agent.isStopped) {
        agent.isStopped = true;
        waitTime = 0f;
      }
      else if (waitTime > 3f && agent.isStopped) {
        agent.isStopped = false;
        // Wraps to the first checkpoint: with 3 checkpoints, index 2 goes to 0.
        cp_index = cp_index + 1 >= checkpoints.Length ? 0 : cp_index + 1;
        target = checkpoints[cp_index];
        agent.destination = target.transform.position;
      }
    }

    else {
      animator.SetBool("Hit", false);
      Vector3 flatTargetPos = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);

      // remainingDistance is measured along the path, while a strike also needs the straight-line
      // distance to be at most 2; with attackspeed required above 2, at most one hit lands every 2
      // seconds.
      if (agent.remainingDistance < 2f) {
        agent.isStopped = true;
        transform.LookAt(flatTargetPos);
        if (attackspeed > 2f && Vector3.Distance(transform.position, target.transform.position) <= 2f) {
          audioSource.PlayOneShot(sounds.attackSounds[Random.Range(0, sounds.attackSounds.Length)]);
          animator.SetBool("Hit", true);
          PlayerManager.instance.TakeDamage(damage);
          attackspeed = 0f;
        }
      }

      if (Vector3.Distance(transform.position, flatTargetPos) > 2f) {
        agent.isStopped = false;
        agent.destination = target.transform.position;
      }

      if (Vector3.Distance(transform.position, flatTargetPos) > 12f)
      {        
        if (!seeking) {
          seeking = true;
          waitTime = 0f;
        }
        
        else
        {
          // The ray aims 1 unit above the target's pivot; if it hits nothing at all, the enemy
          // keeps chasing.
          if (waitTime > 3f && Physics.Raycast(transform.position, target.transform.position + new Vector3(0, 1f, 0) - transform.position, out RaycastHit hit))
          {
            if (hit.transform != target.transform || Vector3.Angle(target.transform.position - transform.position, transform.forward) >= 30f) {
              waitTime = 0f;
              patrol = true;
              agent.stoppingDistance = 0f;
              if (checkpoints.Length != 0) {
                target = checkpoints[0];
                agent.destination = target.transform.position;
              }
              return;
            }
          }
        }
      } else {
        seeking = false;
      }
    }
  }

  private void OnTriggerStay(Collider other)
  {
    // Only a patrolling enemy reacts, and only to a player within 30 degrees of its forward whose
    // raised line of sight reaches the player's own transform first.
    if (other.CompareTag("Player") && Vector3.Angle(other.transform.position - transform.position, transform.forward) < 30f && 
          patrol && Physics.Raycast(transform.position, other.transform.position + new Vector3(0, 1f, 0) - transform.position, out RaycastHit hit))
    {
      if (hit.transform == other.transform) {
        Attack(other.gameObject);
      }
    }
  }

  /// <summary>
  /// Resetting attackspeed delays the first strike by 2 seconds, and stoppingDistance 2 makes the
  /// agent halt at strike range.
  /// </summary>
  public void Attack(GameObject _target) {
    target = _target;
    agent.destination = target.transform.position;
    agent.stoppingDistance = 2f;
    patrol = false;
    attackspeed = 0f;
    waitTime = 0f;
  }
}
