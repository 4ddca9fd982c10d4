/*
 * Loads the "Plugins" scene in the background with activation held back, plays a full-screen movie
 * with hidden controls, shows the splash object, then re-enables activation so the loaded scene
 * can take over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroMoviePlayer : MonoBehaviour
{
    [SerializeField]
    private string movieFileName;

    [SerializeField]
    private GameObject originalSplash;
    private AsyncOperation async;

    private void Awake()
    {
        StartCoroutine(LoadPlugins());
        StartCoroutine(PlayIntroMovie());
        // StartCoroutine runs LoadPlugins up to its first yield before returning, so async is
        // already set here; calling this first would dereference null.
        ActivateScene();
    }

    IEnumerator LoadPlugins()
    {
        async = SceneManager.LoadSceneAsync("Plugins");
        async.allowSceneActivation = false;
        yield return async;
    }

    IEnumerator PlayIntroMovie()
    {
        if (!movieFileName.Contains(".mp4"))
        {
            // Appends the extension when absent: "intro" becomes "intro.mp4".
            movieFileName = movieFileName.Insert(movieFileName.Length, ".mp4");
        }
        Handheld.PlayFullScreenMovie(movieFileName, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        originalSplash.SetActive(true);

        yield return new WaitForEndOfFrame();
    }

    void ActivateScene()
    {
        async.allowSceneActivation = true;
    }
}
