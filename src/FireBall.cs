/*
 * Builds a fireball out of many small flame objects and, when set to fall, drops it onto its
 * shadow and explodes it. setUpFireBall must run before Update, because the make methods read the
 * lists and caps it creates. Each frame adds at most one fire, black and smoke piece while that
 * kind is under its cap. FireFlame removes its object from the matching list when it starts
 * shrinking, so the counts refill as pieces fade. On landing, living targets that are neither
 * "Enemy" nor "Giant" within 5.5 units take 2 damage and 13 force, then the shadow and fireball
 * are destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FireBall : MonoBehaviour
{
    /// <summary>
    /// Each list holds the pieces of one kind still growing or burning, and its Count is checked
    /// against the matching cap.
    /// </summary>
    public List<GameObject> flames, blacks, smokes;
    public int size, flameNum, blackNum, smokeNum;
    
    //more additions for fireball in the distance
    public bool shouldFall;
    /// <summary>
    /// Only the y of endCoords is used, as the height at which a falling fireball explodes.
    /// </summary>
    public Vector3 endCoords;
    public GameObject myShadow;
    
    public void setUpFireBall()
    {
        //adjustable settings
        size = 2;
        //for dragon, smaller steams and larger fireballs
        if (gameObject.name=="Steam")
        {
            // Size 1 gives caps of 5 fire, 3 black and 3 smoke, against 10, 6 and 4 at the default
            // size 2.
            size = 1;
        }
        
        flameNum = size * 5;
        blackNum = size * 3;
        smokeNum = size + 2;
        
        //setting up of lists
        flames = new List<GameObject>();
        blacks = new List<GameObject>();
        smokes = new List<GameObject>();
    }
    // Start is called before the first frame update
    public void Start()
    {
        setUpFireBall();
        if (shouldFall)
        {
            // startFalling reads myShadow's position, so the shadow must be assigned before Start
            // when shouldFall is already set.
            startFalling();
        }
    }

    // Update is called once per frame
    void Update()
    {
        makeFire();
        makeBlack();
        makeSmoke();

        //for falling fireballs
        if (shouldFall && transform.position.y <= endCoords.y)
        {
            foreach (var target in Physics2D.OverlapCircleAll
            (new Vector3(transform.position.x, transform.position.y, transform.position.z), 5.5f))
            {
                //direction fitting
                if (target.TryGetComponent(out CombatScript foundEnemy))
                {
                    if (foundEnemy.getState().isAlive()
                    && foundEnemy.getState().getType()!="Enemy"
                    && foundEnemy.getState().getType()!="Giant")
                    {
                        // The hit direction comes from radialDirection, so targets are pushed away
                        // from the landing point.
                        foundEnemy.takeDmg(2, 
                        13.0f, radialDirection(foundEnemy.gameObject.transform.position));
                    }
                }
            }
            
            GameObject myBang=new GameObject("Boom");
            myBang.AddComponent<BoomScript>();
            myBang.GetComponent<BoomScript>().causeExplosion(transform.position, "Black");
            //delete the shadow
            Destroy(myShadow);
            Destroy(gameObject);//delete fireball
        }
    }
    

    void makeFire()
    {
        if (flames.Count < flameNum)
        {
            //Flame created
            GameObject flame=new GameObject("Fire");
            flame.transform.parent=transform;
            // Fire pieces land within ±size in x and from -size/3 to +size in y; at size 2, that
            // is -2..2 and about -0.67..2.
            float spread=size;
            flame.AddComponent<FireFlame>();
            flame.GetComponent<FireFlame>().makeFlame("Fire", 
            new Vector3(transform.position.x + (UnityEngine.Random.Range(0, 2 * spread) - spread), 
            transform.position.y + UnityEngine.Random.Range(-spread * (1.0f/3.0f), spread), 0),
            gameObject);
            flames.Add(flame);
        }
    }

    void makeBlack()
    {
        // Black pieces sit higher, from size/3 to 5·size/3 above the centre; at size 2, that is
        // about 0.67..3.33.
        if (blacks.Count < blackNum)
        {
            //Flame created
            GameObject flame=new GameObject("Black");
            flame.transform.parent=transform;
            float spread=size;
            flame.AddComponent<FireFlame>();
            flame.GetComponent<FireFlame>().makeFlame("Black", 
            new Vector3(transform.position.x + (UnityEngine.Random.Range(0, 2 * spread) - spread), 
            transform.position.y + UnityEngine.Random.Range(spread * (1.0f/3.0f), spread + spread * (2.0f/3.0f)), 0), 
            gameObject);
            blacks.Add(flame);
        }
    }
    
    void makeSmoke()
    {
        if (smokes.Count < smokeNum)
        {
            //Flame created
            GameObject flame=new GameObject("Smoke");
            // Smoke is parented only while falling. Unparented smoke keeps its world position and
            // outlives the fireball, which is why FireFlame checks myMaker for null only for
            // smoke.
            if (shouldFall)
            {
                flame.transform.parent=transform;
            }
            
            float spread=size;
            flame.AddComponent<FireFlame>();
            flame.GetComponent<FireFlame>().makeFlame("Smoke", 
            new Vector3(transform.position.x + (UnityEngine.Random.Range(0, 2 * spread) - spread), 
            transform.position.y + UnityEngine.Random.Range(spread * (1.0f/3.0f), spread + spread * (2.0f/3.0f))
            , 0), 
            gameObject);
            smokes.Add(flame);
        }
    }
    
    //further projectile additions (fireball falling)
    //attributes of size matter the most
    public void startFalling()
    {
        shouldFall=true;
        endCoords=myShadow.transform.position;
        // Fireballs with these names get no downward impulse; all others get a single (0, -0.15)
        // impulse.
        if (gameObject.name!="SecondFireBall" && gameObject.name!="SecondFireBall(Clone)")
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0,-0.15f), ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Returns the two-letter code takeDmg reads. With the ball at (0,0), a target at (1,2) is
    /// compared at y 0.74 and gives "TR", and a target at (-1,1) compares at -0.26 and gives "BL".
    /// </summary>
    string radialDirection(Vector3 targPos)
    {
        //sprites have foot prints different pivot point, thus -1.26f unit shifts down calibration
        targPos.y -= 1.26f;
        
        string realDir="BL";
        Vector3 enemyPos=transform.position;
        if (targPos.y > enemyPos.y)
        {
            realDir="TL";
        }
        if (targPos.x > enemyPos.x)
        {
            realDir = realDir[0] + "R";
        }
        return realDir;
    }
}
