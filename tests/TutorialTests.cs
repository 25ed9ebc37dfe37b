/*
 * Checks the tutorial's steps by building groups under TUTO_OBJECTS whose parts carry a TutoScript
 * with a role number. The tests then drive the camera, keys, triggers and damage, and read the
 * shared prompt text, panel state, player state, time scale and a shader float. The constructor
 * runs before each test: it clears TutoScript's static state, then builds the canvas panel with
 * its text and reticle. Part places each piece under its named group, so what a step finds or
 * destroys depends on group names.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : Grotte
{
    GameObject ui, tuto;
    Text text;

    public TutorialTests()
    {
        // Static fields outlive a test instance, so each non-public static field of TutoScript is
        // reset to its default (zero, false or null). This keeps one test's tutorial progress from
        // leaking into the next.
        foreach (FieldInfo f in typeof(TutoScript).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Host.Build(() =>
        {
            // The panel and reticle start inactive, and the steps under test turn them on and off.
            ui = Level.Inactive("Tuto", Level.Make("Canvas").transform);
            text = Level.TextOf(Level.Make("Text", ui.transform));
            Level.Inactive("réticule", ui.transform);
            tuto = Level.Make("TUTO_OBJECTS");
        });
    }

    GameObject Part(string name, string parent, int role, Vector3 at = default, float trigger = 0)
    {
        // Reuses an existing group of that name, so several parts can share one group.
        Transform p = tuto.transform.Find(parent) ?? Level.Make(parent, tuto.transform).transform;
        GameObject go = Level.Make(name, p, at);
        // A negative role adds no TutoScript, leaving a plain marker such as the Point target.
        if (role >= 0) Host.Set(go.AddComponent<TutoScript>(), "role", role);
        if (trigger > 0) Level.Sphere(go, trigger);
        // Giving each part its own material lets Look read each part's value separately.
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(name);
        return go;
    }

    /// <summary>
    /// Reads the part's shader float, which tests compare with the value a step sets.
    /// </summary>
    float Look(GameObject go) { return go.GetComponent<MeshRenderer>().material.GetFloat("Vector1_43EA6D08"); }

    [Fact]
    public void LookingAtEachSpiritAnswersThenTheMovesEndOnceAllKeysWerePressed()
    {
        var spirits = new GameObject[3];
        Host.Build(() =>
        {
            string[] names = { "Fire", "Wind", "Dirt" };
            for (int i = 0; i < 3; i++)
                Level.Sphere(spirits[i] = Part(names[i], "LookTuto", 0, new Vector3(4 * i - 4, 6, 5)), 0.5f, false);
            Part("Move", "MoveTuto", 1).SetActive(false);
        });
        // After one frame the look step has taken control from the player and shown the reticle.
        Host.RunFrames(1);
        Assert.False(Player.enabled);
        Assert.Equal("Hey look up !", text.text);
        Assert.True(ui.transform.Find("réticule").gameObject.activeSelf);
        string[] answers = { "Finally.", "And you", "We guide" };
        for (int i = 0; i < 3; i++)
        {
            // Facing each spirit for a frame gets its answer; the Fire, Wind, Dirt order matches
            // the answers array.
            Camera.main.transform.LookAt(spirits[i].transform);
            Host.RunFrames(1);
            Assert.StartsWith(answers[i], text.text);
        }
        Assert.Equal(1, Look(spirits[0]));
        // The reticle is gone rather than hidden, since Find no longer returns it. Player control
        // comes back between 1.8 and 2.2 s later.
        Assert.Null(ui.transform.Find("réticule"));
        Host.RunSeconds(1.8f);
        Assert.False(Player.enabled);
        Host.RunSeconds(0.4f);
        Assert.True(Player.enabled);
        foreach (KeyCode key in new[] { KeyCode.Z, KeyCode.Q, KeyCode.S, KeyCode.D, KeyCode.Space })
        {
            // The prompt stays up until all five keys have been pressed, each followed by two
            // frames.
            Assert.StartsWith("Z,Q,S,D", text.text);
            Host.Press(key);
            Host.RunFrames(2);
        }
        Assert.StartsWith("Find a way", text.text);
        Assert.Null(GameObject.Find("Move"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CombatHoldsTheAttackThenPausesAndPromptsWhenThePlayerIsFirstHurt()
    {
        GameObject mask = GameObject.Find("UICamera").transform.GetChild(0).Find("Mask").gameObject;
        Host.Build(() => Part("Combat", "CombatTuto", 2));
        // A left click at the start must not attack: the player stays IDLE and time keeps running.
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(1);
        Assert.Equal(Controller2.PlayerState.IDLE, Player.state);
        Assert.Equal(1, Time.timeScale);
        PlayerManager.instance.TakeDamage(2);
        Host.RunFrames(1);
        // The first hit sets time scale to 0 and turns on the mask, the panel and attack
        // permission.
        Assert.Equal(0, Time.timeScale);
        Assert.True(mask.activeSelf && ui.activeSelf && TutoScript.allowAttack);
        Assert.StartsWith("You are getting attacked", text.text);
        Host.Press(KeyCode.Mouse0);
        Host.RunSeconds(1);
        Assert.Equal(1, Time.timeScale);
        Assert.False(mask.activeSelf);
        Host.RunSeconds(1);
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("Hold RIGHT-CLICK", text.text);
        // Clicking while holding right click ends the pause and hides the panel within two frames.
        Host.Hold(KeyCode.Mouse1);
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(2);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheSpellChestAndHerbsPromptsShowOnTheirTriggers()
    {
        // LookTuto is gone since the weapon change step.
        GameObject dirt = null;
        Host.Build(() =>
        {
            dirt = Part("Dirt", "SpellTuto", 5, new Vector3(8, 0, 0), 1);
            Part("Chest", "ChestTuto", 6, new Vector3(10, 0, 10), 1);
            Part("Herbs", "HerbsTuto", 3, new Vector3(-8, 0, 8), 1);
            Level.Make("ArenaTuto", tuto.transform);
        });
        Host.RunFrames(1);
        Assert.StartsWith("Select the dirt spear", text.text);
        // Forced on so the test can see the dirt trigger hide it.
        ui.SetActive(true);
        Player.transform.position = dirt.transform.position;
        Host.RunFrames(2);
        Assert.False(ui.activeSelf);
        Assert.Empty(Host.Errors);
        Player.transform.position = new Vector3(10, 0, 10);
        Host.RunFrames(2);
        Assert.True(ui.activeSelf);
        // Once the player has been at the chest, dirt has lost its TutoScript and moved under
        // ArenaTuto, with its look value at −0.5.
        Assert.Null(dirt.GetComponent<TutoScript>());
        Assert.Equal("ArenaTuto", dirt.transform.parent.name);
        Assert.Equal(-0.5f, Look(dirt));
        Host.Press(KeyCode.F);
        Host.RunFrames(2);
        Assert.StartsWith("You found healing potions", text.text);
        Player.transform.position = new Vector3(-8, 0, 8);
        Host.RunFrames(2);
        Assert.True(ui.activeSelf);
        Assert.StartsWith("Use these herbs", text.text);
        // Pressing F on the herbs prompt closes the panel.
        Host.Press(KeyCode.F);
        Host.RunFrames(2);
        Assert.False(ui.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheWeaponGuideFollowsTheBeltThenPromptsTheSpell()
    {
        GameObject look = null, dirt = null;
        Host.Build(() =>
        {
            look = Level.Make("LookTuto", tuto.transform);
            dirt = Part("Dirt", "SpellTuto", 4, new Vector3(0, 3, 8));
            Part("Point", "SpellTuto", -1, new Vector3(0, 3, 10));
        });
        Host.RunFrames(1);
        Assert.StartsWith("Let me show you", text.text);
        Host.RunFrames(1);
        // Unity's overloaded == reports the destroyed LookTuto as null; it is gone one frame after
        // the first prompt.
        Assert.True(look == null);
        Host.Hold(KeyCode.Tab);
        Host.RunFrames(2);
        Assert.StartsWith("SCROLL", text.text);
        Host.Scroll(-1);
        Host.RunSeconds(1.2f);
        Assert.StartsWith("Release TAB", text.text);
        // While TAB is held, the guide has not moved from z 8.
        Assert.Equal(8, dirt.transform.position.z);
        Host.Release(KeyCode.Tab);
        Host.RunFrames(2);
        Assert.Equal("Follow me.", text.text);
        Host.RunSeconds(0.3f);
        // 0.3 s after TAB is released, the guide stands exactly on the Point marker.
        Assert.Equal(new Vector3(0, 3, 10), dirt.transform.position);
        Assert.StartsWith("Hurry up !", text.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheArenaSendsTheGuideAwayAndCountsItsTwoDeadEnemies()
    {
        var enemies = new EnemyBehavior[2];
        GameObject dirt = null;
        Host.Build(() =>
        {
            Transform arena = Level.Make("ArenaTuto", tuto.transform).transform;
            dirt = Part("Dirt", "ArenaTuto", -1, new Vector3(0, 3, 4));
            Level.Make("EndPoint", arena, new Vector3(0, 3, 40));
            for (int i = 0; i < 2; i++)
            {
                enemies[i] = Level.BuildEnemy(new Vector3(4 * i - 2, 0, 5));
                // BuildEnemy's object sits under a parent object, so that parent is what gets
                // moved under the arena.
                enemies[i].transform.parent.SetParent(arena);
                Host.Set(enemies[i].gameObject.AddComponent<TutoScript>(), "role", 7);
            }
        });
        Host.RunSeconds(1);
        Assert.StartsWith("Seems Kusameru", text.text);
        Assert.True(dirt.transform.position.z > 10);
        foreach (EnemyBehavior e in enemies)
        {
            Assert.DoesNotContain("I knew", text.text);
            // Each enemy is forced to zero hp in the HIT state, given the manager's behavior
            // routine and run for three frames. The closing text must not appear before the second
            // enemy is done.
            e.data.hp = 0;
            e.data.state = EnemyManager.EnemyState.HIT;
            e.genericUpdate = e.manager.BehaviorManager;
            Host.RunFrames(3);
        }
        Assert.StartsWith("I knew you could do it", text.text);
        // Afterwards the guide's look value is 0.3, and within 5 s the panel is destroyed.
        Assert.Equal(0.3f, Look(dirt));
        Host.RunSeconds(5);
        Assert.True(ui == null);
        Assert.Empty(Host.Errors);
    }
}
