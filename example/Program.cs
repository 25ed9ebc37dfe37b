// The start: builds the level "grotte", then plays it from typed lines. Each line names keys to
// hold (Z), keys to tap once (tap:Space), a scroll (scroll:-1), a mouse move (mouse:5,0) or a
// click on a shown button (click:Continue), and ends with how many frames to run (60 frames are
// one second). After each line it prints what a player would see.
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
        var clicks = new List<Action>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (int.TryParse(word, out int n)) frames = n;
            else if (word.StartsWith("tap:")) Host.Press(Key(word.Substring(4)));
            else if (word.StartsWith("scroll:")) Host.Scroll(float.Parse(word.Substring(7), CultureInfo.InvariantCulture));
            else if (word.StartsWith("click:")) clicks.Add(Button(word.Substring(6)));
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
        EventSystem.clicks.AddRange(clicks);
        Host.RunFrames(frames);
    }

    // What the scene wires to the shown button of that name, the one on top where several are shown.
    static Action Button(string name)
    {
        Action found = null;
        foreach (var (button, click) in Level.Clicks)
            if (button != null && button.name == name && button.gameObject.activeInHierarchy && button.enabled && button.interactable) found = click;
        return found ?? throw new ArgumentException("no shown button named " + name);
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
        foreach (string path in new[] { "UI/Menu", "UI/Options", "UI/GameOver", "BeltPivot/Belt" })
            if (GameObject.Find(path) != null) open.Add(path.Substring(path.IndexOf('/') + 1));
        if (open.Count > 0) s.Append("\nopen: " + string.Join(", ", open));
        if (manager == null) s.Insert(0, "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return s.ToString();
    }
}
