using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty engine and the game's statics as at launch.
public abstract class Fresh
{
    protected Fresh()
    {
        Host.Reset();
        Random.InitState(1);
        Controller2.controllerEnabled = true;
        Menu.menuActive = false;
        UseInteraction.usableList.Clear();
        StoryDungeon.currentState = 0;
        StoryDungeon.timer = 0;
        GunRoll.nbArms = 0;
        GunRoll.canRoll = false;
        GunRoll.ResetRotation();
        TutoScript.allowAttack = true;
        AudioListener.volume = 1;
        Cursor.lockState = CursorLockMode.None;
    }
}
