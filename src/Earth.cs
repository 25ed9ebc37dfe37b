/*
 * Earth spell that raises one pillar, either under the player or where the screen centre aims.
 * Both casts share the activePillar slot, so a new pillar replaces the one placed before. A cast
 * that finds no ground or wall returns false and leaves the cooldown untouched.
 */
using UnityEngine;

public class Earth : Spell
{
    private GameObject activePillar;
    LayerMask layerMask;

    void Start()
    {
        playerController = GetComponentInParent<Controller2>();
        layerMask = LayerMask.GetMask("Ground", "Wall");
    }

    public override bool ShortSpell()
    {
        // The ray starts 1 unit above the feet and is 1.2 long, so only ground up to 0.2 below the
        // feet counts.
        if (Physics.Raycast(transform.position + new Vector3(0, 1, 0), Vector3.down, out RaycastHit hit, 1.2f, layerMask)) //Joue un pilier aux pieds du joueur
        {
            Vector3 spawnPos = hit.point;
            // The pillar starts buried one unit under the surface it hit.
            spawnPos.y -= 1;
            if (activePillar) // Si il y a un pilier déjà instancié le detruit
            {
                Destroy(activePillar);
            }
            activePillar = Instantiate(spellEffect, spawnPos, transform.rotation);
            playerController.spellCooldown = maxCooldown;
            playerController.activeSpellMaxCooldown = maxCooldown;
            transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.pillarSound, 0.3f);
            return true;
        }
        return false;
    }

    public override bool LongSpell()
    {
        // Aims from the screen centre for up to 20 units; the hit normal then orients the pillar
        // so it can stand out of walls as well as floors.
        if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out RaycastHit hit, 20, layerMask))
        {
            Vector3 spawnPos = hit.point;
            if (activePillar) // Si il y a un pilier déjà instancié le detruit
            {
                Destroy(activePillar);
            }
            activePillar = Instantiate(spellEffect, spawnPos, transform.rotation);
            activePillar.transform.up = hit.normal;
            // Translate works in local space here, so the one-unit drop is along the surface
            // normal, into the surface.
            activePillar.transform.Translate(Vector3.down);
            playerController.spellCooldown = maxCooldown;
            playerController.activeSpellMaxCooldown = maxCooldown;
            transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.pillarSound, 0.3f);
            return true;
        }
        return false;
    }
}
