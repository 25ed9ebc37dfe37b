/*
 * Runs every enemy as a state machine by swapping delegates on its EnemyBehavior. BehaviorManager
 * reads data.state, installs the matching handler as genericUpdate and re-arms SetAnimator, which
 * pushes the state to the Animator once and then unsubscribes itself. A handler that changes state
 * resets the shared data.timer and hands control back to BehaviorManager, so each transition
 * passes through one BehaviorManager frame. Per-type handlers run alongside as specificUpdate and
 * mostly adjust Animator parameters.
 */
using UnityEngine;
using UnityEngine.AI;
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;
    public delegate void Enemy_Behavior(EnemyBehavior _enemy);
    public delegate void Set_Animator(EnemyBehavior _enemy, EnemyState _state);

    /// <summary>
    /// dataCollection and the enemy sound table are indexed by these values, so their element order
    /// must follow this one, SLIME at 0 to BOSS at 4.
    /// </summary>
    public enum EnemyType { SLIME, BASIC, STRONG, ASSASSIN, BOSS }
    public enum EnemyState { IDLE, WALK, ATTACK, HIT, DEAD}
    /// <summary>
    /// Per-type stats template; EnemyBehavior.Start copies one element, and as a struct each enemy
    /// edits its own copy. The hidden fields are runtime state: timer is shared by all state
    /// handlers, stunTimer is used by GotHit, and cpIndex is the current patrol checkpoint.
    /// </summary>
    [System.Serializable]
    public struct EnemyData
    {
        public EnemyType type;
        public EnemyState state;
        public float movementSpeed;
        public float detectionDistance;
        public float attackTime;
        public float timeBetweenAttack;
        public float stunTime;
        public float waitingTime;
        [HideInInspector]public float timer;
        [HideInInspector] public float stunTimer;
        [HideInInspector] public Vector3 knockBackDirection;
        public int hp;
        public int damage;
        public float attackRange;
        [HideInInspector] public int cpIndex;
        [HideInInspector] public AudioManager.Sounds sounds;
    }
    [SerializeField]
    public EnemyData[] dataCollection;
    /// <summary>
    /// Handles IDLE: while patrolling it waits waitingTime and then walks to the next checkpoint;
    /// while targeting the player it turns toward them and, after timeBetweenAttack with a complete
    /// NavMesh path, walks to them.
    /// </summary>
    public void Wait(EnemyBehavior _enemy)
    {
        if (_enemy.target == null)
        {
            _enemy.target = _enemy.checkPoints[_enemy.data.cpIndex];
        }
        if (!_enemy.target.CompareTag("Player"))
        {
            if (_enemy.data.timer > _enemy.data.waitingTime)
            {
                // Wraps around: with 3 checkpoints, index 2 becomes 3 and is reset to 0.
                _enemy.data.cpIndex++;
                if (_enemy.data.cpIndex == _enemy.checkPoints.Length)
                {
                    _enemy.data.cpIndex = 0;
                }
                _enemy.target = _enemy.checkPoints[_enemy.data.cpIndex].transform;
                _enemy.agent.SetDestination(_enemy.target.position);
                _enemy.data.state = EnemyState.WALK;
                _enemy.genericUpdate = BehaviorManager;
                _enemy.data.timer = 0;
                return;
            }
            else
            {
                // IdleTime counts up toward zero, e.g. waitingTime 2 and timer 0.5 gives -1.5.
                _enemy.animator.SetFloat("IdleTime", _enemy.data.timer - _enemy.data.waitingTime); 
            }
        }
        else
        {
            // Turns at most 1 radian per second; zeroing y keeps the enemy upright.
            Vector3 newDirection = Vector3.RotateTowards(_enemy.transform.forward, _enemy.target.position - _enemy.transform.position, Time.deltaTime * 1, 0.0f);
            newDirection.y = 0;
            _enemy.transform.rotation = Quaternion.LookRotation(newDirection);
            // The player target's parent must carry a PlayerManager; at 0 hp the enemy only keeps
            // facing the player.
            if (_enemy.target.parent.GetComponent<PlayerManager>().healthPoint > 0)
            {
                if (_enemy.data.timer > _enemy.data.timeBetweenAttack)
                {
                    NavMeshPath path = new NavMeshPath();
                    _enemy.agent.CalculatePath(_enemy.target.position, path);
                    if(path.status == NavMeshPathStatus.PathComplete)
                    {
                        _enemy.agent.SetDestination(_enemy.target.position);
                        _enemy.data.state = EnemyState.WALK;
                        _enemy.data.timer = 0;
                        _enemy.genericUpdate = BehaviorManager;
                        return;
                    }
                    
                }
                _enemy.animator.SetFloat("IdleTime", _enemy.data.timer - _enemy.data.timeBetweenAttack);
            }
        }
        _enemy.data.timer += Time.deltaTime;
    }

    /// <summary>
    /// Handles WALK: chasing the player, it stops and switches to ATTACK once close enough,
    /// otherwise re-aims at the player's current position; patrolling, it switches to IDLE on
    /// arrival. Reaching the end hands control to BehaviorManager, which reinstalls Move while the
    /// state is still WALK.
    /// </summary>
    public void Move(EnemyBehavior _enemy)
    {
        // The footstep interval is the inverse of movementSpeed: speed 2 plays a step every 0.5 s.
        if (_enemy.data.timer >= (1 / _enemy.data.movementSpeed))
        {
            _enemy.audioSource.PlayOneShot(_enemy.data.sounds.walkSounds[Random.Range(0, _enemy.data.sounds.walkSounds.Length)]);
            _enemy.data.timer = 0;
        }
        _enemy.data.timer += Time.deltaTime;
        //if can see player, get closer to him
        if (_enemy.target.CompareTag("Player"))
        {
            // E.g. attackRange 2 halts the agent once 1.5 or less remains.
            if (_enemy.agent.remainingDistance <= _enemy.data.attackRange - 0.5f)
            {
                _enemy.agent.SetDestination(_enemy.transform.position);
                _enemy.data.state = EnemyState.ATTACK;
                _enemy.animator.SetBool("Move", false);
            }
            else
            {
                
                NavMeshPath path = new NavMeshPath();
                _enemy.agent.CalculatePath(_enemy.target.position, path);
                // Without a complete path it returns early, keeping the old destination and
                // staying in Move.
                if (path.status == NavMeshPathStatus.PathComplete) _enemy.agent.SetDestination(_enemy.target.position);
                else return;
                
            }
        }
        //if player is hidden, go to last know position
        else 
        {
            if (_enemy.agent.remainingDistance < 0.2f)
            {
                // Re-arms the detection trigger switched off by the Zone exit in CheckingCollider.
                _enemy.transform.Find("DetectionRange").gameObject.SetActive(true);
                _enemy.data.state = EnemyState.IDLE;
                _enemy.animator.SetBool("Move", false);
            }
            else return;
        }
        _enemy.data.timer = 0;
        _enemy.genericUpdate = BehaviorManager;
    }

    /// <summary>
    /// Handles ATTACK: keeps turning toward the target and, after attackTime, deals damage only if
    /// the target is still within attackRange, then plays a sound and returns to IDLE. AttackTime
    /// counts down, e.g. attackTime 1 and timer 0.25 gives 0.75.
    /// </summary>
    public void Attack(EnemyBehavior _enemy)
    {
        Vector3 newDirection = Vector3.RotateTowards(_enemy.transform.forward, _enemy.target.position - _enemy.transform.position, Time.deltaTime * 1, 0.0f);
        newDirection.y = 0;
        _enemy.transform.rotation = Quaternion.LookRotation(newDirection);
        if (_enemy.data.timer >= _enemy.data.attackTime)
        {
            if (Vector3.Distance(_enemy.transform.position, _enemy.target.position) <= _enemy.data.attackRange)
            {
                _enemy.target.parent.GetComponent<PlayerManager>().TakeDamage(_enemy.data.damage);
            }
            _enemy.audioSource.PlayOneShot(_enemy.data.sounds.attackSounds[Random.Range(0, _enemy.data.sounds.attackSounds.Length)]);
            _enemy.data.state = EnemyState.IDLE;
            _enemy.data.timer = 0;
            _enemy.genericUpdate = BehaviorManager;
        }
        else
        {
            _enemy.animator.SetFloat("AttackTime", _enemy.data.attackTime - _enemy.data.timer);
            _enemy.data.timer += Time.deltaTime;
        }
    }
    /// <summary>
    /// Handles HIT: at 0 hp or less it removes the HitBox child and switches to DEAD; otherwise it
    /// slides the agent along knockBackDirection, scaled by 5 per second, until stunTime passes,
    /// then clears the knockback and returns to IDLE. SetAnimator zeroes stunTimer when HIT is
    /// pushed.
    /// </summary>
    public void GotHit(EnemyBehavior _enemy)
    {
        if(_enemy.data.hp <= 0)
        {
            Destroy(_enemy.transform.Find("HitBox").gameObject);
            _enemy.data.state = EnemyState.DEAD;
            _enemy.genericUpdate = BehaviorManager;
        }
        else
        {
            _enemy.agent.Move(_enemy.data.knockBackDirection * Time.deltaTime * 5);
            if (_enemy.data.stunTimer >= _enemy.data.stunTime)
            {
                _enemy.data.stunTimer = 0;
                _enemy.data.knockBackDirection = Vector3.zero;
                _enemy.data.state = EnemyState.IDLE;
                _enemy.genericUpdate = BehaviorManager;
            }
            else _enemy.data.stunTimer += Time.deltaTime;
        }
        
    }

    /// <summary>
    /// Plays a death sound and schedules the enemy's parent object, Zone included, for destruction
    /// after 10 seconds; nulling genericUpdate stops further state handling.
    /// </summary>
    public void Die (EnemyBehavior _enemy)
    {
        _enemy.audioSource.PlayOneShot(_enemy.data.sounds.deathSounds[Random.Range(0, _enemy.data.sounds.deathSounds.Length)]);
        Destroy(_enemy.transform.parent.gameObject, 10 );
        _enemy.genericUpdate = null;
    }

    /// <summary>
    /// Run on the first Update after Start: it hands generic control to BehaviorManager and picks
    /// the per-type handler from type.
    /// </summary>
    public void SetBehavior(EnemyBehavior _enemy)
    {
        
        _enemy.genericUpdate = BehaviorManager;
        switch (_enemy.type)
        {
            case EnemyType.SLIME:
                _enemy.specificUpdate = Slime_Behavior;
                break;
            case EnemyType.BASIC:
                _enemy.specificUpdate = Basic_Behavior;
                break;
            case EnemyType.STRONG:
                _enemy.specificUpdate = Strong_Behavior;
                break;
            case EnemyType.ASSASSIN:
                _enemy.specificUpdate = Assassin_Behavior;
                break;
            case EnemyType.BOSS:
                _enemy.specificUpdate = Boss_Behavior;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pushes the state's Animator parameters, then removes itself from the enemy so it does not
    /// repeat every frame; BehaviorManager adds it back, and because Update calls SetAnimator after
    /// genericUpdate, it fires in the same frame as the dispatch.
    /// </summary>
    public void SetAnimator(EnemyBehavior _enemy, EnemyState _state)
    {
        switch (_state)
        {
            case EnemyState.IDLE:
                if (_enemy.target.CompareTag("Player"))
                {
                    _enemy.animator.SetFloat("IdleTime", _enemy.data.timeBetweenAttack);
                }
                else
                {
                    _enemy.animator.SetFloat("IdleTime", _enemy.data.waitingTime);
                }
                break;
            case EnemyState.WALK:
                _enemy.animator.SetBool("Move", true);
                break;
            case EnemyState.ATTACK:
                _enemy.animator.SetFloat("AttackTime", _enemy.data.attackTime);
                break;
            case EnemyState.HIT:
                _enemy.animator.SetTrigger("GotHit");
                _enemy.data.stunTimer = 0;
                _enemy.animator.SetFloat("AttackTime", 0);
                break;
            case EnemyState.DEAD:
                _enemy.animator.SetTrigger("Die");
                break;
            default:
                break;
        }
        _enemy.SetAnimator -= SetAnimator;
    }
    
    public void BehaviorManager(EnemyBehavior _enemy)
    {
        switch (_enemy.data.state)
        {
            case EnemyState.IDLE:
                _enemy.genericUpdate = Wait;
                break;
            case EnemyState.WALK:
                _enemy.genericUpdate = Move;
                break;
            case EnemyState.ATTACK:
                _enemy.genericUpdate = Attack;
                break;
            case EnemyState.HIT:
                _enemy.genericUpdate = GotHit;
                break;
            case EnemyState.DEAD:
                _enemy.genericUpdate = Die;
                break;
            default:
                break;
        }
        _enemy.SetAnimator = SetAnimator;
    }

    /// <summary>
    /// Its only effect is to detach itself once the enemy is DEAD.
    /// </summary>
    public static void Slime_Behavior(EnemyBehavior _enemy)
    {
        switch (_enemy.data.state)
        {
            
            case EnemyState.HIT:
                
                break;
            case EnemyState.DEAD:
                _enemy.specificUpdate = null;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Rolls a random IdleIndex from 1 to 100 once per idle stretch, since the &lt; 1 check stops
    /// rerolls, and other live states reset it to -1 so the next IDLE rolls again; Strong_Behavior
    /// does the same.
    /// </summary>
    public void Basic_Behavior(EnemyBehavior _enemy)
    {
        switch (_enemy.data.state)
        {
            case EnemyState.IDLE:
                if (_enemy.animator.GetFloat("IdleIndex") < 1) _enemy.animator.SetFloat("IdleIndex", Random.Range(1f, 100f));
                break;
            case EnemyState.WALK:
                _enemy.animator.SetFloat("IdleIndex", -1);
                break;
            case EnemyState.DEAD:
                _enemy.specificUpdate = null;
                break;
            default:
                _enemy.animator.SetFloat("IdleIndex", -1);
                break;
        }
    }

    public static void Strong_Behavior(EnemyBehavior _enemy)
    {
        switch (_enemy.data.state)
        {
            case EnemyState.IDLE:
                if (_enemy.animator.GetFloat("IdleIndex") < 1) _enemy.animator.SetFloat("IdleIndex", Random.Range(1f, 100f));
                break;
            case EnemyState.WALK:
                _enemy.animator.SetFloat("IdleIndex", -1);
                break;
            case EnemyState.DEAD:
                _enemy.specificUpdate = null;
                break;
            default:
                _enemy.animator.SetFloat("IdleIndex", -1);
                break;
        }
    }

    /// <summary>
    /// While walking it moves at full movementSpeed when chasing the player and at 60% when
    /// patrolling, e.g. 5 becomes 3, and mirrors that speed into MoveSpeed.
    /// </summary>
    public static void Assassin_Behavior(EnemyBehavior _enemy)
    {
        switch (_enemy.data.state)
        {
            case EnemyState.IDLE:
                
                break;
            case EnemyState.WALK:
                if (_enemy.target.CompareTag("Player"))
                {
                    _enemy.agent.speed = _enemy.data.movementSpeed;
                }
                else
                {
                    _enemy.agent.speed = _enemy.data.movementSpeed * 0.6f;
                }
                _enemy.animator.SetFloat("MoveSpeed", _enemy.agent.speed);
                break;
            case EnemyState.ATTACK:

                break;
            case EnemyState.HIT:
                
                break;
             
            case EnemyState.DEAD:
                
                break;
            default:
                break;
        }
    }

    public static void Boss_Behavior(EnemyBehavior _enemy)
    {
        switch (_enemy.data.state)
        {
            case EnemyState.IDLE:

                break;
            case EnemyState.WALK:

                break;
            case EnemyState.ATTACK:

                break;
            case EnemyState.HIT:
                
                break;
            case EnemyState.DEAD:
                
                break;
            default:
                break;
        }

    }
}
