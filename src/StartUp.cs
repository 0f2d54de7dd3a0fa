using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Starts game by creating the load screen
// Yes, this is a dumb way to load the game, but it'll be up for so few seconds anyway

public class StartUp : MonoBehaviour
{
    public GameObject loadScreen;
    public GameObject multiPlayer; // Little image thats supposed to represent multiplayer

    public CanvasGroup loadScreenCanvGroup;
    public CanvasGroup playerCanvGroup;

    void Start()
    {
        // The chain runs in order: 1 s fade in of the player group, 2 s hold, 1 s fade out, 2.5 s
        // fade of the load screen, 0.1 s pause, then both objects are deactivated.
        StartCoroutine(fadeIn());

    }

    IEnumerator fadeIn() {

        float startTime = 0;
        
        while (startTime < 1) {
            // startTime can overshoot 1 on the last frame; Mathf.Lerp clamps t, so alpha ends
            // exactly at 1.
            startTime += Time.deltaTime;

            playerCanvGroup.alpha = Mathf.Lerp(0, 1, startTime/1);
            yield return null;
        }
        // Call fadeout after a split second
        StartCoroutine(waitASec());
    }

    IEnumerator waitASec() {
        float multiPlayerTimer = 0;

        // Short wait

        while (multiPlayerTimer < 2) {
            multiPlayerTimer += Time.deltaTime;
            yield return null;
        }

        // Begin fadeout
        StartCoroutine(fadeOut());
    }

    IEnumerator fadeOut() {
        float startTime = 0;
        
        while (startTime < 1) {
            startTime += Time.deltaTime;

            playerCanvGroup.alpha = Mathf.Lerp(1, 0, startTime/1);
            yield return null;
        }
        // The load screen fades only after the player group is fully hidden, so the two never
        // overlap.
        StartCoroutine(fadeOut2());
    }

    IEnumerator fadeOut2() {
        float startTime = 0;

        while (startTime < 2.5f) {
            startTime += Time.deltaTime;

            this.loadScreenCanvGroup.alpha = Mathf.Lerp(1, 0, startTime/2.5f);
            yield return null;
        }
        StartCoroutine(waitAnotherSec());
    }

    // GOODBYE!!
    IEnumerator waitAnotherSec() {
        float killTime = 0;
        while (killTime < 0.1f) {
            killTime += Time.deltaTime;
            yield return null;
        }

        // Deactivating the objects after the fade keeps the invisible load screen from covering
        // the menu.
        this.multiPlayer.SetActive(false);

        this.loadScreen.SetActive(false);
    }
}
