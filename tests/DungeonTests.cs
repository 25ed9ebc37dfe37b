/*
 * Tests the Dungeon's story and puzzles built by DungeonScene. It walks through story triggers,
 * presses the button that spawns the ball, lights braziers with fire spells, casts wind on the
 * mill and passes the closing grid. The tests check which story state and text follow, where the
 * spirits stand and whether a cinematic runs. StoryDungeon.currentState is static, so tests that
 * need a later stage set it directly before acting.
 */
using UnityEngine;
using Xunit;

public class DungeonTests : DungeonScene
{
    void AtPoints(params string[] points)
    {
        // Checks the spirits fire, wind and dirt, in that order, against the given points; "-"
        // skips a spirit, and the point name becomes the failure message.
        for (int i = 0; i < 3; i++) if (points[i] != "-") Assert.True(spot[points[i]].position == spot[Spirits[i]].position, points[i]);
    }

    [Fact]
    public void TriggersTheButtonAndTheBallOnThePlatesLeadTheStoryToThePillarGate()
    {
        Assert.Equal("Naussica... I was waiting\nfor you.\nCome at me.", story.text);
        // Walking forward crosses the Story1 trigger, giving state 2; walking on crosses Story2
        // and reaches state 4.
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(1);
        Assert.Equal(2, StoryDungeon.currentState);
        Assert.Equal("You are here, quick you\nneed to netralize\nKusameru oni", story.text);
        AtPoints("fire1", "wind1", "dirt1");
        Host.RunSeconds(0.8f);
        Host.Release(KeyCode.Z);
        Host.RunSeconds(0.5f);
        Assert.Equal(4, StoryDungeon.currentState);
        Assert.Equal("The key to open the cursed\ndoor is behind this gate.\nThere has to be a way\nto open it.", story.text);
        AtPoints("-", "-", "dirt2");

        // F presses the button, which spawns the ball onto the first plate; that plate activates
        // and the state becomes 5 while the gate stays at y 2.
        Host.Press(KeyCode.F);
        Host.RunSeconds(1);
        Assert.Equal(5, StoryDungeon.currentState);
        Assert.Equal("Yes !\nThis could work !", story.text);
        Assert.True(plates[0].plateActivated);
        Assert.Equal(2, pillarGate.transform.position.y);
        // It rolls on to the other plate.
        Object.FindObjectOfType<BilleSound>().GetComponent<Rigidbody>().velocity = Vector3.right * 3;
        Host.RunSeconds(1);
        Assert.Equal(6, StoryDungeon.currentState);
        Assert.Equal("Well done !\nThe source of the sealing\nis probably hidden\nsomewhere in this room.", story.text);
        InCinematic(true);
        // The gate rises to about 6.5 during a cinematic that has ended 3.2 seconds later.
        Host.RunSeconds(3.2f);
        Assert.Equal(6.5, pillarGate.transform.position.y, 0.1);
        InCinematic(false);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StoryHidesAfterTenSecondsAndTheSealedDoorShowsItsTwoTexts()
    {
        GameObject panel = story.transform.parent.gameObject;
        // With no new text for ten seconds the panel hides. Backing into the SealedDoor trigger
        // shows its first line, then 0.4 s later its second, without changing the state or
        // removing the trigger.
        Host.RunSeconds(10);
        Assert.False(panel.activeSelf);
        Host.Hold(KeyCode.S);
        Host.RunSeconds(0.4f);
        Assert.True(panel.activeSelf);
        Assert.Equal("This door is sealed by a meleficious spell.", story.text);
        Host.RunSeconds(0.4f);
        Assert.Equal("You might be able to open\nit from the other way.", story.text);
        Assert.Equal(0, StoryDungeon.currentState);
        Assert.NotNull(GameObject.Find("SealedDoor"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpiritsGoToTheirPointsStateByStateAndFourSpearsShowTheFinalTrigger()
    {
        // Each step gives the state to set, the state expected a second later, and the points
        // fire, wind and dirt should then stand at, "-" meaning unchecked. For example, "18 18 -
        // wind5 -" sets 18, expects it kept and wind at wind5.
        foreach (string step in new[] { "1 2 fire1 wind1 dirt1", "3 4 - - dirt2", "8 9 fire2 wind2 dirt3", "10 11 fire3 wind3 -", "12 13 fire4 wind4 -",
            "15 16 fire3 - -", "18 18 - wind5 -", "19 16 - wind3 -", "23 24 fireFinal windFinal dirtFinal" })
        {
            string[] s = step.Split(' ');
            StoryDungeon.currentState = int.Parse(s[0]);
            Host.RunSeconds(1);
            Assert.Equal(int.Parse(s[1]), StoryDungeon.currentState);
            AtPoints(s[2], s[3], s[4]);
        }
        // At state 16 nothing advances while GunRoll.nbArms is below four; setting it to 4 moves
        // the story to 21 and shows the final trigger.
        StoryDungeon.currentState = 16;
        Host.RunFrames(1);
        Assert.Equal(16, StoryDungeon.currentState);
        Assert.False(finalTrigger.activeSelf);
        GunRoll.nbArms = 4;
        Host.RunFrames(2);
        Assert.Equal(21, StoryDungeon.currentState);
        Assert.True(finalTrigger.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FireCheckOpensItsGateOnceEveryBrazierIsLit()
    {
        StoryDungeon.currentState = 14;
        // Each fire is cast 3 units before its brazier along x, facing it; the first leaves state
        // 14 and the gate, and only the second raises the state to 15 and starts the cinematic.
        Shoot<Fire>(new Vector3(7, 1, 0), Vector3.right);
        Host.RunSeconds(1);
        Assert.True(braziers[0].isOnFire);
        Assert.Equal(14, StoryDungeon.currentState);
        Assert.NotNull(GameObject.Find("FireGate"));
        Shoot<Fire>(new Vector3(7, 1, 3), Vector3.right);
        Host.RunSeconds(0.4f);
        Assert.Equal(15, StoryDungeon.currentState);
        InCinematic(true);
        Host.RunSeconds(3);
        Assert.Null(GameObject.Find("FireGate"));
        InCinematic(false);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CastWindTurnsTheBridgesAndSpinsTheBossDoorThatOpensWithItsFireLit()
    {
        // At state 22, casting wind turns the bridge 90 degrees within five seconds, plays its
        // sound once and turns the turbine on, yet the state holds; only the boss fire lit as well
        // moves it to 23 and opens the doors.
        StoryDungeon.currentState = 22;
        Level.Controller.activeSpell = Controller2.ActiveSpell.WIND;
        Host.Press(KeyCode.E);
        Host.RunSeconds(5);
        Assert.Equal(90, bridge.transform.eulerAngles.y, 1.0);
        Assert.Single(Host.Played(bridge.GetComponent<AudioSource>()));
        Assert.True(Object.FindObjectOfType<WindBossDoor>().isOn);
        Assert.Equal(22, StoryDungeon.currentState);
        Shoot<Fire>(new Vector3(3, 1, 16), Vector3.right);
        Host.RunSeconds(0.4f);
        Assert.Equal(23, StoryDungeon.currentState);
        Assert.Equal("Prepare for a great battle.", story.text);
        InCinematic(true);
        Host.RunSeconds(3);
        Assert.Equal(-4, leftDoor.transform.position.x, 0.1);
        Assert.Equal(4, rightDoor.transform.position.x, 0.1);
        InCinematic(false);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CloseAfterEnterDropsItsGridBehindThePlayer()
    {
        // Walking left into the CloseAfterEnter box starts a cinematic in which the grid drops
        // from 4.5 to about 1.05 and the trigger object is destroyed.
        Host.Hold(KeyCode.Q);
        Host.RunSeconds(1);
        InCinematic(true);
        Host.Release(KeyCode.Q);
        Host.RunSeconds(2);
        Assert.Equal(1.05, grid.transform.position.y, 0.05);
        Assert.Null(GameObject.Find("CloseAfterEnter"));
        InCinematic(false);
        Assert.Empty(Host.Errors);
    }
}
