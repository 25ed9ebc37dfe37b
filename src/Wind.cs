/*
 * Wind spell with two casts. The short cast spawns spellEffect one unit ahead with the caster's
 * rotation. The long cast spawns a separate longSpellEffect one unit ahead and 1.75 units up,
 * facing the camera's direction. Both casts always succeed, set the controller's cooldown and play
 * a random windBall clip.
 */
using UnityEngine;

public class Wind : Spell
{
    [SerializeField]
    private GameObject longSpellEffect;

    public void Start()
    {
        playerController = GetComponentInParent<Controller2>();
    }

    public override bool ShortSpell()
    {
        Vector3 spawnPos = transform.position;
        spawnPos += transform.forward;
        Instantiate(spellEffect, spawnPos, transform.rotation);
        playerController.spellCooldown = maxCooldown;
        playerController.activeSpellMaxCooldown = maxCooldown;
        // Random.Range with int arguments excludes the upper bound, so the index always stays
        // inside the windBall array.
        transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.windBall[Random.Range(0, AudioManager.instance.windBall.Length)], 0.3f);
        return true;
    }

    public override bool LongSpell()
    {
        Vector3 spawnPos = transform.position;
        spawnPos += transform.forward + transform.up * 1.75f;
        Instantiate(longSpellEffect, spawnPos, Camera.main.transform.rotation);
        playerController.spellCooldown = maxCooldown;
        playerController.activeSpellMaxCooldown = maxCooldown;
        transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.windBall[Random.Range(0, AudioManager.instance.windBall.Length)], 0.3f);
        return true;
    }
}
