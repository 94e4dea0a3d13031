/*
 * Loads the scene named in a stored preference in the background and animates a slider up to 100
 * before letting that scene show. Start launches the coroutine, which holds scene activation until
 * the bar is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoading : MonoBehaviour
{

    public GameObject TitleGame;
    public Slider slider;
    AsyncOperation mAsyncOperation;
    int progress = 0;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadScene());
    }
    IEnumerator LoadScene()
    {
        string scenename = GamePlayerPrefs.GetString(GameData.KeyLoadingSceneName);

        mAsyncOperation = SceneManager.LoadSceneAsync(scenename);
        // With activation off, Unity's load progress stops at 0.9, so the loop below ends once
        // progress passes 0.85.
        mAsyncOperation.allowSceneActivation = false;
        float count = 0;
        while (mAsyncOperation.progress <= 0.85f)
        {
            // Moves the bar one step at a time up to the load percent (0.5 gives 50), pausing
            // every third step so the motion is visible.
            while (progress < (int)(mAsyncOperation.progress * 100))
            {
                progress++;
                slider.value = progress;
                count++;
                if (count % 3 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            yield return null;
        }
        // Fills the bar from its current value to 100, pausing every second step.
        while (progress < 100)
        {
            progress++;
            slider.value = progress;
            count++;
            if (count % 2 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        mAsyncOperation.allowSceneActivation = true;
    }
}
