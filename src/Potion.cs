/*
 * Potion pickup registered with the usable list and the UI while the player is in its trigger. Use
 * adds one potion and removes the pickup, but only while the potion count differs from maxPotions.
 * When the count equals the cap, Use returns false and the potion stays.
 */
using System.Collections.Generic;
using UnityEngine;

public class Potion : Usable
{
    private int id;

    public override bool Use()
    {
        if (PlayerManager.instance.nbPotions != PlayerManager.instance.maxPotions)
        {
            AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.TakePotion);
            UseInteraction.usableList.Remove(this);
            Usable_UI.instance.RemoveModuleByID(id);
            PlayerManager.instance.nbPotions++;
            Destroy(gameObject);
            return true;
        }
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            id = Usable_UI.instance.AddModule("Potion");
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
