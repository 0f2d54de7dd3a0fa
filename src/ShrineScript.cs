using UnityEngine;

/// <summary>
/// Brings the dead spouse back at whichever shrine the camera reports as closest, once the spouse's
/// respawn time has run out.
/// </summary>
public class ShrineScript : MonoBehaviour{

    public CamNav theCamera;
    public MyState wifeState;

    // Start is called before the first frame update
    public bool hasWives;
    void Start(){
        hasWives = false;
        theCamera = GameObject.Find("Main Camera").GetComponent<CamNav>();
        wifeState = GameObject.Find("Spouses").GetComponent<MyState>();
    }

    // Update is called once per frame
    void Update(){
        
        if(wifeState.isAlive() == false && wifeState.getRespawnTime() <= 0){
            // hasWives stops this shrine from calling respawn again on each frame while the spouse
            // is still reported dead.
            if(theCamera.getClosestShrine() == this.gameObject && hasWives == false){
                hasWives = true;

                wifeState.respawn(this.gameObject);
            }
            //Camsnav can choose the next sanctuary, so if the camera is at the next sanctuary, we will change the sanctuary our wives are with. 
            else if(theCamera.getClosestShrine() != this.gameObject && hasWives == true){
                hasWives = false;
            }
        }

        else{
            // Once the spouse is alive again, every shrine clears its flag so it can claim the
            // spouse on the next death.
            hasWives = false;
        }
    }
}
