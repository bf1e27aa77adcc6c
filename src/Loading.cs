/*
 * Shows an interstitial ad if the counter allows one, then loads the build index stored in
 * GameContants.currentScene asynchronously, spinning mStart until the load finishes.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{

    public Transform mStart;

    private WaitForSeconds delay = new WaitForSeconds(0.01f);

    void Start()
    {

        AdsManager.Instance.showInterstitialAdsInCounter();
        StartCoroutine(LevelCoroutine(GameContants.currentScene));
        Resources.UnloadUnusedAssets();
    }

    IEnumerator LevelCoroutine(int sceneIndex)
    {



        // GameContants.currentScene is treated as a build index.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);
        async.allowSceneActivation = true;

        while (!async.isDone)
        {
            // This spins at 500 degrees per second of frame time, but each loop pass waits 0.01
            // seconds and then a further frame, so the spin steps unevenly.
            mStart.Rotate(0.0f, 0.0f, 500 * Time.deltaTime);
            yield return delay;
            yield return null;
        }
    }
}
