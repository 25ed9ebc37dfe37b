using UnityEngine;
using UnityEngine.UI;
using static Level;

// The Dungeon's parts that the level lacks, as its scene holds them.
public static class DungeonParts
{
    static readonly string[] spirits = { "fire", "wind", "dirt", "fire1", "wind1", "dirt1", "fire2", "wind2", "dirt2", "fire3", "wind3",
        "dirt3", "fire4", "wind4", "dirt4", "wind5", "fireFinal", "windFinal", "dirtFinal", "triggerFinal" };

    // StoryDungeon with its StoryCanvas and spirits; gives the story's text.
    public static Text Story()
    {
        GameObject panel = Make("Panel", Make("StoryCanvas").transform);
        StoryDungeon story = Make("StoryDungeon").AddComponent<StoryDungeon>();
        for (int i = 0; i < spirits.Length; i++) Host.Set(story, spirits[i], Make(spirits[i], null, new Vector3(5 * i, 20, 0)));
        return TextOf(Make("Text", panel.transform));
    }

    public static Camera Cinematic()
    {
        Camera cam = Make("CinematicCamera").AddComponent<Camera>();
        cam.enabled = false;
        return cam;
    }

    // A usable with its trigger, sound and look.
    public static T Usable<T>(Vector3 at) where T : Usable
    {
        GameObject go = Make(typeof(T).Name, null, at);
        Sphere(go, 1.2f);
        go.AddComponent<AudioSource>().clip = Clip(typeof(T).Name);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<T>();
    }

    public static void Use()
    {
        Host.Press(KeyCode.F);
        Host.RunFrames(2);
    }
}
