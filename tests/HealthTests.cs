/*
 * Drives the player's health in the opened grotte level through damage, potions, the
 * HealthCommands component and the game-over screen. Continue on that screen rebuilds grotte or
 * revives the player in place, and Quit goes to the main menu. Private fields such as the hit
 * material, the heart images and the game-over object are read through Host.Get. The clock only
 * moves when a test calls Host.RunFrames or Host.RunSeconds, so every timing assertion counts from
 * those calls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HealthTests : Grotte
{
    static PlayerManager Manager { get { return PlayerManager.instance; } }
    /// <summary>
    /// Reads the private gameOverObject field on each call, so it follows whichever PlayerManager
    /// is current after a reload.
    /// </summary>
    static GameObject Over { get { return Host.Get<GameObject>(Manager, "gameOverObject"); } }

    [Fact]
    public void DamageLandsOnceASecondWithItsSoundAndLookAndADrinksAPotion()
    {
        Material look = Host.Get<Material>(Manager, "material");
        Image[] hearts = Host.Get<Image[]>(Object.FindObjectOfType<HeatlhManager>(), "heartImgs");
        // Two hits in the same frame, but only the first lands: 20 - 7 = 13, and 20 is the full
        // bar that the potion and Continue restore below.
        Manager.TakeDamage(7);
        Manager.TakeDamage(7);
        Host.RunFrames(1);
        Assert.Equal(13, Manager.healthPoint);
        Assert.Single(Host.Played(AudioManager.instance.playerSoundSource), c => c.name.StartsWith("Hit"));
        Assert.Equal(1, look.GetInt("Boolean_D0DB39E"));
        // Read as five hearts of four points each, 13 fills three hearts, a quarter of the fourth
        // and none of the fifth.
        Assert.Equal(new[] { 1, 1, 1, 0.25f, 0 }, hearts.Select(h => h.fillAmount));

        // Once the one-second window has passed, the shader flag is back at 0 and the next hit
        // lands again: 13 - 3 = 10.
        Host.RunSeconds(1.05f);
        Assert.Equal(0, look.GetInt("Boolean_D0DB39E"));
        Manager.TakeDamage(3);
        Assert.Equal(10, Manager.healthPoint);

        Manager.nbPotions = 1;
        Host.Press(KeyCode.A);
        Host.RunFrames(2);
        Assert.Equal(20, Manager.healthPoint);
        Assert.Equal(0, Manager.nbPotions);
        Assert.All(hearts, h => Assert.Equal(1, h.fillAmount));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ADrinksNothingAtFullHealthOrWithoutAPotion()
    {
        // Health is still full at 20, so the potion must stay unused and no HealFX child may
        // appear.
        Manager.nbPotions = 1;
        Host.Press(KeyCode.A);
        Host.RunFrames(2);
        Assert.Equal(1, Manager.nbPotions);
        Assert.False(Player.transform.Find("HealFX(Clone)"));
        Manager.nbPotions = 0;
        Manager.healthPoint = 10;
        Host.Press(KeyCode.A);
        Host.RunFrames(2);
        Assert.Equal(10, Manager.healthPoint);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HealthCommandsActOnTheSameHealthWithinItsBounds()
    {
        HealthCommands commands = Level.Make("Commands").AddComponent<HealthCommands>();
        // These calls run with no frame between them, yet both damages land: 20 - 5 + 3 = 18. Then
        // 18 - 21 stops at 0 rather than going negative.
        commands.TakeDamage(5);
        commands.Heal(3);
        Assert.Equal(18, Manager.healthPoint);
        commands.TakeDamage(21);
        Assert.Equal(0, Manager.healthPoint);
    }

    [Fact]
    public void AtZeroHealthGameOverFadesInShowsItsButtonsAndContinueRebuildsGrotte()
    {
        PlayerManager first = Manager;
        GameObject over = Over;
        Image fade = over.transform.Find("Fade").GetComponent<Image>();
        GameObject go = over.transform.Find("Continue").gameObject;
        first.TakeDamage(20);
        Host.RunFrames(1);
        Assert.Equal(Controller2.PlayerState.DEATH, Player.state);
        Assert.True(first.dead && over.activeSelf);
        Assert.False(GameObject.Find("HUD"));
        Host.RunFrames(60);
        // After 60 frames the fade is only part way in and Continue is still hidden. By frame 140
        // both buttons show.
        Assert.InRange(fade.color.a, 0.4f, 0.5f);
        Assert.False(go.activeSelf);
        Host.RunFrames(80);
        Assert.True(go.activeSelf && over.transform.Find("Quit").gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(Cursor.visible);

        over.GetComponent<GameOver>().Continue();
        Host.RunFrames(2);
        // A destroyed UnityEngine.Object tests false, so this checks that the old PlayerManager
        // went with the rebuilt grotte and a single fresh one replaced it.
        Assert.False(first);
        Assert.Single(Object.FindObjectsOfType<PlayerManager>());
        Assert.Equal(20, Manager.healthPoint);
        Assert.False(Manager.dead);
        Assert.Equal(Controller2.PlayerState.IDLE, Player.state);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ContinueElsewhereRevivesThePlayerAndQuitGoesToTheMainMenu()
    {
        // This bare scene has only a camera and ground, and the player carried over from grotte is
        // the only one in it. Continue here must revive that same manager rather than rebuild.
        Host.RegisterScene("Dungeon", () =>
        {
            GameObject cam = Level.Make("MainCamera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            Level.Box(Level.Make("Ground", null, Vector3.down / 2), new Vector3(50, 1, 50)).gameObject.layer = Level.GroundLayer;
        });
        SceneManager.LoadScene("Dungeon");
        Host.RunFrames(1);
        PlayerManager manager = Manager;
        GameOver over = Over.GetComponent<GameOver>();
        // Death is set by hand instead of through damage, then Dead shows the screen. The 140
        // frames let its buttons appear before Continue.
        manager.healthPoint = 0;
        manager.dead = true;
        Player.state = Controller2.PlayerState.DEATH;
        over.Dead();
        Host.RunFrames(140);
        over.Continue();
        Host.RunFrames(2);
        Assert.Same(manager, Manager);
        Assert.Equal(20, manager.healthPoint);
        Assert.False(manager.dead);
        Assert.False(over.gameObject.activeSelf);
        Assert.Equal(Controller2.PlayerState.IDLE, Player.state);
        Assert.Equal(1, Time.timeScale);

        // A nonzero story state lets the test check that Quit resets StoryDungeon.currentState to
        // 0.
        StoryDungeon.currentState = 7;
        over.Dead();
        Host.RunFrames(2);
        over.Quit();
        Host.RunFrames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(manager);
        Assert.False(over);
        Assert.Equal(0, StoryDungeon.currentState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASceneHoldingItsOwnPlayerLoadedTwiceKeepsOneUIAndItsPrompts()
    {
        // Level.Build puts its own player and UI into the scene. After two loads there must still
        // be one root UI, while UICamera is counted twice.
        Host.RegisterScene("Dungeon", Level.Build);
        for (int i = 0; i < 2; i++)
        {
            SceneManager.LoadScene("Dungeon");
            Host.RunFrames(2);
        }
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "UI" && t.parent == null);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "UICamera"));
        // Moving the player to (3, 0, 3) must bring up exactly one usable prompt under Usables.
        PlayerManager.instance.transform.Find("3rdPersonController").position = new Vector3(3, 0, 3);
        Host.RunFrames(2);
        Assert.Equal(1, GameObject.Find("Usables").transform.childCount);
        Assert.Empty(Host.Errors);
    }
}
