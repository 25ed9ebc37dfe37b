/*
 * Plays an intro video while the next scene loads in the background, holding back its activation
 * until the video ends or the player skips. The coroutine shows the load percent, then a skip
 * hint; Escape starts the fade, and activation follows 1.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;

public class VideoChecker : MonoBehaviour
{
    VideoPlayer video;
    [SerializeField] Text skipText;
    [SerializeField] Animator fadeAnimation;
    [SerializeField] string sceneToOpen = "grotte";

    float timer;
    float volume;
    bool skipped;

    void Start()
    {
        fadeAnimation.SetBool("isFading", false);
        video = GetComponent<VideoPlayer>();
        StartCoroutine(LaunchGame());
    }

    void Update()
    {
    }

    IEnumerator LaunchGame()
    {
        yield return new WaitForSeconds(0.1f);

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToOpen);
        video.SetDirectAudioVolume(0, 1);
        // While activation is held back, Unity stops progress at 0.9, so that value marks a
        // finished load below.
        async.allowSceneActivation = false;


        while (!async.isDone)
        {
            if (async.progress >= 0.9f)
            {
                skipText.text = "Press Escape to skip";

                if (!skipped)
                {
                    if (video.isPlaying == false)
                    {
                        async.allowSceneActivation = true;
                    }
                    else
                    {
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            fadeAnimation.SetBool("isFading", true);
                            skipped = true;
                        }
                    }
                }
                else
                {
                    timer += Time.deltaTime;
                    // Gives the fade 1.2 s before the scene switches.
                    if (timer > 1.2f)
                    {
                        async.allowSceneActivation = true;
                    }
                }
            }
            else
            {
                // Example: progress 0.45 shows Loading 45%.
                skipText.text = "Loading " + ((int)(async.progress * 100)).ToString() + "%";
            }

            yield return null;
        }
    }
}
