/*
 * Drives a spear that exists both as the held original and as thrown copies. A thrown copy points
 * itself along its velocity. After two seconds of flight, or on sticking into geometry without a
 * Rigidbody, it dissolves over two seconds and destroys its parent. It also starts regeneration on
 * the original, which fades the original's dissolve back over one second and then sets
 * controller.spearReady. Trigger hits on objects named HitBox subtract spearDmg from the boss or
 * from an enemy, for thrown copies and held strikes alike.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Spear : MonoBehaviour
{
    public ParticleSystem TrailSpear;
    public ParticleSystem WaveAttack;
    public ParticleSystem SpearAttack;
    public GameObject ImpactFX;
    [SerializeField] private GameObject HitFX;
    /// <summary>
    /// True on thrown copies; it selects the flight branch in Update and in OnTriggerEnter.
    /// </summary>
    public bool isThrown = false;
    /// <summary>
    /// The Spear and MeshRenderer on this object receive the dissolve and regeneration calls.
    /// </summary>
    public GameObject spearOriginal;
    [SerializeField] private Image crosshair;
    private bool isDown = false;
    private bool isDeleting = false;
    /// <summary>
    /// Dissolve clock for a copy; exactly 0 only before its first deleting frame.
    /// </summary>
    private float timer = 0;
    public Rigidbody rb;
    public int spearDmg = 5;
    /// <summary>
    /// Counts down from 1 to 0; the dissolve factor is timerRegen / 2, so it goes from 0.5 to 0
    /// over one second.
    /// </summary>
    float timerRegen = 1;

    public PlayerComportement3 player;
    public Controller2 controller;

    float inc;

    public bool isRegenerating = false;
    /// <summary>
    /// Seconds in flight; past 2 the copy is treated as landed and starts dissolving.
    /// </summary>
    float timerOutOfBounds = 0;
    BoxCollider boxCollider;
    bool playTrailOnce;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
        timerOutOfBounds = 0;
    }
    /// <summary>
    /// Turns the damage collider on or off; held strikes switch it off after a hit so one swing
    /// hits once.
    /// </summary>
    public void canDamage(bool answer)
    {
        boxCollider.enabled = answer;
    }
    // Update is called once per frame
    void Update()
    {
        if (isThrown)
        {
            if (!isDown)
            {
                // Below this speed LookAt would aim at nearly its own position, so the last
                // orientation is kept.
                if (rb.velocity.magnitude > 0.01f)
                {
                    transform.LookAt(transform.position + rb.velocity);
                    // After LookAt points forward along the velocity, a +90 degree X rotation
                    // makes the model's up axis follow the velocity instead.
                    transform.Rotate(90, 0, 0);
                    // Keeps the held original fully dissolved, factor 1, while a copy is flying.
                    spearOriginal.GetComponent<MeshRenderer>().material.SetFloat("_DissolveFactor", 1);
                }
            }

            timerOutOfBounds += Time.deltaTime;

            if (timerOutOfBounds > 2)
            {
                TrailSpear.Stop();
                timerOutOfBounds = 0;
                isDown = true;
                isDeleting = true;
            }

            if (isDeleting)
            {
                // Runs once per copy, on the first deleting frame, to start the original's
                // regeneration.
                if (timer == 0)
                {
                    spearOriginal.GetComponent<Spear>().isRegenerating = true;
                }

                timer += Time.deltaTime;
                // Rises from 0 to 1 over two seconds; for example, 1 second in gives 0.5.
                GetComponent<MeshRenderer>().material.SetFloat("_DissolveFactor", timer / 2f);
                if (timer > 2)
                {
                    timer = 0;
                    // The parent is destroyed, taking this copy with it.
                    Destroy(transform.parent.gameObject);
                }
            }

        }

        // Runs on whichever Spear has isRegenerating set; thrown copies set it on spearOriginal.
        if (isRegenerating)
        {
            timerRegen -= Time.deltaTime;
            spearOriginal.GetComponent<MeshRenderer>().material.SetFloat("_DissolveFactor", timerRegen / 2f);
            if (timerRegen <= 0)
            {
                controller.spearReady = true;
                isRegenerating = false;
                // Reset so the next regeneration again lasts one second.
                timerRegen = 1;
            }

        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (isThrown)
        {
            // Colliders with these tags are passed through without effect.
            if (!(other.tag == "Player") && !(other.tag == "AimZone") && !(other.tag == "Boss") && !(other.tag == "TriggerZone") && !(other.tag == "Checkpoint") && !(other.tag == "spawner"))
            {
                // Only colliders named exactly HitBox deal damage; any other collider counts as
                // world geometry.
                if (other.name == "HitBox")
                {
                    if (other.tag == "BossHitBox")
                    {
                        BossComportment b = other.GetComponentInParent<BossComportment>();
                        // Before the fight starts, a hit also sets gotHit on the boss.
                        if (!b.fightStart)
                        {
                            b.gotHit = true;
                            b.hp = b.hp - spearDmg;
                            // The health bar is found by its child path under the "UI" object and
                            // filled with hp / 100, so 100 hp shows a full bar.
                            GameObject.Find("UI").transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = b.hp / 100;
                        }
                        else
                        {
                            b.hp = b.hp - spearDmg;
                            GameObject.Find("UI").transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = b.hp / 100;
                        }
                        if (b.hp <= 0)
                        {
                            Destroy(gameObject.GetComponent<FixedJoint>());
                            canDamage(true);
                            isDeleting = true;
                        }
                        // Every boss hit consumes the thrown copy and starts the original's
                        // regeneration.
                        spearOriginal.GetComponent<Spear>().isRegenerating = true;
                        Destroy(transform.parent.gameObject);

                    }

                    else
                    {
                        canDamage(false);
                        EnemyBehavior e = other.GetComponentInParent<EnemyBehavior>();
                        // The enemy is put into the HIT state, and its update delegate is rebound
                        // to its manager's BehaviorManager below.
                        e.data.state = EnemyManager.EnemyState.HIT;


                        e.data.hp -= spearDmg;
                        if (e.data.hp <= 0)
                        {
                            Destroy(gameObject.GetComponent<FixedJoint>());
                            canDamage(true);
                            isDeleting = true;
                        }
                        else
                        {
                            // Only surviving enemies get knockback, pointing from the spear to the
                            // enemy, plus a grunt.
                            e.data.knockBackDirection = Vector3.Normalize(e.transform.position - transform.position);

                            // Random.Range with int bounds excludes the maximum, so any index from
                            // 0 to Length-1 can be picked.
                            e.audioSource.PlayOneShot(e.data.sounds.gruntSounds[Random.Range(0, e.data.sounds.gruntSounds.Length)]);
                        }
                        e.genericUpdate = new EnemyManager.Enemy_Behavior(e.manager.BehaviorManager);
                        spearOriginal.GetComponent<Spear>().isRegenerating = true;
                        Destroy(transform.parent.gameObject);

                    }
                }
                else if (!isDown)
                {
                    // On its first non-HitBox contact the spear stops its trail. If the struck
                    // object has no Rigidbody, the spear drops its own Rigidbody, stays where it
                    // hit and begins dissolving.
                    Rigidbody rbOther = other.gameObject.GetComponent<Rigidbody>();
                    isDown = true;
                    TrailSpear.Stop();

                    if (rbOther == null)
                    {
                        Destroy(rb);
                        isDeleting = true;
                        canDamage(false);
                    }
                }
            }
        }

        else if (!(other.tag == "Player") && !(other.tag == "AimZone") && !(other.tag == "Boss") && !(other.tag == "TriggerZone") && !(other.tag == "Checkpoint") && !(other.tag == "spawner"))
        {
            if (other.name == "HitBox")
            {
                if (other.tag == "BossHitBox")
                {
                    // Disabled first so the same swing cannot register the boss again.
                    canDamage(false);
                    Destroy(Instantiate(HitFX, transform.position, Quaternion.identity), 1f);
                    Destroy(Instantiate(ImpactFX, transform.position, Quaternion.identity), 1f);

                    BossComportment b = other.GetComponentInParent<BossComportment>();
                    if (!b.fightStart)
                    {
                        b.gotHit = true;
                        b.hp = b.hp - spearDmg;
                        GameObject.Find("UI").transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = b.hp / 100;
                    }
                    else
                    {
                        b.hp = b.hp - spearDmg;
                        GameObject.Find("UI").transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = b.hp / 100;
                    }

                }
                else
                {
                    canDamage(false);
                    Destroy(Instantiate(HitFX, transform.position, Quaternion.identity), 1f);
                    Destroy(Instantiate(ImpactFX, transform.position, Quaternion.identity), 1f);
                    EnemyBehavior e = other.GetComponentInParent<EnemyBehavior>();
                    e.data.hp -= spearDmg;
                    // As with thrown hits, grunt and knockback happen only while the enemy is
                    // still alive.
                    if (e.data.hp > 0)
                    {
                        e.audioSource.PlayOneShot(e.data.sounds.gruntSounds[Random.Range(0, e.data.sounds.gruntSounds.Length)]);
                        e.data.knockBackDirection = Vector3.Normalize(e.transform.position - transform.position);
                    }
                    e.data.state = EnemyManager.EnemyState.HIT;
                    e.genericUpdate = new EnemyManager.Enemy_Behavior(e.manager.BehaviorManager);
                }

            }

        }

    }

    /// <summary>
    /// Lowers the animator's takeDamage float by the frame time, one step per frame, until it
    /// reaches 0 or below.
    /// </summary>
    IEnumerator AnimTakeDamage(Animator _animator)
    {
        while (_animator.GetFloat("takeDamage") > 0)
        {
            _animator.SetFloat("takeDamage", _animator.GetFloat("takeDamage") - Time.deltaTime);
            {
                if (_animator.GetFloat("takeDamage") <= 0)
                {
                    StopCoroutine(AnimTakeDamage(_animator));
                }

                yield return null;
            }
        }
    }
}
