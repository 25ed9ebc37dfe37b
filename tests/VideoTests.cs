using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class VideoTests : Fresh
{
    Text skip;
    Animator fade;
    VideoPlayer video;

    /// <summary>
    /// Each test builds its own scene: a canvas holding the skip text and fade animator, and a
    /// video player carrying a VideoChecker that is given both under the names skipText and
    /// fadeAnimation.
    /// </summary>
    public VideoTests()
    {
        Level.Setup();
        Host.Build(() =>
        {
            GameObject canvas = Level.Make("Canvas");
            skip = Level.TextOf(Level.Make("SkipText", canvas.transform));
            fade = Level.Make("Fade", canvas.transform).AddComponent<Animator>();
            GameObject player = Level.Make("VideoPlayer");
            video = player.AddComponent<VideoPlayer>();
            VideoChecker checker = player.AddComponent<VideoChecker>();
            Host.Set(checker, "skipText", skip);
            Host.Set(checker, "fadeAnimation", fade);
        });
    }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void ShowsTheLoadingThenEscapeFadesAndOpensGrotteAfterASecond()
    {
        // Seeded with "" so that only changes are recorded, and each distinct text is added once,
        // in the order it appears.
        var shown = new List<string> { "" };
        for (int i = 0; i < 15; i++)
        {
            Host.RunFrames(1);
            if (shown[shown.Count - 1] != skip.text) shown.Add(skip.text);
        }
        Assert.Equal(new[] { "", "Loading 0%", "Loading 30%", "Loading 60%", "Press Escape to skip" }, shown);
        // One more second after the skip prompt still leaves the active scene name as "", so
        // nothing loads without input.
        Host.RunSeconds(1);
        Assert.Equal("", Scene);

        Host.Press(KeyCode.Escape);
        // 1.1 s after Escape the fade flag is set but the scene is unchanged; 0.2 s later grotte
        // is active.
        Host.RunSeconds(1.1f);
        Assert.True(fade.GetBool("isFading"));
        Assert.Equal("", Scene);
        Host.RunSeconds(0.2f);
        Assert.Equal("grotte", Scene);
        Assert.NotNull(Level.Player);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EscapeWhileLoadingIsIgnoredAndTheSceneOpensWhenTheVideoEnds()
    {
        while (skip.text == "") Host.RunFrames(1);
        Host.Press(KeyCode.Escape);
        Host.RunSeconds(2);
        Assert.False(fade.GetBool("isFading"));
        Assert.Equal("", Scene);
        // Stopping playback is enough: one frame later grotte is active.
        video.Stop();
        Host.RunFrames(1);
        Assert.Equal("grotte", Scene);
        Assert.Empty(Host.Errors);
    }
}
