/*
 * Handles the item belt each frame unless the menu is open or the player is dead. The mouse wheel
 * moves a pointer over the static usableList and recolours the Usable_UI entry at the same index,
 * the interact key uses the pointed item, the heal key spends a potion, and Escape pauses and
 * opens the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UseInteraction : MonoBehaviour
{
    public static List<Usable> usableList = new List<Usable>();
    [SerializeField] GameObject menu;
    [SerializeField] Text potionUI;
    int usePointer;

    void Update()
    {
        if (Menu.menuActive) return;
        if(PlayerManager.instance.dead) return;

        // Pulls the pointer back inside the list after items are removed; an empty list leaves it
        // as it is.
        while (usePointer >= usableList.Count && usableList.Count > 0)
        {
            usePointer--;
        }

        // Only a wheel step of exactly one notch moves the pointer, and scrolling up goes toward
        // index 0.
        if (Input.mouseScrollDelta.y == 1.0f)
        {
            if (usePointer > 0)
            {
                Usable_UI.instance.NotUsable(usePointer);
                usePointer--;
                Usable_UI.instance.IsUsable(usePointer);
            }
        }
        else if (Input.mouseScrollDelta.y == -1.0f)
        {
            if(usePointer < usableList.Count - 1 )
            {
                Usable_UI.instance.NotUsable(usePointer);
                usePointer++;
                Usable_UI.instance.IsUsable(usePointer);
            }
        }


        if (Input.GetKeyDown(Controller2.Controls.interract))
        {
            if(usableList.Count > 0)
            {
                bool used = usableList[usePointer].Use();

                // A used item moves the pointer back one.
                if (used && usePointer > 0) usePointer--;


                if (usableList.Count > 0) Usable_UI.instance.IsUsable(usePointer);
            }
        }

        if (Input.GetKeyDown(Controller2.Controls.heal))
        {
            if (PlayerManager.instance.nbPotions > 0)
            {
                bool success = Heal.healPlayer(10);
                if (success)
                {
                    PlayerManager.instance.nbPotions--;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.beltOpenSound, 0.6f);
            // Pausing stops time, frees the cursor and turns off the camera brain and controller
            // input.
            Time.timeScale = 0f;
            Menu.menuActive = true;
            menu.SetActive(true);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.Confined;
            GameObject.Find("MainCamera").GetComponent<Cinemachine.CinemachineBrain>().enabled = false;
            Controller2.controllerEnabled = false;


        }
    }
}
