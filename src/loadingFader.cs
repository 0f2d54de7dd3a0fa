/*
 * Fades a loading overlay away in stages. Start fills three of the hint texts through
 * Languages.getText and starts fadeText, which fades the four hint groups out over 2 seconds. It
 * then starts waitASec, which waits 2 more seconds. When waitASec sets playAnimations, Update
 * starts fadeWhite, which fades the "LoadScreen" child over 1.5 seconds before the object destroys
 * itself, about 5.5 seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class loadingFader : MonoBehaviour{
    public GameObject hint1;
    public GameObject hint2;
    public GameObject hint3;
    public GameObject hint4;
    
    public CanvasGroup h1;
    public CanvasGroup h2;
    public CanvasGroup h3;
    public CanvasGroup h4;

    private bool playAnimations;
    private bool animationsDone;
    // Start is called before the first frame update
    void Start()
    {
        playAnimations = false;
        animationsDone = false;
        if(this.gameObject.name == "CanvasTut"){
            hint1.GetComponent<UnityEngine.UI.Text>().text = Languages.getText("- Kill the Giant");
        }
        else{
            hint1.GetComponent<UnityEngine.UI.Text>().text = Languages.getText("- Kill the five Giants");
        }
        hint2.GetComponent<UnityEngine.UI.Text>().text = Languages.getText("- The Wives will heal & respawn you");
        hint4.GetComponent<UnityEngine.UI.Text>().text = Languages.getText("- Stay away from the Gorillas...");
        StartCoroutine(fadeText());
    }

    // Update is called once per frame
    void Update()
    {
        // Both flags are handled in the same Update call, so fadeWhite starts in the first Update
        // that sees playAnimations. It starts only once, since both flags end up cleared.
        if(playAnimations){
            animationsDone = true;
            playAnimations = false;
        }
        if(animationsDone){
            animationsDone = false;
            StartCoroutine(fadeWhite());
        }
    }

    IEnumerator fadeText(){
        float k = 0;
        float totTime = 2.0f;
        
        while(k < totTime){
            k += Time.deltaTime;
            
            // Mathf.Lerp clamps its fraction, so the last step, where k overshoots totTime, still
            // lands on alpha 0. At k = 1 the alpha is 0.5.
            h1.alpha = Mathf.Lerp(1, 0, k / totTime);
            h2.alpha = Mathf.Lerp(1, 0, k / totTime);
            h3.alpha = Mathf.Lerp(1, 0, k / totTime);
            h4.alpha = Mathf.Lerp(1, 0, k / totTime);
            yield return null;
        }
        StartCoroutine(waitASec(totTime));
        
        
        
    }
    IEnumerator fadeWhite(){
        float k = 0;
        float totTime = 1.5f;

        while(k < totTime){
            k += Time.deltaTime;
            this.transform.Find("LoadScreen").gameObject.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, k / totTime);
            yield return null;
        }
        // The tutorial phase moves on only after the fade, and only in the tutorial; the overlay
        // then destroys itself, which also ends its coroutines.
        if(this.gameObject.name == "CanvasTut"){ TutState.tutPhase = 1; }
        Destroy(this.gameObject);
    }

    IEnumerator waitASec(float totTime){
        float k = 0;
        while(k < totTime){
            k += Time.deltaTime;
            yield return null;
        }
        playAnimations = true;
    }
}
