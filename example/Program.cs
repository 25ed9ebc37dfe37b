// The start: builds the level "grotte", then plays it from typed lines. Each line names keys to
// hold (Z), keys to tap once (tap:Space), a scroll (scroll:-1) or a mouse move (mouse:5,0), and
// ends with how many frames to run (60 frames are one second). After each line it prints what a
// player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Level.Setup();
        Host.OpenScene("grotte");
        Host.RunFrames(1);
        Console.WriteLine(Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            try { Play(line); }
            catch (ArgumentException e) { Console.WriteLine("? " + e.Message); continue; }
            Console.WriteLine(Describe());
        }
    }

    static readonly List<KeyCode> held = new List<KeyCode>();

    // Keys named on the line are held through it (and stay held if the next line names them too).
    public static void Play(string line)
    {
        int frames = 1;
        var named = new List<KeyCode>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (int.TryParse(word, out int n)) frames = n;
            else if (word.StartsWith("tap:")) Host.Press(Key(word.Substring(4)));
            else if (word.StartsWith("scroll:")) Host.Scroll(float.Parse(word.Substring(7), CultureInfo.InvariantCulture));
            else if (word.StartsWith("mouse:"))
            {
                string[] xy = word.Substring(6).Split(',');
                Host.MoveMouse(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            else named.Add(Key(word));
        }
        foreach (KeyCode key in held.ToArray())
            if (!named.Contains(key))
            {
                Host.Release(key);
                held.Remove(key);
            }
        foreach (KeyCode key in named)
            if (!held.Contains(key))
            {
                Host.Hold(key);
                held.Add(key);
            }
        Host.RunFrames(frames);
    }

    static KeyCode Key(string name)
    {
        if (Enum.TryParse(name, true, out KeyCode key)) return key;
        throw new ArgumentException("no key named " + name);
    }

    public static string Describe()
    {
        var s = new StringBuilder();
        PlayerManager manager = PlayerManager.instance;
        if (manager != null)
        {
            Controller2 controller = manager.transform.Find("3rdPersonController").GetComponent<Controller2>();
            Vector3 p = controller.transform.position;
            s.AppendFormat(CultureInfo.InvariantCulture, "player ({0:0.00}, {1:0.00}, {2:0.00}) {3}, health {4}/{5}, potions {6}, spell {7}{8}",
                p.x, p.y, p.z, controller.state, manager.healthPoint, manager.maxHealthPoint, manager.nbPotions, controller.activeSpell,
                controller.spearReady ? "" : ", spear regenerating");
        }
        foreach (EnemyBehavior enemy in UnityEngine.Object.FindObjectsOfType<EnemyBehavior>())
        {
            Vector3 p = enemy.transform.position;
            s.AppendFormat(CultureInfo.InvariantCulture, "\nenemy {0} ({1:0.00}, {2:0.00}, {3:0.00}) {4}, hp {5}{6}",
                enemy.name, p.x, p.y, p.z, enemy.data.state, enemy.data.hp, enemy.target != null && enemy.target.CompareTag("Player") ? ", chasing you" : "");
        }
        var prompts = new List<string>();
        GameObject usables = GameObject.Find("Usables");
        if (usables != null)
            foreach (Text t in usables.GetComponentsInChildren<Text>())
                prompts.Add((t.GetComponentInParent<Image>().color == Color.white ? "*" : "") + t.text);
        if (prompts.Count > 0) s.Append("\nprompts: " + string.Join(", ", prompts));
        foreach (string name in new[] { "StoryUI", "SpearPanel" })
        {
            GameObject shown = GameObject.Find(name);
            Text text = shown != null ? shown.GetComponentInChildren<Text>() : null;
            if (text != null && text.text.Length > 1) s.Append("\ntext: " + text.text.Replace("\n", " "));
        }
        var open = new List<string>();
        foreach (string name in new[] { "Menu", "Options", "GameOver", "Belt" })
            if (GameObject.Find(name) != null) open.Add(name);
        if (open.Count > 0) s.Append("\nopen: " + string.Join(", ", open));
        return s.ToString();
    }
}
