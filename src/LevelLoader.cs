/*
 * Shows a loading screen and then loads a scene asynchronously after a timed series of fades.
 * LoadLevel fills in the hint texts and starts a chain of coroutines; each one starts the next
 * when its timer runs out. The chain goes: screen fade, pause, hints one by one, progress bar,
 * then load. Scene 2 skips hints three and four. Every step is timed by fadeTime in scaled frame
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LevelLoader : MonoBehaviour
{
    public GameObject loadScreen;
    public GameObject hintBlock1;
    public GameObject hintBlock2;
    public GameObject hintBlock3;
    public GameObject hintBlock4;
    public CanvasGroup loadScreenCanvGroup;
    public CanvasGroup hintsCanvGroup1;
    public CanvasGroup hintsCanvGroup2;
    public CanvasGroup hintsCanvGroup3;
    public CanvasGroup hintsCanvGroup4;
    public CanvasGroup loadBarCanvGroup;
    public Slider slider;

    public float fadeTime;

    public void LoadLevel(int sceneIndex)
    {
        // Looks the camera up by object name. If no object is named "Main Camera", Find returns
        // null and this line throws before the load screen shows.
        GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = false;
        // Prompts are switched back on for the level being loaded, whatever the player set before.
        PauseMenu.promptsOn = true;
        loadScreen.SetActive(true);
        // Index 2 gets the single-Giant goal line; every other index gets the five-Giants line.
        if (sceneIndex == 2)
        {
            hintBlock1.GetComponent<Text>().text = Languages.getText("- Kill the Giant");
        }
        else
        {
            hintBlock1.GetComponent<Text>().text = Languages.getText("- Kill the five Giants");
        }
        hintBlock2.GetComponent<Text>().text = Languages.getText("- The Wives will heal & respawn you");
        hintBlock4.GetComponent<Text>().text = Languages.getText("- Stay away from the Gorillas...");
        StartCoroutine(startFade(sceneIndex));
    }

    /// <summary>
    /// Each fade advances k until it reaches fadeTime and sets alpha from k / fadeTime. Lerp clamps
    /// the overshoot on the last frame, so alpha ends at exactly 1. Example: fadeTime 1 at 60 fps
    /// takes about 60 frames.
    /// </summary>
    IEnumerator startFade(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime)
        {
            k += Time.deltaTime;
            loadScreenCanvGroup.alpha = Mathf.Lerp(0, 1, k / fadeTime);
            yield return null;
        }
        StartCoroutine(waitASec(sceneIndex));
    }
    /// <summary>
    /// Holds for fadeTime with the screen fully shown. The first hint is then activated at alpha 0,
    /// so it fades in instead of popping.
    /// </summary>
    IEnumerator waitASec(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime)
        {
            k += Time.deltaTime;
            yield return null;
        }
        hintBlock1.SetActive(true);
        hintsCanvGroup1.alpha = 0;
        StartCoroutine(giveHints1(sceneIndex));
    }


    IEnumerator giveHints1(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime)
        {
            k += Time.deltaTime;
            hintsCanvGroup1.alpha = Mathf.Lerp(0, 1, k / fadeTime);
            yield return null;
        }
        hintBlock2.SetActive(true);
        hintsCanvGroup2.alpha = 0;
        StartCoroutine(giveHints2(sceneIndex));
    }
    IEnumerator giveHints2(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime)
        {
            k += Time.deltaTime;
            hintsCanvGroup2.alpha = Mathf.Lerp(0, 1, k / fadeTime);
            yield return null;
        }
        if (sceneIndex == 2)
        {
            slider.gameObject.SetActive(true);
            loadBarCanvGroup.alpha = 0;
            StartCoroutine(fadeInLoadBar(sceneIndex));
        }
        else
        {
            hintBlock3.SetActive(true);
            hintsCanvGroup3.alpha = 0;
            StartCoroutine(giveHints3(sceneIndex));
        }
    }

    IEnumerator giveHints3(int sceneIndex)
    {
        float k = 0;
        // Alpha reaches 1 at fadeTime, but the loop runs one more second, so the hint sits fully
        // visible for that second.
        while (k < fadeTime+1)      // extra second to wait for players to read
        {
            k += Time.deltaTime;
            hintsCanvGroup3.alpha = Mathf.Lerp(0, 1, k / fadeTime);
            yield return null;
        }
        hintBlock4.SetActive(true);
        hintsCanvGroup4.alpha = 0;
        StartCoroutine(giveHints4(sceneIndex));
    }
    IEnumerator giveHints4(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime+1)      // extra second to wait for players to read
        {
            k += Time.deltaTime;
            hintsCanvGroup4.alpha = Mathf.Lerp(0, 1, k / fadeTime);
            yield return null;
        }
        StartCoroutine(waitAnotherSec(sceneIndex));
    }

    IEnumerator waitAnotherSec(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime)
        {
            k += Time.deltaTime;
            yield return null;
        }
        slider.gameObject.SetActive(true);
        loadBarCanvGroup.alpha = 0;
        StartCoroutine(fadeInLoadBar(sceneIndex));
    }

    IEnumerator fadeInLoadBar(int sceneIndex)
    {
        float k = 0;
        while (k < fadeTime)
        {
            k += Time.deltaTime;
            loadBarCanvGroup.alpha = Mathf.Lerp(0, 1, k / fadeTime);
            yield return null;
        }
        StartCoroutine(asyncLoad(sceneIndex));
    }

    IEnumerator asyncLoad(int sceneIndex)
    {
        // allowSceneActivation keeps its default, so the new scene activates as soon as it has
        // loaded.
        AsyncOperation loading = SceneManager.LoadSceneAsync(sceneIndex);
        slider.gameObject.SetActive(true);
        // Resets TutState.tutPhase to 0 on every load, whichever scene is loaded.
        TutState.tutPhase = 0;

        // The slider gets the raw 0 to 1 progress each frame, so its range must be 0 to 1 for the
        // bar to fill in proportion.
        while (!loading.isDone)
        {
            float progress = loading.progress;
            slider.value = progress;
            yield return null;
        }
    }
}
