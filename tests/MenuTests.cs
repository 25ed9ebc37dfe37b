/*
 * Tests the pause menu and its options page in grotte. Escape toggles the pause, Play and Quit
 * leave it, and Options switches tabs, sets mixer volumes and rebinds the jump key. Tap presses a
 * key and runs two frames so the press is read. OpenOptions pauses first, then returns the Options
 * found through Menu's private optionsGO. Dispose puts the jump key back to Space, because the
 * rebind test writes the static Controller2.Controls.jump and Fresh does not reset it.
 */
using System;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Grotte, IDisposable
{
    public void Dispose() { Controller2.Controls.jump = KeyCode.Space; }

    /// <summary>
    /// Reads UseInteraction's private menu field from the one UseInteraction in the current scene.
    /// </summary>
    static GameObject MenuObject { get { return Host.Get<GameObject>(UnityEngine.Object.FindObjectOfType<UseInteraction>(), "menu"); } }
    static void Tap(KeyCode key)
    {
        Host.Press(key);
        Host.RunFrames(2);
    }
    static Options OpenOptions()
    {
        Tap(KeyCode.Escape);
        Menu menu = MenuObject.GetComponent<Menu>();
        menu.Options();
        return Host.Get<GameObject>(menu, "optionsGO").GetComponent<Options>();
    }
    /// <summary>
    /// Maps the first n children of t through f, in child order.
    /// </summary>
    static T[] Of<T>(Transform t, int n, Func<GameObject, T> f) { return Enumerable.Range(0, n).Select(i => f(t.GetChild(i).gameObject)).ToArray(); }

    [Fact]
    public void EscapePausesAndPlayOrEscapeResumesAndQuitGoesToTheMainMenu()
    {
        GameObject menu = MenuObject;
        CinemachineBrain brain = Camera.main.GetComponent<CinemachineBrain>();
        // Pausing must zero timeScale, show and confine the cursor, and switch off both the
        // Cinemachine brain and the player controller. The second Escape undoes all of it and
        // locks the cursor again.
        Tap(KeyCode.Escape);
        Assert.True(menu.activeSelf && Menu.menuActive);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.False(brain.enabled);
        Assert.False(Controller2.controllerEnabled);

        Tap(KeyCode.Escape);
        Assert.False(menu.activeSelf || Menu.menuActive);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(brain.enabled && Controller2.controllerEnabled);

        Tap(KeyCode.Escape);
        menu.GetComponent<Menu>().Play();
        Host.RunFrames(1);
        Assert.False(menu.activeSelf || Menu.menuActive);
        Assert.Equal(1, Time.timeScale);

        Tap(KeyCode.Escape);
        menu.GetComponent<Menu>().Quit();
        Host.RunFrames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // A destroyed Unity object tests false, so this checks that the player left with grotte.
        Assert.False(PlayerManager.instance);
        Assert.False(Menu.menuActive);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OptionsShowOneTabSetTheMixerAndLightTheStepsPlusAndMinusSetTheVolume()
    {
        Options options = OpenOptions();
        options.Tab(2);
        // Child 0 stays shown under either tab. Tab(n) shows child n and hides the other one.
        Assert.Equal(new[] { true, false, true }, Of(options.transform, 3, g => g.activeSelf));
        options.Tab(1);
        Assert.Equal(new[] { true, true, false }, Of(options.transform, 3, g => g.activeSelf));

        options.MainVolume(-10);
        options.MusicVolume(-30);
        options.CharactersVolume(-5);
        options.SFXVolume(-20);
        Host.RunFrames(1);
        // CharactersVolume drives both the Player and Enemy groups, which is why -5 appears twice.
        Assert.Equal(new float[] { -10, -30, -5, -5, -20 }, new[] { "Master", "Music", "Player", "Enemy", "SFX" }.Select(n =>
        {
            options.audioMixer.GetFloat(n, out float v);
            return v;
        }));
        // Pins the colours of the four children of Sound after the values set above.
        Assert.Equal(new[] { Color.yellow, Color.white, Color.yellow, Color.yellow }, Of(options.transform.Find("Sound"), 4, g => g.GetComponent<Image>().color));

        Tap(KeyCode.Minus);
        // Minus lowers the listener volume by 0.1, from 1 to 0.9, and KeypadPlus raises it back.
        // Both are compared to three decimals.
        Assert.Equal(0.9f, AudioListener.volume, 3);
        Tap(KeyCode.KeypadPlus);
        Assert.Equal(1, AudioListener.volume, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChangeControlsTakesTheNextKeyOrMouseButtonAsItsControl()
    {
        Options options = OpenOptions();
        options.Tab(2);
        Host.RunFrames(1);
        ChangeControls change = options.GetComponentInChildren<ChangeControls>();
        Text text = change.GetComponentInChildren<Text>();
        Assert.Equal("Space", text.text);

        // activeChange puts the button in its waiting state, not interactable and red, until the
        // next key is taken.
        change.activeChange();
        Assert.False(change.GetComponent<Button>().interactable);
        Assert.Equal(Color.red, change.GetComponent<Image>().color);
        Tap(KeyCode.J);
        Assert.Equal(KeyCode.J, Controller2.Controls.jump);
        Assert.Equal("J", text.text);
        Assert.True(change.GetComponent<Button>().interactable);
        Assert.Equal(Color.white, change.GetComponent<Image>().color);

        change.activeChange();
        // Mouse buttons are accepted as well and shown by their KeyCode name.
        Tap(KeyCode.Mouse2);
        Assert.Equal(KeyCode.Mouse2, Controller2.Controls.jump);
        Assert.Equal("Mouse2", text.text);

        // The click that opens the rebind ends with its mouse-up in the same frame.
        Host.Hold(KeyCode.Mouse0);
        Host.RunFrames(1);
        Host.Release(KeyCode.Mouse0);
        // The rebind is opened by a queued click only after Mouse0 has been released. The jump key
        // stays Mouse2 and the button stays red, so that release is not taken as the new control.
        EventSystem.clicks.Add(change.activeChange);
        Host.RunFrames(1);
        Assert.Equal(KeyCode.Mouse2, Controller2.Controls.jump);
        Assert.Equal(Color.red, change.GetComponent<Image>().color);
        Assert.Empty(Host.Errors);
    }
}
