/*
 * Base for the dungeon tests. Its constructor registers and opens a Dungeon scene made by Build on
 * top of the shared level. Build adds the story text, StoryDungeon with its spirit points and
 * trigger boxes, and the ball-and-plates puzzle behind a pillar gate. It also adds two braziers
 * behind a fire gate, the mill, turbine and fire that open the boss door, and the grid that closes
 * behind the player. Created objects are kept in protected fields and the spot dictionary so tests
 * can move, light or inspect them. Script fields are wired by name through Host.Set, so each
 * string must match a field of its script.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The "Dungeon" as the game's scene holds it: the example's player, the story and its puzzles.
public abstract class DungeonScene : Fresh
{
    /// <summary>
    /// The spirits' own point names, in the order AtPoints compares against.
    /// </summary>
    protected static readonly string[] Spirits = { "fire", "wind", "dirt" };
    /// <summary>
    /// Maps each point name to its transform; the spirits fire, wind and dirt are points too, so a
    /// test can compare a spirit's place with any target point.
    /// </summary>
    protected readonly Dictionary<string, Transform> spot = new Dictionary<string, Transform>();
    protected Text story;
    protected PressurePlate[] plates;
    protected TurnOnFire[] braziers;
    protected GameObject pillarGate, finalTrigger, grid, leftDoor, rightDoor, bridge;
    protected TurnOnFire bossFire;

    protected DungeonScene()
    {
        Level.Setup();
        Host.RegisterScene("Dungeon", Build);
        Host.OpenScene("Dungeon");
        Host.RunFrames(2);
    }

    void Build()
    {
        Level.Build();
        story = Level.TextOf(Level.Make("Text", Level.Make("Story", Level.Make("StoryCanvas").transform).transform));
        StoryDungeon manager = Level.Make("StoryDungeon").AddComponent<StoryDungeon>();
        // Every point the story can send a spirit to, each handed to StoryDungeon under its own
        // field name; triggerFinal is set apart below because it is a trigger box.
        string[] points = { "fire", "wind", "dirt", "fire1", "wind1", "dirt1", "dirt2", "fire2", "wind2", "dirt3", "fire3", "wind3", "fire4", "wind4", "wind5", "fireFinal", "windFinal", "dirtFinal" };
        for (int i = 0; i < points.Length; i++)
        {
            // Points spread along x by index and step in y by i % 4, so no two share a position,
            // which AtPoints needs to tell them apart; point 5 sits at (-1.5, 3, 20).
            spot[points[i]] = Level.Make(points[i], null, new Vector3(i * 0.5f - 4, 2 + i % 4, 20)).transform;
            Host.Set(manager, points[i], spot[points[i]].gameObject);
        }
        finalTrigger = Trigger("FinalTrigger", new Vector3(0, 1, -8));
        // The final trigger starts hidden; a test expects it shown when the story reaches state
        // 21.
        finalTrigger.SetActive(false);
        Host.Set(manager, "triggerFinal", finalTrigger);
        Trigger("Story1", new Vector3(0, 1, 3));
        Trigger("Story2", new Vector3(0, 1, 6));
        Trigger("SealedDoor", new Vector3(0, 1, -2));

        // Host.Prefab makes the template that the button spawns at posSpawnBall, which lies 2
        // units above the first plate.
        GameObject ball = Host.Prefab("Ball");
        ball.tag = "PuzzleBall";
        ball.AddComponent<Rigidbody>();
        Level.Sphere(ball, 0.5f, false);
        BilleSound sound = ball.AddComponent<BilleSound>();
        Host.Set(sound, "audioSourceRoll", ball.AddComponent<AudioSource>());
        Host.Set(sound, "audioSourceFall", ball.AddComponent<AudioSource>());
        GameObject button = Level.Make("Button", null, new Vector3(0, 0, 9));
        // The button is scaled by 100 and its box sized 0.03, giving a trigger 3 units on each
        // side.
        button.transform.localScale = Vector3.one * 100;
        Level.Box(button, Vector3.one * 0.03f, default, true);
        ButtonSpawnBall spawn = button.AddComponent<ButtonSpawnBall>();
        spawn.posSpawnBall = new Vector3(2, 2, 9);
        Host.Set(spawn, "Ball", ball);
        // Two plates 2 units apart along x; a test rolls the ball from the first to the second to
        // raise the pillar gate.
        plates = new[] { Plate(new Vector3(2, 0, 9)), Plate(new Vector3(4, 0, 9)) };
        pillarGate = Gate("PillarGate", new Vector3(0, 2, 12));
        pillarGate.AddComponent<PillarCheck>().plates = plates;
        Host.Set(pillarGate.GetComponent<PillarCheck>(), "cinematicCamera", Cinematic());

        braziers = new[] { Torch(new Vector3(10, 0, 0)), Torch(new Vector3(10, 0, 3)) };
        GameObject fireGate = Gate("FireGate", new Vector3(12, 2, 1.5f));
        fireGate.AddComponent<FireCheck>().fires = braziers;
        Host.Set(fireGate.GetComponent<FireCheck>(), "cinematicCamera", Cinematic());

        GameObject mill = Gate("Mill", new Vector3(0, 1, 14));
        bridge = Level.Make("Bridge", null, new Vector3(4, 0, 14));
        bridge.AddComponent<AudioSource>();
        Host.Set(mill.AddComponent<WindPivot>(), "bridge", new[] { bridge });
        WindBossDoor wind = Gate("Turbine", new Vector3(0, 1, 16)).AddComponent<WindBossDoor>();
        bossFire = Torch(new Vector3(6, 0, 16));
        OpenBossDoor door = Gate("BossDoor", new Vector3(0, 2, 25)).AddComponent<OpenBossDoor>();
        leftDoor = Level.Make("LeftDoor", door.transform, new Vector3(-1, 0, 0));
        rightDoor = Level.Make("RightDoor", door.transform, new Vector3(1, 0, 0));
        // The right door is turned 180 degrees; the boss-door test expects the two doors to end 4
        // units either side of x = 0.
        rightDoor.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Host.Set(door, "leftDoor", leftDoor);
        Host.Set(door, "rightDoor", rightDoor);
        Host.Set(door, "cinematicCamera", Cinematic());
        Host.Set(door, "wind", wind);
        Host.Set(door, "fire", bossFire);

        CloseAfterEnter close = Level.Make("CloseAfterEnter", null, new Vector3(-3, 1, 0)).AddComponent<CloseAfterEnter>();
        Level.Box(close.gameObject, new Vector3(1, 2, 4), default, true);
        close.gameObject.AddComponent<AudioSource>();
        // The grid hangs at y 4.5 until CloseAfterEnter drops it, to about 1.05 in its test.
        grid = Level.Make("Grid", null, new Vector3(-1.5f, 4.5f, 0));
        Host.Set(close, "Grid", grid);
        Host.Set(close, "cinematicCamera", Cinematic());
    }

    static GameObject Trigger(string name, Vector3 at)
    {
        GameObject t = Level.Make(name, null, at);
        Level.Box(t, new Vector3(4, 2, 1), default, true);
        t.AddComponent<trigger>();
        return t;
    }

    static PressurePlate Plate(Vector3 at)
    {
        GameObject plate = Level.Make("PressurePlate", null, at);
        Level.Box(plate, new Vector3(1, 0.2f, 1), default, true);
        plate.AddComponent<AudioSource>();
        return plate.AddComponent<PressurePlate>();
    }

    static GameObject Gate(string name, Vector3 at)
    {
        GameObject gate = Level.Make(name, null, at);
        Level.Box(gate, new Vector3(2, 2, 0.5f));
        gate.AddComponent<AudioSource>();
        return gate;
    }

    static TurnOnFire Torch(Vector3 at)
    {
        GameObject torch = Level.Make("Brazier", null, at);
        torch.tag = "Torche";
        Level.Box(torch, new Vector3(0.6f, 2, 0.6f), new Vector3(0, 1, 0));
        torch.AddComponent<AudioSource>();
        TurnOnFire fire = torch.AddComponent<TurnOnFire>();
        fire.otherFires = new TurnOnFire[0];
        fire.fireFX = Level.Make("Flame", torch.transform, new Vector3(0, 2, 0)).AddComponent<ParticleSystem>();
        return fire;
    }

    static Camera Cinematic()
    {
        // Every cinematic camera is named Cinematic and starts disabled, which InCinematic checks
        // through Camera.current's name.
        Camera camera = Level.Make("Cinematic").AddComponent<Camera>();
        camera.enabled = false;
        return camera;
    }

    // A spell's effect set off toward a target, as the player casts it.
    protected static void Shoot<T>(Vector3 from, Vector3 direction) where T : Spell
    {
        // Spawns the spell's effect at from, facing direction, as a cast would; a component of
        // type T must already be in the scene.
        Object.Instantiate(Object.FindObjectOfType<T>().spellEffect, from, Quaternion.LookRotation(direction));
    }

    protected static void InCinematic(bool on)
    {
        // Checks a cinematic as a whole: no main camera, controls off and Cinematic current, or
        // the reverse with MainCamera current.
        Assert.Equal(on, Camera.main == null);
        Assert.Equal(!on, Controller2.controllerEnabled);
        Assert.Equal(on ? "Cinematic" : "MainCamera", Camera.current.name);
    }
}
