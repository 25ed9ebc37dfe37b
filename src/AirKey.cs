/*
 * Acts as a key pickup. While the player stands in its trigger, it registers itself with
 * UseInteraction and shows a "Key" prompt. Using it sets the dungeon story to state 19, opens the
 * linked wind door, plays its sound and removes its own key behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class AirKey : Usable
{
    /// <summary>
    /// Handle returned by Usable_UI.AddModule, kept so the same prompt can be removed on exit or on
    /// use.
    /// </summary>
    private int id;
    [SerializeField] private WindDoorCheck doors;
    public override bool Use()
    {
        StoryDungeon.currentState = 19;
        StoryDungeon.ChangeUI();
        UseInteraction.usableList.Remove(this);
        Usable_UI.instance.RemoveModuleByID(id);
        doors.SetOpen();
        this.gameObject.GetComponent<AudioSource>().Play();
        // Only the renderer and this component are destroyed, so the GameObject and its
        // AudioSource remain and the sound can finish.
        Destroy(this.gameObject.GetComponent<MeshRenderer>());
        Destroy(this);
        return true;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            id = Usable_UI.instance.AddModule("Key");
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
