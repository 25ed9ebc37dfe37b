/*
 * A pressable button that spawns one puzzle ball at posSpawnBall, replacing any ball it spawned
 * earlier. Use squashes the button by setting its Y scale to 50 and raises isActivated. Update
 * then counts one second, restores the scale captured in Start and clears the flag. The trigger
 * handlers ignore the player while the flag is set, so the prompt returns only when the player
 * re-enters the trigger after the reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonSpawnBall : Usable
{
    public Vector3 posSpawnBall;
    [SerializeField] private GameObject Ball;

    /// <summary>
    /// Last ball spawned by this button; it is destroyed before each new spawn, so at most one of
    /// its balls exists at a time.
    /// </summary>
    private GameObject exCopy;

    /// <summary>
    /// Scale captured in Start and restored one second after a press.
    /// </summary>
    private Vector3 scale;

    private int id;

    private float timer;

    private bool isActivated;

    private void Start()
    {
        scale = transform.localScale;
    }

    private void Update()
    {
        if (isActivated)
        {
            timer += Time.deltaTime;

            // The first active frame in story state 4 moves it to 5, and the increment stops this
            // block from running again.
            if (StoryDungeon.currentState == 4)
            {
                StoryDungeon.currentState++;
                StoryDungeon.ChangeUI();
            }

        }
        if (timer > 1)
        {
            timer = 0;
            isActivated = false;
            transform.localScale = scale;
        }
    }

    public override bool Use()
    {
        if (exCopy == null)
        {
            exCopy = Instantiate(Ball, posSpawnBall, Quaternion.identity);
            AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.pressureTileSound);
            Vector3 temp = transform.localScale;
            temp.y = 50;
            transform.localScale = temp;
        }
        else
        {
            Destroy(exCopy);
            Vector3 temp = transform.localScale;
            temp.y = 50;
            transform.localScale = temp;
            exCopy = Instantiate(Ball, posSpawnBall, Quaternion.identity);
        }
        // The prompt is cleared here because OnTriggerExit skips the player while isActivated is
        // true.
        UseInteraction.usableList.Remove(this);
        Usable_UI.instance.RemoveModuleByID(id);
        isActivated = true;
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isActivated && other.CompareTag("Player"))
        {
            id = Usable_UI.instance.AddModule("Press");
            UseInteraction.usableList.Add(this);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (!isActivated && other.CompareTag("Player"))
        {
            Usable_UI.instance.RemoveModuleByID(id);
            UseInteraction.usableList.Remove(this);
        }
    }

}
