/*
 * Fire spell that spawns spellEffect one unit ahead of and one unit above the caster. The short
 * cast keeps the caster's rotation, while the long cast takes the main camera's rotation so the
 * effect follows the view. Both casts always succeed and set the controller's cooldown.
 */
using UnityEngine;

public class Fire : Spell
{
	public void Start()
    {
        playerController = GetComponentInParent<Controller2>();
    }
	
	public override bool ShortSpell()
	{
        Vector3 spawnPos = transform.position;
        spawnPos += transform.forward + transform.up;
        Instantiate(spellEffect, spawnPos, transform.rotation);
        playerController.spellCooldown = maxCooldown;
        playerController.activeSpellMaxCooldown = maxCooldown;
        // The AudioSource is looked up on the grandparent, so the spell object must sit two levels
        // below it.
        transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.fireBall, 0.3f);

        return true;
	}
	
	public override bool LongSpell()
	{
        Vector3 spawnPos = transform.position;
        spawnPos += transform.forward + transform.up;
        Instantiate(spellEffect, spawnPos, Camera.main.transform.rotation);
        playerController.spellCooldown = maxCooldown;
        playerController.activeSpellMaxCooldown = maxCooldown;
        transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.fireBall, 0.3f);

        return true;
	}
}
