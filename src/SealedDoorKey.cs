/*
 * Key that opens an OpenDoors target. While the player is in its trigger, the key is listed as
 * usable. Use starts the door cutscene, plays the key's own sound and removes the key's mesh
 * renderer and this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class SealedDoorKey : Usable
{
    private int id;
    [SerializeField]
    private OpenDoors doors;

    public override bool Use()
    {
        UseInteraction.usableList.Remove(this);
        Usable_UI.instance.RemoveModuleByID(id);
        gameObject.GetComponent<AudioSource>().Play();
        doors.SetOpen();
        // Only the mesh renderer goes, not the GameObject, because destroying the object would
        // also cut off its AudioSource sound.
        Destroy(gameObject.GetComponent<MeshRenderer>());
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
