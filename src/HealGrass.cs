/*
 * Heal pickup that is registered with the usable list and the UI while the player is inside its
 * trigger. Use heals by healValue and removes the grass only when healing actually happened, so
 * grass used at full health stays for later.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealGrass : Usable
{
    [SerializeField]
    private int healValue = 10;
    private int id;

    public override bool Use()
    {
        if (Heal.healPlayer(healValue))
        {
            UseInteraction.usableList.Remove(this);
            Usable_UI.instance.RemoveModuleByID(id);
            Destroy(gameObject);
            return true;
        }
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            id = Usable_UI.instance.AddModule("Heal grass");
            UseInteraction.usableList.Add(this);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Usable_UI.instance.RemoveModuleByID(id);
            UseInteraction.usableList.Remove(this);
        }
    }
}
