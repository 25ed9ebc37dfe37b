/*
 * Drives the boss fight through the arena that BossArena builds, starting each test from a freshly
 * opened Arena scene. Input goes in through Host, time advances by frames or seconds, and the
 * tests assert on the boss's fields, the player's health, the HUD bar and the active camera.
 * Private boss fields such as paternCount are read with Host.Get. Until polls frame by frame for
 * patterns whose start the test does not control. Walking and striking reuse the EnemyTests
 * helpers, so changing their timings changes these tests too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests : Fresh
{
    public BossTests()
    {
        Level.Setup();
        Host.RegisterScene("Arena", BossArena.Build);
        Host.OpenScene("Arena");
        // Two frames pass before each test so the freshly built objects have updated before
        // anything is read.
        Host.RunFrames(2);
    }

    static BossComportment Boss { get { return UnityEngine.Object.FindObjectOfType<BossComportment>(); } }
    static Transform Player { get { return Level.Controller.transform; } }
    static int Health { get { return PlayerManager.instance.healthPoint; } }
    /// <summary>
    /// The bar's fill is hp over 100: 95 hp shows 0.95 and 5 hp shows 0.05.
    /// </summary>
    static float Fill { get { return GameObject.Find("UI").transform.Find("HUD/BossBar/Fill").GetComponent<Image>().fillAmount; } }
    static void Event(string name) { Host.AnimationEvent(Player.Find("Model").gameObject, name); }
    /// <summary>
    /// Waits at most 600 frames, so a condition that never comes true ends the wait quietly and the
    /// next assertion fails instead of the test hanging.
    /// </summary>
    static void Until(Func<bool> done) { for (int i = 0; i < 600 && !done(); i++) Host.RunFrames(1); }

    [Fact]
    public void EnteringTheArenaStartsTheFightAndTheBossFallsToTheSpearForTheCredits()
    {
        BossComportment b = Boss;
        // At 10 hp two 5-damage strikes finish the boss: the first leaves 5, shown as fill 0.05.
        b.hp = 10;
        Transform grid = GameObject.Find("Grid").transform;
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        // Walking left 1.5 s reaches the gate's trigger. That starts the cinematic: controls off,
        // no main camera, the cinematic camera current, boss music set and played, and the door
        // sound played.
        EnemyTests.Walk(KeyCode.Q, 1.5f);
        Assert.False(Controller2.controllerEnabled);
        Assert.Null(Camera.main);
        Assert.Equal("CinematicCamera", Camera.current.name);
        Assert.Equal("BossMusic", music.clip.name);
        Assert.Contains(Host.Played(music), c => c.name == "BossMusic");
        Assert.Contains(Host.Played(GameObject.Find("BarreauxBoss").GetComponent<AudioSource>()), c => c.name == "SlidingDoor");
        // The cinematic lasts about six seconds: at 5.5 s controls are still off and the grid has
        // dropped to about -2.2, and by 6 s control is back.
        Host.RunSeconds(5.5f);
        Assert.False(Controller2.controllerEnabled);
        Assert.Equal(-2.2f, grid.position.y, 1);
        Host.RunSeconds(0.5f);
        Assert.True(Controller2.controllerEnabled);
        Assert.Same(Camera.main, Camera.current);
        Assert.True(GameObject.Find("UI/HUD/BossBar"));
        Assert.True(b.isAlive);
        Assert.False(b.fightStart);
        Assert.Equal(90, b.transform.eulerAngles.y, 0);

        // Waits for a pattern to start and for the boss to close within 2 units, so the slam
        // sphere the event switches on overlaps the player.
        Until(() => Host.Get<int>(b, "paternCount") != 0);
        Until(() => Vector3.Distance(b.transform.position, Player.position) < 2);
        Event("BossBodySlamT");
        Host.RunFrames(2);
        Event("BossBodySlamF");
        Assert.Equal(14, Health);

        EnemyTests.Strike();
        Assert.Equal(5, b.hp);
        Assert.Equal(0.05f, Fill, 3);
        // The one-second wait lets the player's next strike land as a separate hit.
        Host.RunSeconds(1);
        EnemyTests.Strike();
        Assert.False(b.isAlive);
        Assert.Equal("Death", b.GetComponent<Animator>().playedState);
        Assert.Equal("Boss6", b.GetComponent<AudioSource>().clip.name);
        Assert.True(PlayerManager.instance.win);
        // After the kill the music is silent by 3.5 s and the fade runs by 4.1 s. The scene is
        // still Arena at 9.9 s and is Credit by 10.1 s.
        Host.RunSeconds(3.5f);
        Assert.Equal(0, music.volume);
        Host.RunSeconds(0.6f);
        Assert.True(GameObject.Find("Transition").GetComponent<Animator>().GetBool("isFading"));
        Host.RunSeconds(5.8f);
        Assert.Equal("Arena", SceneManager.GetActiveScene().name);
        Host.RunSeconds(0.2f);
        Assert.Equal("Credit", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Walks into the gate trigger and waits out the six-second cinematic, so the returned boss is
    /// fighting and the player has control.
    /// </summary>
    static BossComportment Enter()
    {
        EnemyTests.Walk(KeyCode.Q, 1.5f);
        Host.RunSeconds(6);
        return Boss;
    }

    [Fact]
    public void RecoveryHoldsTheBossEachHitRestartsItAndTheThirdEndsIt()
    {
        BossComportment b = Enter();
        Until(() => Host.Get<int>(b, "paternCount") != 0);
        // Waits for a pattern to end, which puts the boss in recovery with fightStart false, then
        // puts the player 1.5 units beside it, within strike reach.
        Until(() => !b.fightStart);
        Player.position = b.transform.position + new Vector3(1.5f, 0, 0);
        Vector3 at = b.transform.position;
        Host.RunSeconds(1);
        EnemyTests.Strike();
        Host.RunSeconds(1);
        EnemyTests.Strike();
        // Each of the first two strikes restarts recovery, so the boss stays still and out of
        // fight for 150 more frames; the third ends recovery at once.
        for (int i = 0; i < 150; i++, Host.RunFrames(1)) Assert.False(b.fightStart);
        Assert.True(b.transform.position == at);
        EnemyTests.Strike();
        Assert.True(b.fightStart);
        // Three 5-damage strikes leaving 85 show the boss starts this test at 100 hp.
        Assert.Equal(85, b.hp);
    }

    [Fact]
    public void EachAttackStartsWithinItsReachStrikesOnceAndEndsInRecovery()
    {
        BossComportment b = Enter();
        // reach[n] is the distance at which pattern n should start, and pace[n] multiplies the
        // base agent speed 3.5 during it; index 0 is unused because paternCount 0 means no
        // pattern. Example: pattern 2 starts 6.8 to 7 units away at speed 24.5.
        float[] reach = { 0, 2.5f, 7, 10 }, pace = { 0, 1, 6, 5 };
        int seen = 0;
        // seen gathers one bit per pattern; 14 is bits 1, 2 and 3 (2 + 4 + 8), so the loop stops
        // once all three have run, or after 50 rounds.
        for (int i = 0; i < 50 && seen != 14; i++)
        {
            Until(() => b.fightStart);
            // The player is put 12 units away on the side toward x = -10, far enough that every
            // pattern's reach must be closed before it starts.
            Player.position = b.transform.position + new Vector3(b.transform.position.x > -10 ? -12 : 12, 0, 0);
            // Health is reset each round so only this round counts: the pattern-1 weapon swing
            // leaves 17 and the others leave 20.
            PlayerManager.instance.healthPoint = 20;
            Until(() => Host.Get<int>(b, "paternCount") != 0);
            int n = Host.Get<int>(b, "paternCount");
            Vector3 d = b.transform.position - Player.position;
            d.y = 0;
            Assert.InRange(d.magnitude, reach[n] - 0.2f, reach[n]);
            // Speed is read a frame after the pattern starts, once the boss has applied its pace.
            Host.RunFrames(1);
            Assert.Equal(3.5f * pace[n], b.agent.speed, 3);
            Assert.Equal(n == 1, b.transform.Find("Weapon").GetComponent<BoxCollider>().enabled);
            Until(() => !b.fightStart);
            Assert.Equal(3.5f, b.agent.speed);
            Assert.False(b.transform.Find("Weapon").GetComponent<BoxCollider>().enabled);
            Assert.Equal(n == 1 ? 17 : 20, Health);
            seen |= 1 << n;
        }
        Assert.Equal(14, seen);
    }

    [Fact]
    public void BossEventsSlamOncePerEnableShakeTheGroundAndSound()
    {
        BossComportment b = Boss;
        AudioSource voice = b.GetComponent<AudioSource>();
        Vector3 near = b.transform.position + new Vector3(2, 0, 0);
        Player.position = near;
        Event("BossBodySlamT");
        Host.RunFrames(2);
        Assert.Equal(17, Health);
        Player.position = near + new Vector3(0, 0, 10);
        Host.RunSeconds(1.2f);
        Player.position = near;
        Host.RunFrames(2);
        Assert.Equal(17, Health);
        Event("BossBodySlamF");
        Host.RunFrames(2);
        Event("BossBodySlamT");
        Host.RunFrames(2);
        Assert.Equal(14, Health);

        Event("PlayWaveBossFX");
        Assert.True(GameObject.Find("SeismeFX(Clone)").transform.position == b.transform.position);
        Event("PlaySoundJumpBoss");
        Assert.Equal("Boss0", voice.clip.name);
        Event("PlaySoundAttackBoss");
        Assert.Contains(voice.clip.name, new[] { "Boss1", "Boss2" });
        Event("PlaySoundHitBoss");
        Assert.Contains(voice.clip.name, new[] { "Boss3", "Boss4", "Boss5" });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AThrownSpearWoundsTheBossAndTheHeldOneComesBack()
    {
        BossComportment b = Boss;
        Player.position = b.transform.position + new Vector3(0, 0, -8);
        Host.Hold(KeyCode.Mouse1);
        Host.RunSeconds(0.7f);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.5f);
        Host.Release(KeyCode.Mouse1);
        Assert.Equal(95, b.hp);
        Assert.True(b.gotHit);
        Assert.Equal(0.95f, Fill, 3);
        Assert.Null(GameObject.Find("ThrownSpear0(Clone)"));
        Host.RunSeconds(1);
        Assert.True(Level.Controller.spearReady);
        Assert.Empty(Host.Errors);
    }
}
