/*
 * Tests enemy behaviour on top of the Grotte fixture and supplies the Walk and Strike input
 * helpers that the boss tests share. Enemies are found in the scene or built with Level.BuildEnemy
 * inside Host.Build. The tests advance time through Host and check each enemy's state, target,
 * detection sphere, sounds and the player's health along the patrol, chase, attack, hit, death and
 * removal path. The last tests build a separate BasicEnemyAI wired field by field, with
 * checkpoints, a sight sphere and a TooClose trigger.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = EnemyManager.EnemyState;

public class EnemyTests : Grotte
{
    static EnemyBehavior Enemy { get { return Object.FindObjectOfType<EnemyBehavior>(); } }
    static GameObject Sight(EnemyBehavior e) { return e.transform.Find("DetectionRange").gameObject; }
    /// <summary>
    /// Counts played clips whose names start with the prefix, so numbered variants all count
    /// together.
    /// </summary>
    static int Played(EnemyBehavior e, string clip) { return Host.Played(e.audioSource).Count(c => c.name.StartsWith(clip)); }

    internal static void Walk(KeyCode key, float seconds)
    {
        Host.Hold(key);
        Host.RunSeconds(seconds);
        Host.Release(key);
    }

    internal static void Strike()
    {
        Host.Press(KeyCode.Mouse0);
        // Mouse0 starts a strike; the 0.4 s wait lets it land before the caller asserts.
        Host.RunSeconds(0.4f);
    }

    [Fact]
    public void EnemyPatrolsSpotsChasesStrikesThenFallsToTheSpear()
    {
        EnemyBehavior e = Enemy;
        // The enemy first waits 3.5 s at (4, 0, 20), and by 6 s it walks toward CP1.
        Host.RunSeconds(3.5f);
        Assert.True(e.transform.position == new Vector3(4, 0, 20));
        Host.RunSeconds(2.5f);
        Assert.Equal(S.WALK, e.data.state);
        Assert.Equal("CP1", e.target.name);

        // Walking forward 3 s brings the player into sight; the enemy retargets the player and
        // within 6 s lands one hit, leaving 18.
        Walk(KeyCode.Z, 3);
        Assert.Same(Player.transform, e.target);
        Host.RunSeconds(6);
        Assert.Equal(18, PlayerManager.instance.healthPoint);

        // Position is saved before the strike to show that the hit pushes the enemy away from the
        // player.
        Vector3 at = e.transform.position;
        Strike();
        Assert.Equal(S.HIT, e.data.state);
        // One strike leaves 10 hp, and two more a second apart kill it.
        Assert.Equal(10, e.data.hp);
        Assert.Equal(1, Played(e, "EnemyGrunt"));
        Assert.True(Vector3.Distance(e.transform.position, Player.transform.position) > Vector3.Distance(at, Player.transform.position));
        Host.RunSeconds(0.5f);
        Assert.NotEqual(S.HIT, e.data.state);

        Strike();
        Host.RunSeconds(1);
        Strike();
        Assert.Equal(S.DEAD, e.data.state);
        Assert.Null(e.transform.Find("HitBox"));
        Assert.Equal(1, Played(e, "EnemyDeath"));
        // After death the object remains at 9.5 s and is gone by 10.1 s.
        Host.RunSeconds(9.5f);
        Assert.NotNull(GameObject.Find("Enemy"));
        Host.RunSeconds(0.6f);
        Assert.Null(GameObject.Find("Enemy"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AStrikeMissesAPlayerWhoLeftAndLeavingTheZoneSendsItBackToPatrolUnseeing()
    {
        EnemyBehavior e = Enemy;
        Walk(KeyCode.Z, 2.5f);
        Host.RunSeconds(5.2f);
        Assert.Equal(S.ATTACK, e.data.state);
        // Backing off during the attack makes the second swing miss, so two attack sounds play but
        // health stays 18; leaving the zone sends the enemy idle toward CP2 with its detection
        // sphere off.
        Walk(KeyCode.S, 2);
        Host.RunSeconds(4.5f);
        Assert.Equal(18, PlayerManager.instance.healthPoint);
        Assert.Equal(2, Played(e, "EnemyAttack"));
        Assert.Equal(S.IDLE, e.data.state);
        Assert.Equal("CP2", e.target.name);
        Assert.False(Sight(e).activeSelf);
        // The detection sphere stays off at 7 s and is back by 7.5 s, when the enemy stands within
        // 0.2 of (-4, 0, 20).
        Host.RunSeconds(7);
        Assert.False(Sight(e).activeSelf);
        Host.RunSeconds(0.5f);
        Assert.True(Sight(e).activeSelf);
        Assert.True(Vector3.Distance(e.transform.position, new Vector3(-4, 0, 20)) < 0.2f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnemyTurnsToAPlayerAtItsSideWhileStrikingAndWaiting()
    {
        EnemyBehavior e = Enemy;
        Walk(KeyCode.Z, 2.5f);
        Host.RunSeconds(2.1f);
        // The player is moved 1.5 units to the enemy's side mid-attack; the enemy turns within 60
        // degrees of it while striking and within 1 degree once idle.
        Player.transform.position = e.transform.position + new Vector3(1.5f, 0, 0);
        Host.RunSeconds(0.8f);
        Assert.Equal(S.ATTACK, e.data.state);
        Assert.True(Vector3.Angle(e.transform.forward, Vector3.right) < 60);
        Host.RunSeconds(1);
        Assert.Equal(S.IDLE, e.data.state);
        Assert.True(Vector3.Angle(e.transform.forward, Vector3.right) < 1);
        Assert.Equal(18, PlayerManager.instance.healthPoint);
    }

    [Fact]
    public void AnEnemyStartingWhereNoManagerIsFoundDoesNotHangTheFrame()
    {
        // The enemy gets no manager and EnemyManager is deactivated; RunFrames runs on a task with
        // a 5-second limit, so a frame that never returns fails the test instead of blocking the
        // run.
        Host.Build(() => Level.BuildEnemy(new Vector3(0, 0, -20)).manager = null);
        GameObject.Find("EnemyManager").SetActive(false);
        Assert.True(System.Threading.Tasks.Task.Run(() => Host.RunFrames(2)).Wait(5000));
    }

    [Fact]
    public void AWallHidesThePlayer()
    {
        EnemyBehavior e = null;
        GameObject wall = null;
        Host.Build(() =>
        {
            e = Level.BuildEnemy(new Vector3(0, 0, 7));
            // The cover stands at z 3.5, between the enemy at z 7 and the player; while active the
            // enemy keeps patrolling to CP1, and within two frames of its removal it targets the
            // player.
            wall = Level.Make("Cover", null, new Vector3(0, 1, 3.5f));
            Level.Box(wall, new Vector3(4, 3, 0.5f));
        });
        Host.RunSeconds(1);
        Assert.Equal("CP1", e.target.name);
        wall.SetActive(false);
        Host.RunFrames(2);
        Assert.Same(Player.transform, e.target);
    }

    [Fact]
    public void EachTypeTakesItsRowKeepsItsOwnValuesAndRunsItsExtras()
    {
        EnemyBehavior strong = null, assassin = null, basic = Enemy;
        Host.Build(() =>
        {
            strong = Level.BuildEnemy(new Vector3(30, 0, 0), EnemyManager.EnemyType.STRONG);
            // Values set on data before the first frame must survive the type's row: detection 5
            // and hp 30 stay, while the assassin takes 8 and 15 from its row.
            strong.data.detectionDistance = 5;
            strong.data.hp = 30;
            assassin = Level.BuildEnemy(new Vector3(-12, 0, 0), EnemyManager.EnemyType.ASSASSIN);
        });
        Host.RunFrames(2);
        Assert.Equal(5, Sight(strong).GetComponent<SphereCollider>().radius);
        Assert.Equal(8, Sight(assassin).GetComponent<SphereCollider>().radius);
        Assert.Equal(2, strong.transform.Find("AttackRange").GetComponent<SphereCollider>().radius);
        Assert.Equal(30, strong.data.hp);
        Assert.Equal(15, assassin.data.hp);
        // Assert.Same shows the strong type holds the walk clips of enemySounds entry 2 itself,
        // not a copy.
        Assert.Same(AudioManager.instance.enemySounds[2].walkSounds, strong.data.sounds.walkSounds);
        // IdleIndex starts between 1 and 100 for basic and strong enemies and is -1 by 2.5 s; the
        // assassin moves at 3 until it targets the player, then at 5, with MoveSpeed matching.
        foreach (EnemyBehavior e in new[] { basic, strong }) Assert.InRange(e.animator.GetFloat("IdleIndex"), 1, 100);
        Host.RunSeconds(2.5f);
        foreach (EnemyBehavior e in new[] { basic, strong }) Assert.Equal(-1, e.animator.GetFloat("IdleIndex"));
        Assert.Equal(3, assassin.agent.speed, 3);
        Assert.Equal(3, assassin.animator.GetFloat("MoveSpeed"), 3);
        Walk(KeyCode.Q, 1);
        Host.RunSeconds(2.5f);
        Assert.Same(Player.transform, assassin.target);
        Assert.Equal(5, assassin.agent.speed);
        Assert.Equal(5, assassin.animator.GetFloat("MoveSpeed"));
    }

    /// <summary>
    /// Builds a BasicEnemyAI at (0, 0, 10) with a 5-unit sphere, 4 damage, checkpoints A and B 3
    /// units either side along z, one walk and one attack clip, and a 2-unit TooClose sphere
    /// pointing back at it.
    /// </summary>
    static BasicEnemyAI OldEnemy()
    {
        BasicEnemyAI ai = null;
        Host.Build(() =>
        {
            GameObject go = Level.Make("OldEnemy", null, new Vector3(0, 0, 10));
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<AudioSource>();
            Level.Sphere(go, 5);
            ai = go.AddComponent<BasicEnemyAI>();
            Host.Set(ai, "damage", 4);
            Host.Set(ai, "animator", go.AddComponent<Animator>());
            Host.Set(ai, "checkpoints", new[] { Level.Make("A", null, new Vector3(0, 0, 7)), Level.Make("B", null, new Vector3(0, 0, 13)) });
            ai.sounds = new AudioManager.Sounds { walkSounds = Level.Clips("OldWalk", 1), attackSounds = Level.Clips("OldAttack", 1) };
            Host.Set(Level.Sphere(Level.Make("TooClose", null, go.transform.position), 2).gameObject.AddComponent<TooCloseToEnemy>(), "enemy", go.transform);
        });
        return ai;
    }

    [Fact]
    public void OldEnemyPatrolsSpotsChasesAndStrikes()
    {
        BasicEnemyAI ai = OldEnemy();
        Animator look = ai.GetComponent<Animator>();
        // It waits at A without moving for about 2 s, then heads for B.
        Host.RunSeconds(2);
        Assert.Equal("A", ai.target.name);
        Assert.False(look.GetBool("Move"));
        Host.RunSeconds(3);
        Assert.Equal("B", ai.target.name);
        Assert.True(look.GetBool("Move"));
        Walk(KeyCode.Z, 0.6f);
        // Once the player steps in, the enemy targets the player, closes within 2 units, and
        // within 2 more seconds hits once for 4, leaving 16.
        Host.RunSeconds(5.5f);
        Assert.Same(Player.gameObject, ai.target);
        Assert.True(Vector3.Distance(ai.transform.position, Player.transform.position) < 2);
        Host.RunSeconds(2);
        Assert.Equal(16, PlayerManager.instance.healthPoint);
        Assert.Contains(Host.Played(ai.audioSource), c => c.name == "OldAttack0");
        // Putting the player 35 units away makes the enemy give up: it is back at A within 6 s and
        // heading for B 3 s later.
        Player.transform.position = new Vector3(0, 0, 45);
        Host.RunSeconds(6);
        Assert.Equal("A", ai.target.name);
        Assert.True(Vector3.Distance(ai.transform.position, new Vector3(0, 0, 7)) < 0.2f);
        Host.RunSeconds(3);
        Assert.Equal("B", ai.target.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OldEnemySeesOnlyAheadButFeelsAPlayerTooClose()
    {
        BasicEnemyAI ai = OldEnemy();
        // While it patrols toward B, the player comes within 5 units without being targeted; only
        // a further step into the TooClose sphere makes it target the player.
        Host.RunSeconds(5);
        Walk(KeyCode.Z, 1.8f);
        Host.RunSeconds(0.5f);
        Assert.True(Vector3.Distance(ai.transform.position, Player.transform.position) < 5);
        Assert.Equal("B", ai.target.name);
        Walk(KeyCode.Z, 0.4f);
        Assert.Same(Player.gameObject, ai.target);
    }
}
