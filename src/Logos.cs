/*
 * Splash sequence driven by phase flags and a timer t. The first logo fades in and fades out after
 * three seconds. The second logo appears two seconds later and fades out after five. The main menu
 * loads two seconds after that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logos : MonoBehaviour
{
    [SerializeField]
    private GameObject Dranerel;
    [SerializeField]
    private GameObject BribeDex;
    [SerializeField]
    private Fade fade;

    private bool ico1 = false;
    private bool ico2 = false;
    private float t = 0;

    // Start is called before the first frame update
    void Start()
    {
        ico1 = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (ico1)
        {
            // t is exactly zero only on the first frame of the phase, so the first fade-in fires
            // once.
            if (t == 0)
            {
                Dranerel.SetActive(true);
                fade.FadeIn();
                t += Time.deltaTime;
            }
            else if (t > 3)
            {
                fade.FadeOut();
                ico1 = false;
                ico2 = true;
                t = 0;
            }
            else
            {
                t += Time.deltaTime;
            }
        }
        else if (ico2)
        {
            // The second logo shows on each frame whose timer falls between 2 and 2.2 seconds.
            if (t >= 2 && t < 2.2f)
            {
                Dranerel.SetActive(false);
                BribeDex.SetActive(true);
                fade.FadeIn();
                t += Time.deltaTime;
            }
            else if (t > 5)
            {
                fade.FadeOut();
                ico2 = false;
                t = 0;
            }
            else
            {
                t += Time.deltaTime;
            }
        }
        else
        {
            t += Time.deltaTime;
            if (t > 2)
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
    }
}
