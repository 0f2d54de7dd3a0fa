/*
 * Switches between the main menu and the credits panel, turning one of the two objects on and the
 * other off. It also starts a coroutine that slides the camera along x between two fixed points
 * over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    public GameObject menu;
    public GameObject credits;
    public GameObject cam;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void showHideCredits()
    {
        if (credits.activeSelf)
        {
            credits.SetActive(false);
            menu.SetActive(true);
            StartCoroutine(snapToLoc(new Vector3(-42.84f, 0, -10), new Vector3(0, 0, -10)));
        }
        else
        {
            credits.SetActive(true);
            menu.SetActive(false);
            StartCoroutine(snapToLoc(new Vector3(0, 0, -10), new Vector3(-42.84f, 0, -10)));
        }
    }

    IEnumerator snapToLoc(Vector3 oldPos, Vector3 newPos)
    {
        float k = 0;
        // k counts frame time, and k/0.5f passes 1 on the last frame. Lerp clamps it, so the
        // camera ends exactly on newPos.
        while (k < 0.5f)
        {
            k += Time.deltaTime;
            cam.transform.position = Vector3.Lerp(oldPos, newPos, k/0.5f);
            yield return null;
        }
    }
}
