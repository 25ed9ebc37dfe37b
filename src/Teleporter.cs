/*
 * Win trigger that is usable while the player is inside it. Use unregisters it, shows the win
 * object and sets PlayerManager's win flag. It then destroys only this component, so the trigger
 * cannot be used again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teleporter : Usable
{
    [SerializeField]
    private GameObject win;
    private int id;

    public override bool Use()
    {
        UseInteraction.usableList.Remove(this);
        Usable_UI.instance.RemoveModuleByID(id);
        win.SetActive(true);
        PlayerManager.instance.win = true;
        Destroy(this);
        return true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            id = Usable_UI.instance.AddModule("Magic Win");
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
