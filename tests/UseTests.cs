/*
 * Checks the use interaction on potions, the chest, heal grass, the story door keys, the ball
 * button and the teleporter, each built by the test or already in the grotte scene. Moving the
 * player into or out of range adds or removes entries in UseInteraction.usableList and prompt rows
 * under Usables. The white row marks the entry a use acts on, and scrolling moves it. After Use(),
 * the tests read the list, prompts, player counters, story state, cameras and scene.
 * StoryDungeon.currentState is set first for the story pieces, since each is checked from one
 * given step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static DungeonParts;
using static Level;

public class UseTests : Grotte
{
    /// <summary>
    /// Prompt rows are children of Usables; Shade returns row i's colour, white for the selected
    /// row and grey for the others.
    /// </summary>
    static Transform Prompts { get { return GameObject.Find("Usables").transform; } }
    static Color Shade(int i) { return Prompts.GetChild(i).GetComponent<Image>().color; }
    static void At(float x, float z)
    {
        // Teleports the player and runs two frames so the range change is handled before the next
        // check.
        Player.transform.position = new Vector3(x, 0, z);
        Host.RunFrames(2);
    }

    [Fact]
    public void WalkingToTwoPotionsPromptsThemScrollPicksFUsesAndWalkingOutClears()
    {
        // The scene already holds one Potion; this second one sits at (3, 0, 4).
        Potion second = Object.Instantiate(PotionPrefab(), new Vector3(3, 0, 4), Quaternion.identity).GetComponent<Potion>();
        Host.Hold(KeyCode.Z);
        Host.Hold(KeyCode.D);
        // 36 frames of Z and D walk the player diagonally into range of both, and the list is
        // expected with the scene's Potion first.
        Host.RunFrames(36);
        Host.Release(KeyCode.Z);
        Host.Release(KeyCode.D);
        Host.RunFrames(2);
        Assert.Equal(new Usable[] { GameObject.Find("Potion").GetComponent<Potion>(), second }, UseInteraction.usableList);
        Assert.Equal("Potion", Prompts.GetChild(1).GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { Color.white, Color.grey }, new[] { Shade(0), Shade(1) });

        // Scrolling down moves the white row from the first entry to the second.
        Host.Scroll(-1);
        Host.RunFrames(1);
        Assert.Equal(new[] { Color.grey, Color.white }, new[] { Shade(0), Shade(1) });
        Use();
        // The selected second potion is the one taken. The remaining row turns white as the only
        // entry.
        Assert.False(second);
        Assert.Equal(1, PlayerManager.instance.nbPotions);
        Assert.Equal("1", GameObject.Find("PotionText").GetComponent<Text>().text);
        Assert.Equal(1, Prompts.childCount);
        Assert.Equal(Color.white, Shade(0));

        // Walking back for a second leaves every range, which empties both the list and the
        // prompts.
        Host.Hold(KeyCode.S);
        Host.RunSeconds(1);
        Assert.Empty(UseInteraction.usableList);
        Assert.Equal(0, Prompts.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SteppingOutOfThePickedLastTwoLeavesFOnTheFirst()
    {
        Object.Instantiate(PotionPrefab(), new Vector3(3, 0, 4), Quaternion.identity);
        Object.Instantiate(PotionPrefab(), new Vector3(3, 0, 5), Quaternion.identity);
        At(3, 4);
        for (int i = 0; i < 2; i++)
        {
            // Two scrolls move the selection off the first entry.
            Host.Scroll(-1);
            Host.RunFrames(1);
        }
        // F in the frame in which both leave.
        Host.FrameStep = 0.02f;
        Player.transform.position = new Vector3(3, 0, 2);
        Use();
        Assert.Empty(UseInteraction.usableList);
        Assert.Equal(1, PlayerManager.instance.nbPotions);
        // F acts on the scene's Potion, the first entry and the only one still in range, so one
        // potion is counted and the list ends empty.
        Assert.False(GameObject.Find("Potion"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChestTurnsItsLidThenSpawnsItsLootOnce()
    {
        Transform lid = GameObject.Find("Chest/Lid").transform;
        At(0, -4);
        // The chest stops being usable as soon as it is used.
        Use();
        Assert.Empty(UseInteraction.usableList);
        Assert.Equal(0, Prompts.childCount);
        Host.RunSeconds(1);
        // At 1 s the lid is open between 55° and 65° and one potion exists. By 3 s it rests
        // between 70° and 76°, and a second potion has appeared.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, lid.localRotation), 55, 65);
        Assert.Single(Object.FindObjectsOfType<Potion>());
        Host.RunSeconds(2);
        float angle = Quaternion.Angle(Quaternion.identity, lid.localRotation);
        Assert.InRange(angle, 70, 76);
        Assert.Equal(2, Object.FindObjectsOfType<Potion>().Length);
        // This use takes a potion instead of reopening the chest: the lid angle is unchanged and
        // no more loot appears.
        Use();
        Host.RunSeconds(1);
        Assert.Equal(1, PlayerManager.instance.nbPotions);
        Assert.Single(Object.FindObjectsOfType<Potion>());
        Assert.Equal(angle, Quaternion.Angle(Quaternion.identity, lid.localRotation));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PotionIsRefusedAtTheMaxAndGrassHealsOnlyBelowFull()
    {
        PlayerManager manager = PlayerManager.instance;
        // maxPotions is 5 here, as the check that follows shows.
        manager.nbPotions = manager.maxPotions;
        At(3, 3);
        Use();
        Assert.Equal(5, manager.nbPotions);
        Assert.True(GameObject.Find("Potion"));
        At(-3, 3);
        // At full health the grass is kept and stays the only usable.
        Use();
        Assert.True(GameObject.Find("HealGrass"));
        Assert.Single(UseInteraction.usableList);
        Assert.Equal(1, Prompts.childCount);

        // At 15 health a use brings health to 20, destroys the grass and adds its HealFX under the
        // player.
        manager.healthPoint = 15;
        Use();
        Assert.Equal(20, manager.healthPoint);
        Assert.False(GameObject.Find("HealGrass"));
        Assert.True(Player.transform.Find("HealFX(Clone)"));
        Assert.Empty(UseInteraction.usableList);
        Assert.Equal(0, Prompts.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SealedDoorKeyOpensItsDoorsWithTheCutsceneAndStorySteps()
    {
        Text story = null;
        Camera cinematic = null;
        OpenDoors doors = null;
        SealedDoorKey key = null;
        Host.Build(() =>
        {
            story = Story();
            cinematic = Cinematic();
            doors = Make("SealedDoor", null, new Vector3(0, 0, 8)).AddComponent<OpenDoors>();
            doors.gameObject.AddComponent<AudioSource>();
            Host.Set(doors, "leftDoor", Make("Left", doors.transform));
            Host.Set(doors, "rightDoor", Make("Right", doors.transform));
            Host.Set(doors, "cinematicCamera", cinematic);
            key = Usable<SealedDoorKey>(new Vector3(0, 0, 1));
            Host.Set(key, "doors", doors);
        });
        StoryDungeon.currentState = 6;
        // Captured before the use, because Camera.main only finds an enabled camera and this one
        // is disabled during the cutscene.
        Camera main = Camera.main;
        Host.RunFrames(2);
        Use();
        Assert.Equal(7, StoryDungeon.currentState);
        Assert.StartsWith("The curse is now lifted", story.text);
        Assert.Same(cinematic, Camera.current);
        Assert.False(main.enabled);
        Assert.False(Controller2.controllerEnabled);
        // Exactly one sound plays on the door's source: the sliding door clip.
        Assert.Equal(new[] { AudioManager.instance.slidingDoorSound }, Host.Played(doors.GetComponent<AudioSource>()));
        Assert.Empty(UseInteraction.usableList);

        Host.RunSeconds(2);
        // After 2 s the left door has slid to about −2 in local x. Just past 3 s the story moves
        // to 8, the doors are destroyed, and control and the main camera come back.
        Assert.InRange(GameObject.Find("SealedDoor/Left").transform.localPosition.x, -2.1f, -1.9f);
        Host.RunSeconds(1.1f);
        Assert.Equal(8, StoryDungeon.currentState);
        Assert.False(doors);
        Assert.True(main.enabled);
        Assert.False(cinematic.enabled);
        Assert.Same(main, Camera.current);
        Assert.True(Controller2.controllerEnabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AirKeyOpensTheWindDoorAtStoryNineteen()
    {
        Text story = null;
        Camera cinematic = null;
        WindDoorCheck door = null;
        Host.Build(() =>
        {
            story = Story();
            cinematic = Cinematic();
            door = Make("WindDoor", null, new Vector3(0, 0, 8)).AddComponent<WindDoorCheck>();
            door.gameObject.AddComponent<AudioSource>();
            Host.Set(door, "cinematicCamera", cinematic);
            Host.Set(Usable<AirKey>(new Vector3(0, 0, 1)), "doors", door);
        });
        // The air key works from step 18 and moves the story to 19, the same way the sealed key
        // moves it from 6 to 7.
        StoryDungeon.currentState = 18;
        Host.RunFrames(2);
        Use();
        Assert.Equal(19, StoryDungeon.currentState);
        Assert.StartsWith("If you are bold enough", story.text);
        Assert.Same(cinematic, Camera.current);
        Assert.False(Controller2.controllerEnabled);
        Host.RunSeconds(2);
        // The wind door rises to about 3 within 2 s and is destroyed just past 3 s.
        Assert.InRange(door.transform.position.y, 2.9f, 3.1f);
        Host.RunSeconds(1.1f);
        Assert.False(door);
        Assert.Same(Camera.main, Camera.current);
        Assert.True(Controller2.controllerEnabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ButtonSpawnsItsBallThenReplacesIt()
    {
        Text story = null;
        ButtonSpawnBall button = null;
        Host.Build(() =>
        {
            story = Story();
            button = Usable<ButtonSpawnBall>(new Vector3(0, 0, 1));
            button.posSpawnBall = new Vector3(0, 1, 10);
            Host.Set(button, "Ball", Host.Prefab("Ball"));
        });
        StoryDungeon.currentState = 4;
        Host.RunFrames(2);
        Use();
        GameObject ball = GameObject.Find("Ball(Clone)");
        Assert.Equal(new Vector3(0, 1, 10), ball.transform.position);
        // Right after the use the button's y scale is 50, and a second later it is back to 1.
        Assert.Equal(50, button.transform.localScale.y);
        Assert.Equal(5, StoryDungeon.currentState);
        Assert.StartsWith("Yes !", story.text);
        Assert.Empty(UseInteraction.usableList);
        Host.RunSeconds(1);
        Assert.Equal(1, button.transform.localScale.y);

        // Stepping away and back makes the button usable again.
        At(0, -3);
        At(0, 0);
        Use();
        // A second use destroys the first ball and leaves exactly one new clone.
        Assert.False(ball);
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "Ball(Clone)");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TeleporterShowsTheWinThenTheCreditsTenSecondsLater()
    {
        GameObject win = null;
        Host.Build(() =>
        {
            win = Inactive("Win", GameObject.Find("UI").transform);
            Host.Set(Usable<Teleporter>(new Vector3(0, 0, 1)), "win", win);
        });
        Host.RunFrames(2);
        Use();
        Assert.True(win.activeSelf);
        Assert.True(PlayerManager.instance.win);
        // The Credit scene loads between 9.8 and 10.1 s after the use; by then the PlayerManager
        // is gone and the cursor is confined.
        Host.RunSeconds(9.8f);
        Assert.Equal("grotte", SceneManager.GetActiveScene().name);
        Host.RunSeconds(0.3f);
        Assert.Equal("Credit", SceneManager.GetActiveScene().name);
        Assert.False(PlayerManager.instance);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Empty(Host.Errors);
    }
}
