using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One flame particle. It grows from zero to initialSize, waits out lifeTime, then shrinks to zero
/// and destroys itself.
/// </summary>
public class FireFlame : MonoBehaviour
//class used for the fireball's flame effect
//structure:
//flames, black clouds and smoke
//attributes to be adjusted depend on the size of the fireball
{
    public float lifeTime;
    public string flamePart;
    public string animType;//flame animation
    //texture is loaded as a sprite into the sprite renderer component

    //shrinking starts when the life time is less than 0
    //and the flame is destroyed once its scale reaches 0
    public float changeFreq, changeInterval;public int flameLoops;
    public Vector3 initialSize, endSize;
    public bool shrinking;
    float shrinkDist;
    public GameObject myMaker;//fireball detail

    public float typeTime;
    
    
    void Update()
    {
        manageAnimation();
    }
    
    void manageAnimation()
    {
        //flame effects
        if (!shrinking)
        {
            //flame animation
            changeInterval += Time.deltaTime;
            // lifeTime only counts down once full size is reached, so the growth phase doesn't eat
            // into it.
            if (transform.localScale.x >= initialSize.x)
            {
                //animation smoothing, otherwise the animation could reduce too much time
                lifeTime -= Time.deltaTime;
            }

            if (lifeTime <= 0)//reduce flame soon, teardown sequence
            {
                shrinking = true;
                initialSize = transform.localScale;
                changeInterval = 0.0f;
                // Unregistering when shrinking starts lets the fireball spawn a replacement while
                // this one fades.
                shrinkDist = Vector3.Distance(initialSize, new Vector3(0, 0, 0));
                //remove from fireball records
                if (flamePart=="Fire"){
                    myMaker.GetComponent<FireBall>().flames.Remove(gameObject);
                }
                else if (flamePart=="Black"){
                    myMaker.GetComponent<FireBall>().blacks.Remove(gameObject);
                }
                else if (flamePart=="Smoke" && myMaker!=null){
                    myMaker.GetComponent<FireBall>().smokes.Remove(gameObject);
                }
            }
            else
            {
                //pop out animation
                if (transform.localScale.x <= initialSize.x)
                {
                    // Grow time is shrinkDist*typeTime. With flameSize 1.2, shrinkDist is √(1.2²+1.2²+1)
                    // ≈ 1.96, so growth takes ≈ 0.39 s at typeTime 0.2.
                    transform.localScale = Vector3.Lerp(new Vector3(0, 0, 0), initialSize, changeInterval/(shrinkDist*typeTime));
                }
                
            }
        }

        else if (shrinking)
        {
            //shrink away animation
            //teardown
            changeInterval += Time.deltaTime;
            transform.localScale = Vector3.Lerp(initialSize, new Vector3(0, 0, 0), changeInterval/(shrinkDist*typeTime));
            
            //destroy soon
            if (transform.localScale.x <= 0) {
                // Lerp clamps at zero scale, so the destroy is certain once the time runs out.
                Destroy(gameObject);
            }
        }

    }

    //flame creater
    public void makeFlame(string partOfFire, Vector3 flamePos, 
    GameObject creator)
    {
        //appearance
        transform.position = flamePos;
        //min and max +0.5f both ends
        float flameSize=UnityEngine.Random.Range(1.0f, 1.5f);
        // z is 1, so the shrink distance includes z. The grow test above only checks x.
        initialSize = new Vector3(flameSize, flameSize, 1);
        transform.localScale = new Vector3(0, 0, 0);
        endSize = new Vector3(initialSize.x + 1.0f, initialSize.y + 1.0f, 0);

        int drawOrder=2;
        Vector2 windDirection = new Vector2(0, 0.05f);
        
        //bool
        shrinking = false;
        //data and design pattern of component
        flamePart = partOfFire;
        myMaker = creator;
        animType = "Resize";
        //colour option
        string flameCommand="";
        int randomCutter=0;
        
        //for popping it out
        shrinkDist=Vector3.Distance(new Vector3(0, 0, 0), initialSize);
        typeTime = 0.2f;//20% of the time required to reach the whole distance

        //different flame characteristics, animation too
        if (flamePart=="Smoke"){
            lifeTime = 0.01f;
            changeFreq = lifeTime/2;
            typeTime = 0.3f;
            drawOrder=3;
        }
        else if(flamePart=="Black"){
            flameCommand = "Black";
            lifeTime = 0.01f;
            changeFreq = lifeTime/2;
            drawOrder=3;
        }
        else if(flamePart=="Fire")
        {
            // Three colours, each equally likely.
            randomCutter=UnityEngine.Random.Range(0, 3);
            if (randomCutter==0)
            {flameCommand = "Fire";}
            else if (randomCutter==1)
            {flameCommand = "Yellow";}
            else
            {flameCommand = "Oranje";}

            randomCutter = UnityEngine.Random.Range(0, 2);
            if (randomCutter==0)
            {
                this.animType = "Clockwise";
            }
            else
            {
                this.animType="Anti-Clockwise";
            }
            flameLoops = UnityEngine.Random.Range(1,4);
            lifeTime = 0.01f;
            changeFreq = lifeTime/(4*flameLoops);
            typeTime = 0.2f;
        }
        changeInterval = 0.0f;

        //special for dragon
        if (myMaker.name=="Steam")
        {
            drawOrder=3;
            flameCommand = "White";
        }

        //random cloud type
        randomCutter=UnityEngine.Random.Range(0, 3);
        if (randomCutter==0){flameCommand += "FlatCloud";}
        else{flameCommand += "BlockCloud";}
        
        // Particles of a falling fireball drift down with it. Otherwise they rise.
        if (myMaker.GetComponent<FireBall>().shouldFall)
        {
            windDirection = new Vector2(0, -0.27f);
        }
        
        //sprite rendering
        gameObject.AddComponent<SpriteRenderer>();
        // The sprite path is built from colour plus cloud type, so a matching sprite must exist
        // under Effects/Dust.
        GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("Effects/Dust/"+flameCommand);
        GetComponent<SpriteRenderer>().sortingLayerName = "Terrain";
        GetComponent<SpriteRenderer>().sortingOrder=drawOrder;


        //rigidbody adding
        gameObject.AddComponent<Rigidbody2D>();
        GetComponent<Rigidbody2D>().gravityScale = 0.0f;//pure wind, this may be changed
        GetComponent<Rigidbody2D>().mass = 0.01f;//millie gram, "flame"
        GetComponent<Rigidbody2D>().AddForce(windDirection, ForceMode2D.Impulse);
        
        //end of flame and sprite addition

    }
}
