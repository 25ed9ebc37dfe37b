/*
 * Checks Controller2 in grotte: the click combo, enemy detection, spear throws, the earth, fire
 * and wind spells with their cooldown icon, the spell belt on Tab, sprinting and falling. It also
 * runs the older movers, with Controller2 switched off where Controller and PlayerComportement3
 * take the keys. A separate class covers picking up a spear in its own grotte. Cast sets
 * activeSpell directly before pressing E, so the spell tests skip the belt. Unity's Vector3 ==
 * compares within a small tolerance, which the exact-looking position checks rely on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Grotte
{
    static Animator Anim { get { return Player.transform.Find("Model").GetComponent<Animator>(); } }
    static Image Cooldown { get { return Host.Get<Image>(Player, "spellCooldownUI"); } }
    static GameObject Belt { get { return GameObject.Find("BeltPivot").transform.GetChild(0).gameObject; } }

    /// <summary>
    /// Holds right mouse for 0.7 s to aim, then clicks, and returns the spear flagged isThrown.
    /// Mouse1 is never released, so the caller stays aiming afterwards.
    /// </summary>
    static Spear Throw()
    {
        Host.Hold(KeyCode.Mouse1);
        Host.RunSeconds(0.7f);
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(1);
        return System.Array.Find(Object.FindObjectsOfType<Spear>(), s => s.isThrown);
    }

    static void Turned(float x, float y, Quaternion rotation)
    {
        // Passes within 0.1 degrees of Euler(x, y, 0), leaving room for float drift.
        Assert.True(Quaternion.Angle(Quaternion.Euler(x, y, 0), rotation) < 0.1f);
    }

    static void Cast(Controller2.ActiveSpell spell)
    {
        // Three frames let the E press be read and the spell spawn.
        Player.activeSpell = spell;
        Host.Press(KeyCode.E);
        Host.RunFrames(3);
    }

    [Fact]
    public void ClicksChainTheComboFacingTheClosestEnemyAndTheArmedSpearHitsIt()
    {
        EnemyBehavior near = null;
        // The added enemy at x 2.5 is 1.5 units from the player at x 4. The count of two includes
        // one other enemy the level already holds.
        Host.Build(() => near = Level.BuildEnemy(new Vector3(2.5f, 0, 17)));
        Player.transform.position = new Vector3(4, 0, 17);
        Host.RunFrames(3);
        Assert.Equal(2, Player.enemiesClose.Count);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.2f);
        Assert.Equal(Controller2.PlayerState.ATTACK, Player.state);
        // The nearest enemy lies toward -x, so the first attack turns the player to Vector3.left.
        // Its hp is still 15 because the hit has not landed yet.
        Assert.True(Player.transform.forward == Vector3.left);
        Assert.Equal(15, near.data.hp);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.2f);
        Assert.True(Anim.GetBool("Attack2"));
        // The first clip's event has armed the spear.
        Assert.Equal(10, near.data.hp);
        Assert.Equal(EnemyManager.EnemyState.HIT, near.data.state);
        Host.RunSeconds(0.5f);
        // The hit takes 5, so hp goes from 15 to 10. It also knocks the enemy from x 2.5 to below
        // 1.5, away from the player, without lifting it.
        Assert.True(near.transform.position.x < 1.5f && near.transform.position.y == 0);
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(2);
        Assert.True(Anim.GetBool("Attack3"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClicksOutsideTheirWindowsChainNothing()
    {
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.2f);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.2f);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.2f);
        // With three clicks 0.2 s apart, only Attack2 is reached, because the third click falls
        // outside the second attack's window.
        Assert.True(Anim.GetBool("Attack2"));
        Assert.False(Anim.GetBool("Attack3"));
        Host.RunSeconds(0.8f);
        // Once the combo runs out both flags clear, and the next click starts over at Attack.
        Assert.False(Anim.GetBool("Attack") || Anim.GetBool("Attack2"));
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(2);
        Assert.True(Anim.GetBool("Attack"));
        Assert.False(Anim.GetBool("Attack2"));
    }

    [Fact]
    public void DetectEnemiesListsABossHitBoxAndDropsWhatLeaves()
    {
        GameObject boss = null;
        Host.Build(() =>
        {
            // A kinematic Rigidbody box tagged BossHitBox, four units ahead, is listed as the only
            // close enemy. Once it is moved to z 12 it is dropped.
            boss = Level.Make("HitBox", null, new Vector3(0, 0, 4));
            boss.tag = "BossHitBox";
            boss.AddComponent<Rigidbody>().isKinematic = true;
            Level.Box(boss, Vector3.one, default, true);
        });
        Host.RunFrames(2);
        Assert.Same(boss, Assert.Single(Player.enemiesClose));
        boss.transform.position = new Vector3(0, 0, 12);
        Host.RunFrames(2);
        Assert.Empty(Player.enemiesClose);
    }

    [Fact]
    public void AThrownSpearSticksInTheWallDissolvesAndTheHeldOneRegenerates()
    {
        Player.transform.position = new Vector3(-6, 0, 25);
        Spear thrown = Throw();
        // The thrown prefab's index follows the active spell: 0 with no spell here, and 2 with
        // FIRE in the next test.
        Assert.Equal("ThrownSpear0(Clone)", thrown.transform.parent.name);
        // The launch velocity is the camera's forward times 30.
        Assert.True(thrown.rb.velocity == Camera.main.transform.forward * 30);
        Assert.False(Player.spearReady);
        Host.RunSeconds(0.5f);
        Vector3 stuck = thrown.transform.position;
        Assert.True(stuck.z > 28.5f);
        Host.RunSeconds(0.5f);
        Assert.True(thrown.transform.position == stuck);
        Assert.True(thrown.GetComponent<MeshRenderer>().material.GetFloat("_DissolveFactor") > 0.4f);
        // Mouse1 is still held from Throw, so the player stays aiming.
        Assert.Equal(Controller2.PlayerState.AIMING, Player.state);
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(2);
        // A click before the spear is back throws nothing: only the held spear and the stuck one
        // exist. The held one is ready again about 1.5 s after the throw, and the stuck one is
        // gone a second later.
        Assert.Equal(2, Object.FindObjectsOfType<Spear>().Length);
        Assert.False(Player.spearReady);
        Host.RunSeconds(0.5f);
        Assert.True(Player.spearReady);
        Host.RunSeconds(1);
        Assert.False(thrown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheSpearThrownForFireHitsTheEnemyAndGoes()
    {
        EnemyBehavior enemy = Object.FindObjectOfType<EnemyBehavior>();
        Player.activeSpell = Controller2.ActiveSpell.FIRE;
        // From z 12 the fire spear reaches the level's enemy within 0.3 s and is gone. It leaves
        // the enemy at 10 hp, in HIT, and pushed beyond z 20.3.
        Player.transform.position = new Vector3(0, 0, 12);
        Spear thrown = Throw();
        Assert.Equal("ThrownSpear2(Clone)", thrown.transform.parent.name);
        Host.RunSeconds(0.3f);
        Assert.False(thrown);
        Assert.Equal(10, enemy.data.hp);
        Assert.Equal(EnemyManager.EnemyState.HIT, enemy.data.state);
        Assert.True(enemy.transform.position.z > 20.3f);
        Host.RunSeconds(1);
        Assert.True(Player.spearReady);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TappingECastsEarthAPillarRisesUnderThePlayerAndTheCooldownFillsTheIcon()
    {
        Cast(Controller2.ActiveSpell.EARTH);
        PillarSpawn pillar = Object.FindObjectOfType<PillarSpawn>();
        // The pillar spawns below ground, under -0.9. In 1.5 s it rises to about 0.63, turns
        // kinematic and lifts the player above 1.6. The icon drains from full to half at 1.5 s and
        // to near empty at 3 s, so the cooldown lasts about three seconds.
        Assert.True(pillar.transform.position.y < -0.9f);
        Assert.True(Cooldown.fillAmount > 0.95f);
        Host.RunSeconds(1.5f);
        Assert.True(pillar.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0.63f, pillar.transform.position.y, 1);
        Assert.True(Player.transform.position.y > 1.6f);
        Assert.Equal(0.5f, Cooldown.fillAmount, 1);
        Host.RunSeconds(1.5f);
        Assert.True(Cooldown.fillAmount < 0.02f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EDuringTheCooldownCastsNothingAndHeldItAimsThePillarWithTheCamera()
    {
        Player.transform.position = new Vector3(-8, 0, 15);
        Cast(Controller2.ActiveSpell.EARTH);
        PillarSpawn first = Object.FindObjectOfType<PillarSpawn>();
        Host.RunSeconds(1);
        // At 1 s this cast is inside the cooldown, so the first pillar survives.
        Cast(Controller2.ActiveSpell.EARTH);
        Assert.True(first);
        Host.RunSeconds(2);
        // By 3 s the cooldown is over. Holding E and then releasing replaces the first pillar with
        // one aimed along the camera, at x -8, above y 2 and past z 29.5.
        Host.Hold(KeyCode.E);
        Host.RunSeconds(0.5f);
        Host.Release(KeyCode.E);
        Host.RunFrames(2);
        Assert.False(first);
        Vector3 at = Object.FindObjectOfType<PillarSpawn>().transform.position;
        Assert.True(at.x == -8 && at.y > 2 && at.z > 29.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AFireBallLightsTheTorchBurnsACrateAndStartsTheCooldown()
    {
        GameObject crate = null;
        Host.Build(() =>
        {
            // The crate is tagged Burnable. The fireball cast from (6, 0, 4) lights the level's
            // torch and sets a Burn effect on the crate within a second. The crate is destroyed
            // three seconds later.
            crate = Level.Make("Crate", null, new Vector3(6.9f, 0.5f, 7.6f));
            crate.tag = "Burnable";
            Level.Box(crate, Vector3.one * 0.5f);
        });
        Player.transform.position = new Vector3(6, 0, 4);
        Cast(Controller2.ActiveSpell.FIRE);
        Assert.True(Cooldown.fillAmount > 0.95f);
        Host.RunSeconds(1);
        TurnOnFire torch = GameObject.Find("Torch").GetComponent<TurnOnFire>();
        Assert.True(torch.isOnFire && torch.fireFX.isPlaying);
        Assert.NotNull(crate.transform.Find("Burn(Clone)"));
        Host.RunSeconds(3);
        Assert.False(crate);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AWindBallCastByThePlayerSetsAWindPivotTurningAndHeldEBringsATornado()
    {
        WindPivot pivot = null;
        AudioSource bridge = null;
        Host.Build(() =>
        {
            GameObject mill = Level.Make("Mill", null, new Vector3(0, 0, 6));
            Level.Box(mill, new Vector3(2, 2, 0.5f));
            mill.AddComponent<AudioSource>();
            bridge = Level.Make("Bridge", null, new Vector3(0, 0, 10)).AddComponent<AudioSource>();
            pivot = mill.AddComponent<WindPivot>();
            // The pivot's bridge array is private, so it is set through Host.Set. Once the wind
            // ball lands, the pivot tilts past 1 degree and the bridge turns and plays a sound.
            Host.Set(pivot, "bridge", new[] { bridge.gameObject });
        });
        Cast(Controller2.ActiveSpell.WIND);
        Host.RunSeconds(1);
        Assert.True(pivot.activatePulse && pivot.transform.eulerAngles.x > 1);
        Assert.True(bridge.transform.eulerAngles.y > 1);
        Assert.NotEmpty(Host.Played(bridge));
        Host.RunSeconds(2);
        // After the three-second cooldown, holding E and releasing it sends a tornado to exactly
        // (0, 1.75, 1).
        Host.Hold(KeyCode.E);
        Host.RunSeconds(0.5f);
        Host.Release(KeyCode.E);
        Host.RunFrames(2);
        Assert.True(GameObject.Find("Tornado(Clone)").transform.position == new Vector3(0, 1.75f, 1));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TabOpensTheBeltAndScrollingToTheDirtSpearSwapsTheSpearAndIcons()
    {
        // Holding Tab shows the belt and slows time to 0.2. One scroll step and 1.1 s of rolling
        // land on the earth spear. Earth uses index 1 of the private spearMaterials and
        // spearMeshes arrays, and the cooldown icon becomes the Earth sprite.
        Host.Hold(KeyCode.Tab);
        Host.RunFrames(1);
        Assert.True(Belt.activeSelf);
        Assert.Equal(0.2f, Time.timeScale);
        Host.Scroll(-1);
        Host.RunSeconds(1.1f);
        Assert.Equal(Controller2.ActiveSpell.EARTH, Player.activeSpell);
        Host.RunFrames(1);
        Assert.Same(Host.Get<Material[]>(Player, "spearMaterials")[1], Player.selectedSpear.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Same(Host.Get<Mesh[]>(Player, "spearMeshes")[1], Player.selectedSpear.GetComponent<MeshFilter>().mesh);
        Assert.Equal("Earth", Cooldown.sprite.name);
        Host.Release(KeyCode.Tab);
        Host.RunFrames(1);
        Assert.False(Belt.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBeltStoppingOnAnythingButASpearSetsNoSpell()
    {
        // Adds a flat box one unit ahead of UICamera. The belt stopping there sets NONE, even
        // though EARTH was active before.
        Host.Build(() => Level.Box(Level.Make("Frame", GameObject.Find("UICamera").transform, Vector3.forward), new Vector3(3, 3, 0.1f)));
        Player.activeSpell = Controller2.ActiveSpell.EARTH;
        Host.Hold(KeyCode.Tab);
        Host.RunFrames(1);
        Host.Scroll(-1);
        Host.RunSeconds(1.1f);
        Assert.Equal(Controller2.ActiveSpell.NONE, Player.activeSpell);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PickingTheStandardSpearDuringTheCooldownLetsThePlayerWalk()
    {
        // Earth's cooldown is still running at 1 s. Two scroll steps reach the standard spear,
        // NONE, and Q then moves the player more than one unit toward -x within 0.5 s.
        Cast(Controller2.ActiveSpell.EARTH);
        Host.RunSeconds(1);
        Host.Hold(KeyCode.Tab);
        Host.RunFrames(1);
        for (int i = 0; i < 2; i++)
        {
            Host.Scroll(-1);
            Host.RunSeconds(1.1f);
        }
        Host.Release(KeyCode.Tab);
        Assert.Equal(Controller2.ActiveSpell.NONE, Player.activeSpell);
        float x = Player.transform.position.x;
        Host.Hold(KeyCode.Q);
        Host.RunSeconds(0.5f);
        Assert.True(Player.transform.position.x < x - 1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShiftSprintsAtTwiceTheSpeedAndOffTheGroundThePlayerFallsThenIdles()
    {
        Host.Hold(KeyCode.LeftShift);
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(1);
        Assert.Equal(Controller2.PlayerState.SPRINT, Player.state);
        // Shift with Z covers more than 8 units in a second, against more than 4 when walking.
        Assert.True(Player.transform.position.z > 8);
        Host.Release(KeyCode.Z);
        Host.Release(KeyCode.LeftShift);
        // Lifted three units, the player is in FALL after 0.3 s and back to IDLE once it lands.
        Player.transform.position += Vector3.up * 3;
        Host.RunSeconds(0.3f);
        Assert.Equal(Controller2.PlayerState.FALL, Player.state);
        Host.RunSeconds(1);
        Assert.Equal(Controller2.PlayerState.IDLE, Player.state);
    }

    [Fact]
    public void ControllerWalksOnZAndItsAttackArmsTheSpear()
    {
        // PlayerScene.Controller disables Controller2 and copies its spear, layer mask, animation
        // and UI fields onto an added Controller.
        Controller old = PlayerScene.Controller(Player);
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(1);
        Assert.Equal(Controller.PlayerState.WALK, old.state);
        Assert.True(old.transform.position.z > 4);
        Host.Release(KeyCode.Z);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(0.8f);
        Spear spear = old.selectedSpear.GetComponent<Spear>();
        Assert.Equal(Controller.PlayerState.ATTACK, old.state);
        // The attack arms the spear by enabling its BoxCollider and playing its trail.
        Assert.True(spear.GetComponent<BoxCollider>().enabled && spear.TrailSpear.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerComportement3DashesOnADoubleTapAndAimsWithActivateOnKeypress()
    {
        PlayerComportement3 p = null;
        // The player is built at (5, 1, 0) with Controller2 off. Two D presses three frames apart
        // make a double tap that dashes with DashDirection 2. The player passes x 7 and is idle
        // after 1.1 s.
        Host.Build(() => p = PlayerScene.Comportement(new Vector3(5, 1, 0)));
        Player.enabled = false;
        Host.RunFrames(2);
        Host.Press(KeyCode.D);
        Host.RunFrames(3);
        Host.Press(KeyCode.D);
        Host.RunFrames(1);
        Assert.Equal(PlayerComportement3.PlayerState.DASH, p.state);
        Animator anim = p.GetComponent<Animator>();
        Assert.True(anim.GetBool("Dash"));
        Assert.Equal(2, anim.GetFloat("DashDirection"));
        Host.RunSeconds(1.1f);
        Assert.Equal(PlayerComportement3.PlayerState.IDLE, p.state);
        Assert.True(p.transform.position.x > 7);
        Host.Hold(KeyCode.Mouse1);
        Host.RunFrames(3);
        Assert.Equal(PlayerComportement3.PlayerState.AIMING, p.state);
        // Holding right mouse sets AIMING, and ActivateOnKeypress reports returnBoosted as true.
        Assert.True(p.activateOnKeypress.returnBoosted());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerComportement3DashEndsItsAttackEFacesTheCameraAndCastsOnceAndMovePlayerReachesItsTarget()
    {
        PlayerComportement3 p = null;
        Host.Build(() => p = PlayerScene.Comportement(new Vector3(20, 1, 0)));
        Player.enabled = false;
        // Borrows Controller2's Spell children so that E has spells to cast. Their sound is
        // counted on Controller2's AudioSource, where exactly one Pillar clip must play.
        p.spells = Player.GetComponentsInChildren<Spell>();
        Host.RunFrames(2);
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(10);
        // Alpha1 is pressed ten frames into the attack. 1.1 s later the player is idle with
        // isAttacking cleared.
        Host.Press(KeyCode.Alpha1);
        Host.RunSeconds(1.1f);
        Assert.Equal(PlayerComportement3.PlayerState.IDLE, p.state);
        Assert.False(p.GetComponent<Animator>().GetBool("isAttacking"));

        Host.FrameStep = 0.04f;
        Host.Press(KeyCode.E);
        Host.RunFrames(3);
        Assert.Single(Host.Played(Player.GetComponent<AudioSource>()), c => c.name == "Pillar");
        Host.Hold(KeyCode.E);
        Host.RunSeconds(0.4f);
        Vector3 ahead = Camera.main.transform.forward;
        ahead.y = 0;
        // While E is held, the body turns to face the camera's forward flattened onto the ground,
        // within one degree.
        Assert.True(Vector3.Angle(ahead, p.transform.forward) < 1);

        // No frame runs before the check, so MovePlayer must reach the target within the call
        // itself.
        p.MovePlayer(Level.Make("Target", null, new Vector3(20, 1, 3)).transform);
        Assert.True(Vector3.Distance(p.transform.position, new Vector3(20, 1, 3)) < 0.1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheOlderLookersTurnOnTheMouseAndPlayerMovementWalksOnW()
    {
        PlayerMovement mover = null;
        PlayerLookAt looker = null;
        MouseLook look = null;
        Host.Build(() =>
        {
            mover = Level.Make("Mover").AddComponent<PlayerMovement>();
            looker = Level.Make("Looker").AddComponent<PlayerLookAt>();
            look = Level.Make("Head", Level.Make("Body").transform).AddComponent<MouseLook>();
            look.playerBody = look.transform.parent;
        });
        // One mouse move of (6, 60) gives each script its own angles after a frame: mover yaw 30,
        // looker (60, 30), body yaw 10 and head pitch -90.
        Host.MoveMouse(6, 60);
        Host.RunFrames(1);
        Turned(0, 30, mover.transform.rotation);
        Turned(60, 30, looker.transform.rotation);
        Turned(0, 10, look.playerBody.rotation);
        Turned(-90, 0, look.transform.localRotation);
        Host.Hold(KeyCode.W);
        // Holding W for a second leaves the mover 10 units from the origin, to one decimal.
        Host.RunSeconds(1);
        Assert.Equal(10, mover.transform.position.magnitude, 1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerPillarRaisesAPillarAtTheFeetOnE()
    {
        Image ui = null;
        Host.Build(() =>
        {
            PlayerPillar p = Level.Make("Caster", null, new Vector3(5, 0, 0)).AddComponent<PlayerPillar>();
            // The pillar is Earth's spellEffect from Controller2. E spawns it below ground at the
            // caster's x of 5 and fills pillarUI.
            Host.Set(p, "pillar", Player.GetComponentInChildren<Earth>().spellEffect);
            Host.Set(p, "pillarUI", ui = p.gameObject.AddComponent<Image>());
        });
        Host.Press(KeyCode.E);
        Host.RunFrames(3);
        Vector3 at = Object.FindObjectOfType<PillarSpawn>().transform.position;
        Assert.True(at.x == 5 && at.y < -0.9f);
        Assert.True(ui.fillAmount > 0.95f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LanceSelectedSwapsLancesOnTheArrows()
    {
        LanceSelected hand = null;
        GameObject[] lances = { Host.Prefab("Lance0"), Host.Prefab("Lance1") };
        // Lance1 is marked with layer 1 so the swap can be told apart: down arrow takes it, and up
        // arrow brings back layer 0.
        lances[1].layer = 1;
        Host.Build(() =>
        {
            hand = Level.Make("Hand").AddComponent<LanceSelected>();
            hand.lances = lances;
            hand.currentLance = Level.Make("Held", hand.transform);
        });
        Host.Press(KeyCode.DownArrow);
        Host.RunFrames(2);
        Assert.Equal(1, hand.currentLance.layer);
        Assert.Same(hand.transform, hand.currentLance.transform.parent);
        Host.Press(KeyCode.UpArrow);
        Host.RunFrames(2);
        Assert.Equal(0, hand.currentLance.layer);
        Assert.Equal("Spear", hand.currentLance.name);
        // Exactly one child named Spear remains under the hand, so each swap replaces the held
        // lance rather than adding one.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Spear" && t.parent == hand.transform);
        Assert.Empty(Host.Errors);
    }
}

/// <summary>
/// Derives from Fresh, not Grotte, because it registers its own grotte before opening it. That
/// grotte hides the belt's DirtSpear slot and adds a collectible.
/// </summary>
public class SpearPickUpTests : Fresh
{
    [Fact]
    public void FPicksUpTheDirtSpearIntoTheBeltWhichTabThenOpens()
    {
        GameObject found = null, slot = null;
        Level.Setup();
        Host.RegisterScene("grotte", () =>
        {
            Level.Build();
            slot = GameObject.Find("BeltPivot").transform.GetChild(0).Find("DirtSpear").gameObject;
            slot.SetActive(false);
            found = Level.Make("DirtSpear", null, new Vector3(0, 1, 3));
            Level.Sphere(found, 1);
            found.AddComponent<MeshFilter>().mesh = new Mesh();
            SpearCollectible c = found.AddComponent<SpearCollectible>();
            c.text = "Dirt spear";
            Host.Set(c, "spearMat", new Material("Dirt"));
        });
        Host.OpenScene("grotte");
        Host.Hold(KeyCode.Tab);
        Host.RunFrames(2);
        // With no spear collected, Tab leaves the belt's first child hidden.
        Assert.False(slot.transform.parent.gameObject.activeSelf);
        Host.Release(KeyCode.Tab);
        Controller2 player = Level.Controller;
        // Standing at z 2.5, close to the collectible at (0, 1, 3), shows its text in SpearPanel.
        player.transform.position = new Vector3(0, 0, 2.5f);
        Host.RunFrames(3);
        Text panel = GameObject.Find("SpearPanel").GetComponentInChildren<Text>();
        Assert.Equal("Dirt spear", panel.text);
        // The mesh is read before F, since the collectible is destroyed on pick-up.
        Mesh mesh = found.GetComponent<MeshFilter>().mesh;
        Host.Press(KeyCode.F);
        Host.RunFrames(2);
        Assert.False(found);
        Assert.True(slot.activeSelf);
        Assert.Same(slot.transform, slot.transform.parent.GetChild(0));
        // The pick-up shows the slot as first child, counts 2 arms, selects EARTH and gives the
        // held spear the collectible's mesh. Tab then opens the belt.
        Assert.Equal(2, GunRoll.nbArms);
        Assert.Equal(Controller2.ActiveSpell.EARTH, player.activeSpell);
        Assert.Same(mesh, player.selectedSpear.GetComponent<MeshFilter>().mesh);
        Host.Hold(KeyCode.Tab);
        Host.RunFrames(1);
        Assert.True(slot.transform.parent.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
