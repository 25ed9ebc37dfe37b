/*
 * Makes a chest usable while the player stands in its trigger. Entering the trigger registers the
 * chest and adds a UI entry, and leaving withdraws both. Use opens the chest through the sibling
 * OpenChest component.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chest : Usable
{
    private int id;

    public override bool Use()
    {
        GetComponent<OpenChest>().SetOpen();
        AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.OpenChest);
        UseInteraction.usableList.Remove(this);
        Usable_UI.instance.RemoveModuleByID(id);
        // Only this component is destroyed, so the chest object and its OpenChest lid animation
        // stay in the scene.
        Destroy(this);
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            id = Usable_UI.instance.AddModule("Chest");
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
