using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    [SerializeField]
    private Image fade;
    [SerializeField]
    private GameObject UI;
    private bool dead = false;

    /// <summary>
    /// Shows this panel and hides the gameplay UI; Update then runs the fade and, once it is
    /// opaque, the freeze.
    /// </summary>
    public void Dead()
    {
        dead = true;
        gameObject.SetActive(true);
        UI.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            if (fade.color.a < 1)
            {
                // Alpha rises by 0.0075 per frame, not per second, so a fade from fully clear
                // takes about 134 frames.
                fade.color += new Color(0, 0, 0, 0.0075f);
            }
            else
            {
                // Time freezes and the children (the buttons) appear only after the fade is fully
                // opaque.
                Time.timeScale = 0;
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }
    public void Continue()
    {
        Time.timeScale = 1;
        Cursor.visible = false;
        string currentScene = SceneManager.GetActiveScene().name;
        // In "grotte" the player and this UI root are destroyed before the reload; in other scenes
        // the player is revived at full health and kept, and the fade and buttons are cleared for
        // the next death.
        if (currentScene == "grotte")
        {
            Destroy(PlayerManager.instance.gameObject);
            Destroy(transform.parent.gameObject);
        }
        else
        {
            PlayerManager.instance.dead = false;
            PlayerManager.instance.healthPoint = PlayerManager.instance.maxHealthPoint;
            fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, 0);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(transform.GetChild(i) == fade.transform);
            }
            gameObject.SetActive(false);
        }

        SceneManager.LoadScene(currentScene);
    }
    public void Quit()
    {
        Time.timeScale = 1;
        // LoadScene takes effect at the end of the frame, so the destroys and the story reset
        // below still run.
        SceneManager.LoadScene("MainMenu");
        Destroy(PlayerManager.instance.gameObject);
        Destroy(transform.parent.gameObject);
        StoryDungeon.currentState = 0;
    }
}
