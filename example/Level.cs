// The host's part: the level "grotte" built in code the way the game's scene holds it, with
// blank placeholders for the meshes, materials, sprites and sounds the inspector would give.
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// The four layer numbers that ground, walls, the player's body and enemies are put on. Program
    /// calls Setup before opening the scene, so these names exist by the time BuildPlayer looks up
    /// the Ground and Wall layers by name.
    /// </summary>
    public const int PlayerLayer = 8, GroundLayer = 9, WallLayer = 10, EnemyLayer = 11;

    // The project's layer names and the scenes the game loads.
    public static void Setup()
    {
        Host.NameLayer(PlayerLayer, "Player");
        Host.NameLayer(GroundLayer, "Ground");
        Host.NameLayer(WallLayer, "Wall");
        Host.NameLayer(EnemyLayer, "Enemy");
        // Registers Build under the scene name "grotte", so opening that scene runs Build.
        Host.RegisterScene("grotte", Build);
    }

    // What the scene wires to each button's click, in the order they are built (later ones lie on top).
    public static readonly List<(Button button, System.Action click)> Clicks = new List<(Button, System.Action)>();

    /// <summary>
    /// Adds a Button to the object and records it with its action. Program's button lookup walks
    /// Clicks from first to last and keeps the last shown match, so the order of Wire calls decides
    /// which of several same-named buttons is reached. For example, "Quit" is wired under GameOver,
    /// then under Menu, then under the Options tabs; if Menu and Options are both shown, click:Quit
    /// reaches the Options' Quit.
    /// </summary>
    static void Wire(GameObject go, System.Action click)
    {
        // The list keeps the Button component itself, so the lookup can test whether it is still
        // there, active, enabled and interactable at click time.
        Clicks.Add((go.AddComponent<Button>(), click));
    }

    /// <summary>
    /// Looks the root up by name on every call. Both properties expect the player to have been
    /// built; Controller goes from the root to its "3rdPersonController" child.
    /// </summary>
    public static GameObject Player { get { return GameObject.Find("Player"); } }
    public static Controller2 Controller { get { return Player.transform.Find("3rdPersonController").GetComponent<Controller2>(); } }

    /// <summary>
    /// SetParent with false keeps the local values, and position is then set as localPosition. For
    /// a child, it is an offset from the parent: the torch's Flame at (0, 2, 0) under a torch at
    /// (6, 0, 8) sits at (6, 2, 8). For a root object, it is the world position.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Everything made under an inactive object is inactive in the hierarchy too. GameObject.Find
    /// does not see it until something activates it, which Program's report of open panels relies
    /// on.
    /// </summary>
    public static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Box colliders default to solid and centred on the object, unlike Sphere below.
    /// </summary>
    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Sphere colliders default to triggers, the opposite of Box.
    /// </summary>
    public static SphereCollider Sphere(GameObject go, float radius, bool trigger = true)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = trigger;
        return sphere;
    }

    /// <summary>
    /// Each clip is 22050 frames at 44100 Hz with one channel: half a second long.
    /// </summary>
    public static AudioClip Clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }
    /// <summary>
    /// Names get their index appended: Clips("Jump", 2) gives clips named "Jump0" and "Jump1". A
    /// count of 0 gives an empty array.
    /// </summary>
    public static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = Clip(name + i);
        return clips;
    }

    /// <summary>
    /// The default text is empty. Program only reports story and spear-panel text longer than one
    /// character, so these stay out of its output.
    /// </summary>
    public static Text TextOf(GameObject go, string text = "")
    {
        Text t = go.AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A spot of fire, as the prefabs' effects are.
    public static GameObject Effect(string name)
    {
        // Takes the object Host.Prefab returns for the name and adds a ParticleSystem to it.
        GameObject fx = Host.Prefab(name);
        fx.AddComponent<ParticleSystem>();
        return fx;
    }

    /// <summary>
    /// Builds in dependency order. The UI comes before the player, which needs its images, text and
    /// game-over panel. The player comes before the camera follow, the belt and the audio, which
    /// all need its body or spear. The event system is made last.
    /// </summary>
    public static void Build()
    {
        // Emptied first, so a rebuild of the scene does not keep the previous build's buttons in
        // the lookup.
        Clicks.Clear();
        // A 1-high box whose centre is at y = -0.5 puts the ground's top face at y = 0, over a 200
        // by 200 square.
        Make("Ground", null, new Vector3(0, -0.5f, 0)).layer = GroundLayer;
        Box(GameObject.Find("Ground"), new Vector3(200, 1, 200));
        // The wall stands on the ground from y = 0 to 6, 20 wide and 1 thick, across z = 30.
        GameObject wall = Make("Wall", null, new Vector3(0, 3, 30));
        wall.layer = WallLayer;
        Box(wall, new Vector3(20, 6, 1));

        // Camera.main returns the first active object tagged "MainCamera" with an enabled Camera,
        // so the tag and the component are both needed.
        GameObject cameraObject = Make("MainCamera", null, new Vector3(0, 2, -5));
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CinemachineBrain>();
        // The player's sound source rides on the camera; BuildAudio hands it to the AudioManager.
        AudioSource playerSoundSource = Make("PlayerSoundSource", cameraObject.transform).AddComponent<AudioSource>();

        GameObject ui = BuildUI(out Image spellUI, out Image cooldownUI, out Text potionText, out GameObject gameOver);
        GameObject player = BuildPlayer(ui, spellUI, cooldownUI, potionText, gameOver);
        // The camera follows the moving body, not the root "Player" object.
        GameObject controller = player.transform.Find("3rdPersonController").gameObject;
        cameraObject.AddComponent<VirtualCamera>().follow = controller.transform;
        BuildBelt(controller.transform.Find("Spear").gameObject);
        BuildAudio(controller, playerSoundSource);

        GameObject transition = Make("TransitionCanvas");
        Make("Transition", transition.transform).AddComponent<Animator>();

        BuildUsables();
        // One basic enemy ten units in front of the wall, with its patrol points four units to
        // either side.
        BuildEnemy(new Vector3(0, 0, 20));

        // The tag string "Torche" is used exactly as spelled. The box is 2 high with its centre at
        // y = 1, so it spans from the ground to y = 2, where the flame sits.
        GameObject torch = Make("Torch", null, new Vector3(6, 0, 8));
        torch.tag = "Torche";
        Box(torch, new Vector3(0.5f, 2, 0.5f), new Vector3(0, 1, 0));
        torch.AddComponent<AudioSource>();
        TurnOnFire fire = torch.AddComponent<TurnOnFire>();
        // An empty array, not null, for the torch's list of other fires.
        fire.otherFires = new TurnOnFire[0];
        fire.fireFX = Make("Flame", torch.transform, new Vector3(0, 2, 0)).AddComponent<ParticleSystem>();

        Make("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// Returns the UI root and hands back, through the out parameters, the pieces BuildPlayer
    /// passes to the controller and the player manager.
    /// </summary>
    static GameObject BuildUI(out Image spellUI, out Image cooldownUI, out Text potionText, out GameObject gameOverObject)
    {
        GameObject ui = Make("UI");
        GameObject hud = Make("HUD", ui.transform);
        GameObject hearts = Make("Hearts", hud.transform);
        var heartImgs = new Image[5];
        // Five heart images, named Heart0 to Heart4, handed to the HeatlhManager on their parent.
        for (int i = 0; i < heartImgs.Length; i++) heartImgs[i] = Make("Heart" + i, hearts.transform).AddComponent<Image>();
        Host.Set(hearts.AddComponent<HeatlhManager>(), "heartImgs", heartImgs);
        potionText = TextOf(Make("PotionText", hud.transform), "0");
        spellUI = Make("SpellIcon", hud.transform).AddComponent<Image>();
        cooldownUI = Make("Cooldown", hud.transform).AddComponent<Image>();
        // The cooldown overlay starts with no fill.
        cooldownUI.fillAmount = 0;
        // Boss bar and story text start inactive, so the Find calls in Program's report ignore
        // them until they are shown.
        GameObject bossBar = Inactive("BossBar", hud.transform);
        Make("Fill", bossBar.transform).AddComponent<Image>();
        GameObject storyUI = Inactive("StoryUI", hud.transform);
        TextOf(Make("Text", storyUI.transform));

        // The game-over panel starts inactive. Its fade image is white with alpha 0, so it starts
        // fully transparent.
        gameOverObject = Inactive("GameOver", ui.transform);
        Image fade = Make("Fade", gameOverObject.transform).AddComponent<Image>();
        fade.color = new Color(1, 1, 1, 0);
        GameOver gameOver = gameOverObject.AddComponent<GameOver>();
        // Continue and Quit are themselves inactive inside the inactive panel, so the click lookup
        // cannot reach them until both they and the panel are activated.
        Wire(Inactive("Continue", gameOverObject.transform), gameOver.Continue);
        Wire(Inactive("Quit", gameOverObject.transform), gameOver.Quit);
        Host.Set(gameOver, "fade", fade);
        Host.Set(gameOver, "UI", hud);

        // A grey template module with a Text child, given to the Usables list so it can build its
        // prompts from it.
        GameObject module = Host.Prefab("UsableModule");
        module.AddComponent<Image>().color = Color.grey;
        TextOf(Make("Text", module.transform));
        Host.Set(Make("Usables", ui.transform).AddComponent<Usable_UI>(), "module", module);

        // Before the Menu: its Update must run first, or the Escape that closes the Menu reopens it.
        UseInteraction use = Make("UseInteraction", ui.transform).AddComponent<UseInteraction>();
        // Menu and Options both start closed.
        GameObject menu = Inactive("Menu", ui.transform);
        GameObject options = Inactive("Options", ui.transform);
        Menu menuScript = menu.AddComponent<Menu>();
        Host.Set(menuScript, "optionsGO", options);
        Wire(Make("Play", menu.transform), menuScript.Play);
        Wire(Make("Options", menu.transform), menuScript.Options);
        Wire(Make("Quit", menu.transform), menuScript.Quit);
        Options optionsScript = options.AddComponent<Options>();
        // The mixer is created with the group names Master, Music, Player, Enemy and SFX.
        optionsScript.audioMixer = new AudioMixer("Master", "Music", "Player", "Enemy", "SFX");
        GameObject tabs = Make("Tabs", options.transform);
        // Tab 1 is the sound page and tab 2 the controls page.
        Wire(Make("SoundTab", tabs.transform), () => optionsScript.Tab(1));
        Wire(Make("ControlsTab", tabs.transform), () => optionsScript.Tab(2));
        Wire(Make("Quit", tabs.transform), optionsScript.Quit);
        // The same order as the step names below: index 0 (MASTER) goes to MainVolume, and index 3
        // (SFX) to SFXVolume.
        System.Action<float>[] volumes = { optionsScript.MainVolume, optionsScript.MusicVolume, optionsScript.CharactersVolume, optionsScript.SFXVolume };
        GameObject sound = Make("Sound", options.transform);
        string[] steps = { "MASTER", "MUSIC", "CHARACTER", "SFX" };
        for (int i = 0; i < steps.Length; i++)
        {
            GameObject step = Make(steps[i] + "Step", sound.transform);
            step.AddComponent<Image>();
            VolumeButtonColor color = step.AddComponent<VolumeButtonColor>();
            // The loop index is cast into the enum, so index 2 gives the enum's third value.
            Host.Set(color, "type", (VolumeButtonColor.audioEnum)i);
            Host.Set(color, "value", -20f);
            // Copied into a local inside the loop body. A lambda that captured i would share one
            // variable that ends at 4, and every click would then index past the end of volumes.
            System.Action<float> volume = volumes[i];
            // Each step's click sets its volume to -20, the same value the step's colour component
            // is given.
            Wire(step, () => volume(-20f));
        }
        // The controls page holds only the jump key, whose click starts rebinding JUMP.
        GameObject controls = Inactive("Controls", options.transform);
        GameObject jumpKey = Make("JumpKey", controls.transform);
        jumpKey.AddComponent<Image>();
        TextOf(Make("Text", jumpKey.transform));
        ChangeControls change = jumpKey.AddComponent<ChangeControls>();
        Host.Set(change, "controlAssigned", ChangeControls.ControlList.JUMP);
        Wire(jumpKey, change.activeChange);

        // UseInteraction gets the menu to open and the potion count text.
        Host.Set(use, "menu", menu);
        Host.Set(use, "potionUI", potionText);
        return ui;
    }

    /// <summary>
    /// The player is a root with a detection sphere and a camera target, plus the
    /// "3rdPersonController" body that carries the physics, the model, the spear, the spells and
    /// the controller. Only the root gets the PlayerManager.
    /// </summary>
    static GameObject BuildPlayer(GameObject ui, Image spellUI, Image cooldownUI, Text potionText, GameObject gameOver)
    {
        GameObject player = Make("Player");
        GameObject detect = Make("DetectEnemies", player.transform);
        detect.tag = "AimZone";
        // Layer 2 is Unity's built-in Ignore Raycast layer, so this 6-radius trigger sphere is
        // skipped by raycasts.
        detect.layer = 2;
        Sphere(detect, 6);
        Make("CameraTarget", player.transform, new Vector3(0, 1.5f, 0));

        GameObject body = Make("3rdPersonController", player.transform);
        // Enemies and Program's report test a target with CompareTag("Player"), which matches this
        // body, not the root.
        body.tag = "Player";
        body.layer = PlayerLayer;
        body.AddComponent<Rigidbody>();
        // A 0.6 by 1.8 by 0.6 box with its centre 0.9 up, so its bottom is at the body's origin.
        Box(body, new Vector3(0.6f, 1.8f, 0.6f), new Vector3(0, 0.9f, 0));
        body.AddComponent<AudioSource>();
        Host.Set(detect.AddComponent<DetectEnemies>(), "player", body);

        GameObject model = Make("Model", body.transform);
        Animator animator = model.AddComponent<Animator>();
        model.AddComponent<EventFunctions>();
        // The attack clips arm the spear a moment after they start.
        Host.ClipEvent(animator, "Attack", "CallCanDamage", 0.3f);
        // Attack2 arms the spear sooner, at 0.2 instead of 0.3.
        Host.ClipEvent(animator, "Attack2", "CallCanDamage", 0.2f);
        Host.ClipEvent(animator, "Attack3", "CallCanDamage", 0.3f);

        // Meshes and materials are indexed by spear kind, with 0 the standard spear. Sprites run
        // None, Earth, Wind, Fire.
        var meshes = new[] { new Mesh(), new Mesh(), new Mesh(), new Mesh() };
        var materials = new[] { new Material("Standard"), new Material("Dirt"), new Material("Fire"), new Material("Air") };
        var sprites = new[] { new Sprite("None"), new Sprite("Earth"), new Sprite("Wind"), new Sprite("Fire") };

        GameObject spear = Make("Spear", body.transform, new Vector3(0.4f, 1.2f, 0.3f));
        spear.tag = "Spear";
        // The held spear's trigger reaches 1.6 forward from its pivot (centre 0.8). It and the
        // renderer start disabled.
        BoxCollider spearBox = Box(spear, new Vector3(0.2f, 0.2f, 1.6f), new Vector3(0, 0, 0.8f), true);
        spearBox.enabled = false;
        MeshRenderer spearRenderer = spear.AddComponent<MeshRenderer>();
        spearRenderer.enabled = false;
        spearRenderer.sharedMaterial = materials[0];
        spear.AddComponent<MeshFilter>().mesh = meshes[0];
        Spear held = spear.AddComponent<Spear>();
        // Trail and effects are armed here; the same routine arms each thrown spear.
        ArmSpear(held);
        held.spearOriginal = spear;
        held.WaveAttack = Make("Wave", spear.transform).AddComponent<ParticleSystem>();
        held.SpearAttack = Make("Slash", spear.transform).AddComponent<ParticleSystem>();

        var spearToThrow = new GameObject[4];
        // One thrown-spear object for each mesh and material pair, four in all.
        for (int i = 0; i < 4; i++) spearToThrow[i] = ThrownSpear("ThrownSpear" + i, meshes[i], materials[i]);

        GameObject spells = Make("Spells", body.transform);
        Earth earth = Make("Earth", spells.transform).AddComponent<Earth>();
        earth.spellEffect = Pillar();
        Wind wind = Make("Wind", spells.transform).AddComponent<Wind>();
        wind.spellEffect = WindBallPrefab();
        GameObject tornado = Effect("Tornado");
        Host.Set(wind, "longSpellEffect", tornado);
        Fire fire = Make("Fire", spells.transform).AddComponent<Fire>();
        fire.spellEffect = FireBallPrefab();

        GameObject shot = Make("SpawnPointShot", body.transform, new Vector3(0.3f, 1.5f, 0.8f));
        // Step rays sit 0.35 ahead of the body, 0.05 past the front of its 0.6-deep box, one 0.5
        // up and one at 0.05.
        GameObject upper = Make("StepRayUpper", body.transform, new Vector3(0, 0.5f, 0.35f));
        GameObject lower = Make("StepRayLower", body.transform, new Vector3(0, 0.05f, 0.35f));

        Controller2 controller = body.AddComponent<Controller2>();
        // With the layers named in Setup, this is bit 9 plus bit 10: 512 + 1024 = 1536.
        Host.Set(controller, "layerMask", (LayerMask)LayerMask.GetMask("Ground", "Wall"));
        Host.Set(controller, "selectedSpear", spear);
        Host.Set(controller, "spawnPointShot", shot);
        Host.Set(controller, "playerAnim", animator);
        Host.Set(controller, "stepRayUpper", upper);
        Host.Set(controller, "stepRayLower", lower);
        Host.Set(controller, "activeSpell", Controller2.ActiveSpell.NONE);
        Host.Set(controller, "spellUI", spellUI);
        Host.Set(controller, "spellCooldownUI", cooldownUI);
        Host.Set(controller, "spearMeshes", meshes);
        Host.Set(controller, "spearMaterials", materials);
        Host.Set(controller, "spearToThrow", spearToThrow);
        Host.Set(controller, "spellSprites", sprites);
        // The held spear gets a reference back to the controller.
        held.controller = controller;

        PlayerManager manager = player.AddComponent<PlayerManager>();
        // Sets 20 as the player manager's healthPoint.
        manager.healthPoint = 20;
        manager.spellIcons = sprites;
        manager.HealFX = Effect("HealFX");
        Host.Set(manager, "gameOverObject", gameOver);
        Host.Set(manager, "UI", ui);
        Host.Set(manager, "potionText", potionText);
        Host.Set(manager, "material", new Material("Player"));
        Host.Set(manager, "spellUI", spellUI);
        Host.Set(manager, "cooldownUI", cooldownUI);
        return player;
    }

    /// <summary>
    /// Used for the held spear and each thrown spear, so every Spear gets its own trail, impact and
    /// hit effects.
    /// </summary>
    static void ArmSpear(Spear spear)
    {
        spear.TrailSpear = Make("Trail", spear.transform).AddComponent<ParticleSystem>();
        spear.ImpactFX = Effect("ImpactFX");
        Host.Set(spear, "HitFX", Effect("HitFX"));
    }

    // The spear that flies: a root whose first child holds the Spear.
    static GameObject ThrownSpear(string name, Mesh mesh, Material material)
    {
        // The root comes from Host.Prefab under the given name; its first child holds the Spear.
        GameObject root = Host.Prefab(name);
        GameObject spear = Make("Spear", root.transform);
        // Unlike the held spear, this trigger is centred on the spear.
        Box(spear, new Vector3(0.2f, 0.2f, 1.6f), default, true);
        spear.AddComponent<MeshRenderer>().sharedMaterial = material;
        spear.AddComponent<MeshFilter>().mesh = mesh;
        ArmSpear(spear.AddComponent<Spear>());
        return root;
    }

    static GameObject Pillar()
    {
        GameObject pillar = Host.Prefab("Pillar");
        // On the ground layer, so the controller's Ground and Wall mask includes pillars.
        pillar.layer = GroundLayer;
        Rigidbody body = pillar.AddComponent<Rigidbody>();
        body.useGravity = false;
        // With gravity off and all motion frozen, the pillar stays where it is spawned.
        body.constraints = RigidbodyConstraints.FreezeAll;
        Box(pillar, new Vector3(1, 2, 1));
        pillar.AddComponent<PillarSpawn>();
        return pillar;
    }

    static GameObject WindBallPrefab()
    {
        GameObject ball = Host.Prefab("WindBall");
        ball.AddComponent<Rigidbody>().useGravity = false;
        // A 0.4 trigger sphere with gravity off, so WindBall's OnTriggerEnter sees mills and doors
        // while the ball keeps its set velocity.
        Sphere(ball, 0.4f);
        ball.AddComponent<WindBall>();
        return ball;
    }

    static GameObject FireBallPrefab()
    {
        GameObject ball = Host.Prefab("FireBall");
        ball.AddComponent<Rigidbody>().useGravity = false;
        // The fire ball is solid (not a trigger), with radius 0.3.
        Sphere(ball, 0.3f, false);
        ball.AddComponent<MeshRenderer>();
        Make("Flames", ball.transform).AddComponent<ParticleSystem>();
        Host.Set(ball.AddComponent<FireBall>(), "burnParticles", Effect("Burn"));
        return ball;
    }

    static void BuildBelt(GameObject playerSpear)
    {
        // Belt, panel and crosshair sit at x = 1000, far from the level. The belt camera at z = -5
        // looks along +z at the pivot, 5 units ahead.
        GameObject uiCamera = Make("UICamera", null, new Vector3(1000, 0, -5));
        Camera beltCamera = uiCamera.AddComponent<Camera>();
        GameObject overlay = Make("Overlay", uiCamera.transform);
        GameObject mask = Inactive("Mask", overlay.transform);
        Make("Crosshair", overlay.transform).AddComponent<Image>();
        GameObject panel = Make("SpearPanel", overlay.transform);
        TextOf(Make("Text", panel.transform));

        GameObject pivot = Make("BeltPivot", null, new Vector3(1000, 0, 0));
        GameObject belt = Inactive("Belt", pivot.transform);
        string[] names = { "StandardSpear", "DirtSpear", "FireSpear", "AirSpear" };
        for (int i = 0; i < names.Length; i++)
        {
            string n = names[i];
            GameObject slot = Make(n, belt.transform);
            // Kinematic, so the slots do not fall or get pushed by physics.
            slot.AddComponent<Rigidbody>().isKinematic = true;
            Inactive("Text", slot.transform);
            // The box sits 1.5 out from the slot along the slot's forward axis.
            Box(Make("Mesh", slot.transform), new Vector3(0.5f, 2, 0.3f), new Vector3(0, 0, 1.5f));
            // The standard and the dirt spear are on the belt, the first one in front.
            slot.transform.localRotation = Quaternion.Euler(0, 180 * i + 180, 0);
            // Slot i is turned 180·i + 180 degrees: 180, 360, 540 and 720. Slots 0 and 2 therefore
            // face one way, and slots 1 and 3 the other. Only slots 0 and 1 (standard and dirt)
            // start active.
            slot.SetActive(i < 2);
        }
        // GunRoll sits on the pivot with the held spear and the belt camera; UIManager on the
        // overlay gets the belt and the mask.
        GunRoll roll = pivot.AddComponent<GunRoll>();
        Host.Set(roll, "playerSpear", playerSpear);
        Host.Set(roll, "UICamera", beltCamera);

        UIManager manager = overlay.AddComponent<UIManager>();
        Host.Set(manager, "gunBelt", belt);
        Host.Set(manager, "mask", mask);
    }

    static void BuildAudio(GameObject player, AudioSource playerSoundSource)
    {
        // The player object handed in here is the controller body, not the root.
        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        Host.Set(audio, "playerObject", player);
        audio.playerSoundSource = playerSoundSource;
        audio.dungeonTheme = Clip("DungeonTheme");
        audio.fXSounds = new AudioManager.FXSounds
        {
            beltOpenSound = Clip("BeltOpen"), beltCloseSound = Clip("BeltClose"), beltRotatingSound = Clip("BeltRotating"),
            pickUpSpearSound = Clip("PickUpSpear"), pickUpPotionSound = Clip("PickUpPotion"), pickUpHerbSound = Clip("PickUpHerb"),
            interractRockButton = Clips("RockButton", 2), pressurePlateSound = Clip("PressurePlate"), interractPaperSound = Clips("Paper", 2),
            pauseMenuOpenSound = Clip("PauseOpen"), pauseMenuCloseSound = Clip("PauseClose")
        };
        audio.playerSounds = new AudioManager.PlayerSounds
        {
            plouf = Clip("Plouf"), attackSounds = Clips("Attack", 2), deathSounds = Clips("Death", 2),
            jumpSounds = Clips("Jump", 2), footSteps = Clips("Footstep", 3), hitSounds = Clips("Hit", 2)
        };
        // Five enemy sound sets, the same count as the enemy data in Enemies.
        audio.enemySounds = new AudioManager.Sounds[5];
        for (int i = 0; i < audio.enemySounds.Length; i++)
            audio.enemySounds[i] = new AudioManager.Sounds { walkSounds = Clips("EnemyWalk", 2), attackSounds = Clips("EnemyAttack", 2), gruntSounds = Clips("EnemyGrunt", 2), deathSounds = Clips("EnemyDeath", 2) };
        audio.tornado = Clip("Tornado");
        audio.windBall = Clips("WindBall", 2);
        audio.fireBall = Clip("FireBall");
        audio.pillarSound = Clip("Pillar");
        audio.turbine = Clip("Turbine");
        audio.creaks = Clips("Creak", 2);
        audio.fireSounds = Clips("Fire", 2);
        audio.rollingBall = Clip("RollingBall");
        audio.pressureTileSound = Clip("PressureTile");
        audio.slidingDoorSound = Clip("SlidingDoor");
        audio.OpenChest = Clip("OpenChest");
        audio.TakePotion = Clip("TakePotion");
    }

    /// <summary>
    /// Each call makes a new potion object, tagged as a trigger zone with a 1.2 sphere.
    /// </summary>
    public static GameObject PotionPrefab()
    {
        GameObject potion = Host.Prefab("Potion");
        potion.tag = "TriggerZone";
        Sphere(potion, 1.2f);
        potion.AddComponent<Potion>();
        return potion;
    }

    static void BuildUsables()
    {
        GameObject potion = Object.Instantiate(PotionPrefab(), new Vector3(3, 0, 3), Quaternion.identity);
        // Renamed after Instantiate, which gives the copy a "(Clone)" suffix.
        potion.name = "Potion";
        GameObject grass = Make("HealGrass", null, new Vector3(-3, 0, 3));
        grass.tag = "TriggerZone";
        Sphere(grass, 1.2f);
        grass.AddComponent<HealGrass>();

        GameObject chest = Make("Chest", null, new Vector3(0, 0, -4));
        chest.tag = "TriggerZone";
        Sphere(chest, 1.5f);
        GameObject lid = Make("Lid", chest.transform, new Vector3(0, 0.8f, 0));
        OpenChest open = chest.AddComponent<OpenChest>();
        Host.Set(open, "lid", lid);
        // The chest's loot is a second potion object made by its own PotionPrefab call.
        Host.Set(open, "loots", new[] { PotionPrefab() });
        chest.AddComponent<Chest>();
    }

    /// <summary>
    /// Returns the manager already in the scene if there is one, so several BuildEnemy calls share
    /// one manager and its data.
    /// </summary>
    public static EnemyManager Enemies()
    {
        EnemyManager found = Object.FindObjectOfType<EnemyManager>();
        if (found != null) return found;
        EnemyManager manager = Make("EnemyManager").AddComponent<EnemyManager>();
        // Five data entries, one per type index 0 to 4. Type 3 moves at 5 and the others at 3; all
        // have 15 hp and deal 2 damage.
        manager.dataCollection = new EnemyManager.EnemyData[5];
        for (int i = 0; i < manager.dataCollection.Length; i++)
            manager.dataCollection[i] = new EnemyManager.EnemyData
            {
                type = (EnemyManager.EnemyType)i, movementSpeed = i == 3 ? 5 : 3, detectionDistance = 8, attackTime = 1, timeBetweenAttack = 2,
                stunTime = 0.5f, waitingTime = 2, hp = 15, damage = 2, attackRange = 2
            };
        return manager;
    }

    // An enemy as the scene holds it: a parent with its Zone, checkpoints and the enemy with its ranges.
    public static EnemyBehavior BuildEnemy(Vector3 at, EnemyManager.EnemyType type = EnemyManager.EnemyType.BASIC)
    {
        EnemyManager manager = Enemies();
        GameObject parent = Make("Enemy", null, at);
        GameObject zone = Make("Zone", parent.transform);
        zone.tag = "TriggerZone";
        // A 15-radius trigger zone around the enemy's parent, watched by a CheckingCollider.
        Sphere(zone, 15).gameObject.AddComponent<CheckingCollider>();
        // Checkpoints are children of the parent, so with at = (0, 0, 20) they sit at (-4, 0, 20)
        // and (4, 0, 20).
        Transform[] checkPoints = { Make("CP1", parent.transform, new Vector3(-4, 0, 0)).transform, Make("CP2", parent.transform, new Vector3(4, 0, 0)).transform };

        // Named after its type, for example "BASIC", which is the name Program prints.
        GameObject enemy = Make(type.ToString(), parent.transform);
        enemy.layer = EnemyLayer;
        // Kinematic, so the NavMeshAgent, not physics, moves it.
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        enemy.AddComponent<UnityEngine.AI.NavMeshAgent>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        GameObject detection = Make("DetectionRange", enemy.transform, new Vector3(0, 1, 0));
        detection.tag = "TriggerZone";
        // Detection and attack ranges are 1-radius triggers 1 up. Only the detection range gets a
        // CheckingCollider.
        Sphere(detection, 1);
        detection.AddComponent<CheckingCollider>();
        Sphere(Make("AttackRange", enemy.transform, new Vector3(0, 1, 0)), 1).tag = "TriggerZone";
        GameObject hitBox = Make("HitBox", enemy.transform);
        hitBox.tag = "EnemyHitBox";
        // The trigger hit box is tagged "EnemyHitBox"; the solid "Body" below is what blocks on
        // the enemy layer.
        Box(hitBox, new Vector3(1, 2, 1), new Vector3(0, 1, 0), true);
        GameObject bodyCollider = Make("Body", enemy.transform);
        bodyCollider.tag = "Enemy";
        bodyCollider.layer = EnemyLayer;
        Box(bodyCollider, new Vector3(0.8f, 1.8f, 0.8f), new Vector3(0, 0.9f, 0));

        // The behaviour gets the shared manager, its type and its two checkpoints.
        EnemyBehavior behavior = enemy.AddComponent<EnemyBehavior>();
        behavior.manager = manager;
        behavior.type = type;
        behavior.checkPoints = checkPoints;
        return behavior;
    }
}
