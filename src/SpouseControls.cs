/*
 * Shows a pickup prompt on the spouses for whichever of Afr and Zul is currently held in naaste.
 * Start orders the two by distance into naaste and verste, each with its "A" or "Z" prefix. Each
 * Update reorders them by which is alive and closer, decides showButton, and activates only the
 * matching "A-PickUp" or "Z-PickUp" child. The PauseMenu.promptsOn check runs last, so it
 * overrides every earlier decision.
 */
using UnityEngine;

public class SpouseControls : MonoBehaviour{
    public GameObject? Afr;
    public GameObject? Zul;
    public GameObject? naaste;
    public GameObject? verste;
    /// <summary>
    /// These hold the child-name prefix ("A" for Afr, "Z" for Zul) of the objects in naaste and
    /// verste. Update builds the pickup child names from them.
    /// </summary>
    public string naasteNaam;
    public string versteNaam;

    public bool showButton;

    // Start is called before the first frame update
    
    public void Start(){
        showButton = false;
        naasteNaam = "";
        versteNaam = "";
        if(Afr != null && Zul != null){
            if(Vector3.Distance(this.transform.position, Afr.transform.position) < Vector3.Distance(this.transform.position, Zul.transform.position)){
                naaste = Afr;
                verste = Zul;
                naasteNaam = "A";
                versteNaam = "Z";
            }
            else{
                naaste = Zul;
                verste = Afr;
                naasteNaam = "Z";
                versteNaam = "A";
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // showButton starts false every frame and only the cases below switch it on, so a frame
        // that matches none hides both prompts.
        showButton = false;
        // Prompts are considered while the spouses are alive or their "AW" sprite is still shown.
        if(this.GetComponent<MyState>().isAlive() || this.transform.Find("AW").gameObject.GetComponent<SpriteRenderer>().enabled){

            if(this.GetComponent<MyState>().isFollowing()){
                showButton = true;
            }

            // If the one in naaste is dead and the other alive, they trade places so the prompt
            // refers to a living one.
            if(naaste.GetComponent<MyState>().isAlive() == false && verste.GetComponent<MyState>().isAlive() == true){
                GameObject swap = naaste;
                naaste = verste;
                verste = swap;
                if(naaste == Afr){
                    naasteNaam = "A";
                    versteNaam = "Z";
                }
                else if(naaste == Zul){
                    naasteNaam = "Z";
                    versteNaam = "A";
                }
            }
            else if(naaste.GetComponent<MyState>().isAlive() == false && verste.GetComponent<MyState>().isAlive() == false){
                showButton = false;
            }
            else{
                // A dead far one is never swapped in, or the prompt would flip back next frame.
                if(verste.GetComponent<MyState>().isAlive() && Vector3.Distance(this.transform.position, naaste.transform.position) > Vector3.Distance(this.transform.position, verste.transform.position)){
                    GameObject swap = naaste;
                    naaste = verste;
                    verste = swap;
                }

                // Within 4 units the prompt for naaste shows. Beyond that it shows only while
                // following, and then for whichever of Afr and Zul is the parent.
                if(Vector3.Distance(this.transform.position, naaste.transform.position) < 4){
                
                    showButton = true;
                
                    if(naaste == Afr){
                        naasteNaam = "A";
                        versteNaam = "Z";
                    }
                    else if(naaste == Zul){
                        naasteNaam = "Z";
                        versteNaam = "A";
                    }
                }
                else{
                    if(this.GetComponent<MyState>().isFollowing()){
                        showButton = true;
                        if(this.GetComponent<MyState>().getParent() == Afr){
                            naasteNaam = "A";
                            versteNaam = "Z";
                        }
                        else{
                            naasteNaam = "Z";
                            versteNaam = "A";
                        }
                    }
                }
            }
        }

        if(showButton == false){
            this.transform.Find("A-PickUp").gameObject.SetActive(false);
            this.transform.Find("Z-PickUp").gameObject.SetActive(false);
        }
        else{
            // The other prefix's child is switched off first, so only the chosen prompt stays
            // active.
            this.transform.Find(versteNaam + "-PickUp").gameObject.SetActive(false);
            this.transform.Find(naasteNaam + "-PickUp").gameObject.SetActive(true);
        }

        if(PauseMenu.promptsOn == false){
            this.transform.Find("A-PickUp").gameObject.SetActive(false);
            this.transform.Find("Z-PickUp").gameObject.SetActive(false);
        }
    }

    
    

}
