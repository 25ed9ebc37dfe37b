/*
 * Pause menu controls. Escape or the Play button resumes the game: it plays a sound, re-enables
 * the Cinemachine brain on the object named MainCamera, restores time scale, hides and locks the
 * cursor and re-enables the controller. Quit loads the main menu and destroys the player and this
 * menu's parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    [SerializeField]
    private GameObject optionsGO;
    /// <summary>
    /// Shared static flag; Play and Quit both clear it.
    /// </summary>
    public static bool menuActive;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Play();
        }
    }

    public void Play()
    {
        AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.fXSounds.beltCloseSound, 0.6f);
        GameObject.Find("MainCamera").GetComponent<Cinemachine.CinemachineBrain>().enabled = true;
        Time.timeScale = 1;
        menuActive = false;
        Cursor.visible = false;
        gameObject.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Controller2.controllerEnabled = true;
    }
    public void Options()
    {
        optionsGO.SetActive(true);
    }
    public void Quit()
    {
        Time.timeScale = 1;
        menuActive = false;
        SceneManager.LoadScene("MainMenu");
        Destroy(PlayerManager.instance.gameObject);
        Destroy(transform.parent.gameObject);
    }
}
