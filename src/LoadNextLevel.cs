/*
 * A Player-tagged collider entering this trigger starts the fade animation, waits transitionTime
 * seconds of scaled time, then loads the "Dungeon" scene asynchronously, activating it as soon as
 * loading allows.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextLevel : MonoBehaviour
{
    public float transitionTime = 1f;
    [SerializeField] private Animator transitionAnimation;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StartCoroutine(LoadScene());
        }
    }

    IEnumerator LoadScene()
    {
        transitionAnimation.SetBool("isFading", true);
        yield return new WaitForSeconds(transitionTime);
        AsyncOperation async = SceneManager.LoadSceneAsync("Dungeon");
        async.allowSceneActivation = true;

        while (async.progress < 0.9f)
        {
            yield return null;
        }
    }
}
