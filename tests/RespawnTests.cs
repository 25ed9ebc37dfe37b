/*
 * Checks respawning by driving the player through zones in the grotte scene and in a Dungeon scene
 * that the tests build. Falling into a spawner should freeze the player and send it back, while in
 * the Dungeon each fall returns it to the last checkpoint touched. The level end should fade into
 * the next scene, where a Spawn places the player, and fadeReset alone should clear a fade. Each
 * test builds its zones, moves the player by holding Z or by setting its position, and advances
 * simulated time. It then checks state and that Host recorded no errors.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RespawnTests : Grotte
{
    /// <summary>
    /// Makes a tagged zone with a 4 by 2 by 1 box placed at the given center; only zones tagged
    /// "spawner" get a Respawn.
    /// </summary>
    static GameObject Zone(string name, string tag, Vector3 at, Vector3 center)
    {
        GameObject go = Level.Make(name, null, at);
        go.tag = tag;
        Level.Box(go, new Vector3(4, 2, 1), center, true);
        if (tag == "spawner") go.AddComponent<Respawn>();
        return go;
    }

    /// <summary>
    /// Assigned only when the Dungeon builder runs, or directly in the last test, so it is null
    /// until one of those happens.
    /// </summary>
    Animator fade;

    // The next level as its scene holds it: ground, camera, the fade still on, and what the test adds.
    void Dungeon(Action parts)
    {
        Host.RegisterScene("Dungeon", () =>
        {
            Level.Box(Level.Make("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(200, 1, 200)).gameObject.layer = Level.GroundLayer;
            GameObject view = Level.Make("MainCamera", null, new Vector3(0, 2, -5));
            view.tag = "MainCamera";
            view.AddComponent<Camera>();
            // fade is assigned before parts() runs, so a test's parts can wire this scene's own
            // Transition animator, as the level-end test does with Spawn.
            fade = Level.Make("Transition", Level.Make("TransitionCanvas").transform).AddComponent<Animator>();
            fade.SetBool("isFading", true);
            parts();
        });
    }

    static void WalkIn(float seconds)
    {
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(seconds);
        Host.Release(KeyCode.Z);
    }

    [Fact]
    public void FallingIntoASpawnerPloufsFreezesAndPutsThePlayerBackAtIt()
    {
        Host.Build(() =>
        {
            Zone("Checkpoint", "Checkpoint", new Vector3(0, 0, 3), Vector3.zero);
            Zone("Spawner", "spawner", new Vector3(3, 0, 0), new Vector3(-3, 0, 6));
        });
        // Holding Z for 1.2 s carries the player into the spawner's box. The checks that follow
        // run at once, while the player is still past z 5, frozen, and the Plouf fade and sound
        // have started.
        WalkIn(1.2f);
        Assert.True(Respawn.isRespawning);
        Assert.True(GameObject.Find("TransitionCanvas").transform.GetChild(0).GetComponent<Animator>().GetBool("Plouf"));
        Assert.Equal(RigidbodyConstraints.FreezePosition, Player.GetComponent<Rigidbody>().constraints);
        Assert.Contains(Host.Played(Player.GetComponent<AudioSource>()), c => c.name == "Plouf");
        Assert.True(Player.transform.position.z > 5);
        // Half a second later the player stands at the spawner object's own position (3, 0), not
        // at the checkpoint. A full second after the fall the freeze is lifted.
        Host.RunSeconds(0.5f);
        Assert.Equal(3, Player.transform.position.x, 2);
        Assert.Equal(0, Player.transform.position.z, 2);
        Host.RunSeconds(0.5f);
        Assert.False(Respawn.isRespawning);
        Assert.Equal(RigidbodyConstraints.None, Player.GetComponent<Rigidbody>().constraints);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ElsewhereEachFallPutsThePlayerBackAtTheLastCheckpointAfterHalfASecond()
    {
        Dungeon(() =>
        {
            Zone("Checkpoint1", "Checkpoint", new Vector3(-3, 0, 2), new Vector3(3, 0, 0));
            Zone("Checkpoint2", "Checkpoint", new Vector3(-3, 0, 4), new Vector3(3, 0, 0));
            Zone("Spawner", "spawner", new Vector3(0, 0, -10), new Vector3(0, 0, 16));
            // Lies far off the walking path, so the player never enters it.
            Zone("OtherSpawner", "spawner", new Vector3(30, 0, 0), Vector3.zero);
        });
        Host.OpenScene("Dungeon");
        // The walk crosses Checkpoint1 and then Checkpoint2 before reaching the spawner's box, so
        // the expected return point is Checkpoint2 at (−3, 4), the last one touched.
        WalkIn(1.2f);
        Assert.True(Respawn.isRespawning);
        Host.RunSeconds(0.5f);
        Assert.Equal(-3, Player.transform.position.x, 2);
        Assert.Equal(4, Player.transform.position.z, 2);
        Host.RunSeconds(0.6f);
        // z 6 is inside the spawner's box again: the object is at z −10 and the center is offset
        // by 16. After 0.3 s the player is still there, and by 0.6 s it is back at z 4, matching
        // the half-second delay.
        Player.transform.position = new Vector3(0, 0, 6);
        Host.RunSeconds(0.3f);
        Assert.Equal(6, Player.transform.position.z, 2);
        Host.RunSeconds(0.3f);
        Assert.Equal(4, Player.transform.position.z, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLevelEndFadesLoadsTheDungeonAndSpawnPutsThePlayerThere()
    {
        // The Dungeon's Spawn sits at z 40 and is given that scene's fade, which the test later
        // expects to be cleared.
        Dungeon(() => Host.Set(Level.Make("Spawn", null, new Vector3(5, 0, 40)).AddComponent<Spawn>(), "transitionAnimation", fade));
        // Looked up in the current scene's TransitionCanvas before Build, then handed to
        // LoadNextLevel.
        Animator transition = GameObject.Find("TransitionCanvas").transform.GetChild(0).GetComponent<Animator>();
        Host.Build(() =>
        {
            GameObject end = Level.Make("LevelEnd", null, new Vector3(0, 1, 4));
            Level.Box(end, new Vector3(4, 2, 1), default, true);
            Host.Set(end.AddComponent<LoadNextLevel>(), "transitionAnimation", transition);
        });
        WalkIn(1);
        // Right after the walk the fade has begun but the scene is still grotte; the Dungeon is
        // active within the next second.
        Assert.True(transition.GetBool("isFading"));
        Assert.Equal("grotte", SceneManager.GetActiveScene().name);
        Host.RunSeconds(1);
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        Assert.Equal(40, Player.transform.position.z, 2);
        Assert.False(fade.GetBool("isFading"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnOffSpawnLeavesThePlayerAndFadeResetClearsAFade()
    {
        Host.Build(() =>
        {
            GameObject transition = Level.Make("Fade");
            fade = transition.AddComponent<Animator>();
            fade.SetBool("isFading", true);
            transition.AddComponent<fadeReset>();
            Spawn spawn = Level.Make("Spawn", null, new Vector3(5, 0, 40)).AddComponent<Spawn>();
            spawn.on = false;
        });
        // With on set to false, Spawn must leave the player at z 0, while fadeReset clears
        // isFading within one frame.
        Host.RunFrames(1);
        Assert.False(fade.GetBool("isFading"));
        Assert.Equal(0, Player.transform.position.z, 2);
        Assert.Empty(Host.Errors);
    }
}
