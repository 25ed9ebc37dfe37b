/*
 * Builds a Logos object by hand and checks its timed sequence. The canvas holds the two logos,
 * both inactive, and an opaque black Fade image. These are wired into Fade and Logos through
 * Host.Set. The class derives from Fresh rather than Grotte because it needs no level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OpeningTests : Fresh
{
    [Fact]
    public void LogosShowBothLogosWithTheFadeThenLoadTheMainMenu()
    {
        GameObject first = null, second = null;
        Image overlay = null;
        Host.Build(() =>
        {
            var canvas = new GameObject("Canvas");
            first = new GameObject("Dranerel");
            first.transform.SetParent(canvas.transform);
            first.SetActive(false);
            second = new GameObject("BribeDex");
            second.transform.SetParent(canvas.transform);
            second.SetActive(false);
            var fadeObject = new GameObject("Fade");
            fadeObject.transform.SetParent(canvas.transform);
            overlay = fadeObject.AddComponent<Image>();
            overlay.color = new Color(0, 0, 0, 1);
            Fade fade = fadeObject.AddComponent<Fade>();
            Host.Set(fade, "imageFade", overlay);
            Logos logos = new GameObject("Logos").AddComponent<Logos>();
            Host.Set(logos, "Dranerel", first);
            Host.Set(logos, "BribeDex", second);
            Host.Set(logos, "fade", fade);
        });

        // The waits add up. At 1.5 s the first logo shows with the fade cleared. At 4 s the screen
        // is darkening again. At 7 s the second logo has replaced the first and the fade is clear.
        // By 12 s MainMenu is the active scene.
        Host.RunSeconds(1.5f);
        Assert.True(first.activeSelf);
        Assert.False(second.activeSelf);
        Assert.Equal(0, overlay.color.a, 2);

        Host.RunSeconds(2.5f);
        Assert.True(overlay.color.a > 0.5f);

        Host.RunSeconds(3f);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Assert.Equal(0, overlay.color.a, 2);

        Host.RunSeconds(5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }
}
