using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the stats for each enemy type by object name, then runs either batch behaviour or wave
/// behaviour that chases the nearest non-enemy.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public MyState myState;
    public CombatScript combatCode;
    public int[] roomNum=new int[2];
    
    //AI variables
    CombatScript nearestEnemy;

    Vector3 mainPos; public WorldRooms worldCoords;
    WorldState worldState;
    
    //the amount of targets in the field of view
    int targets;
    
    float targetDist;
    float attackInterval;float attackFreq;
    
    
    Vector2 velocity;
    public float speed;
    public float myRange, myForce, viewRange;
    public string defaultAction;
    public bool exploded;
    public bool waveType;
    public bool airborne, cloaked;
    
    // Start is called before the first frame update
    public void Start()
    {
        //additional attributes
        worldState=Camera.main.gameObject.GetComponent<WorldState>();
        nearestEnemy=null;
        targets=0;
        targetDist=0;
        exploded=false;
        mainPos = worldState.getSpouseCoords();
        
        velocity=new Vector2(0,0);
        // Defaults for any name not listed below. myRange and myForce keep their Inspector values
        // unless a branch sets them.
        viewRange = 44f;defaultAction = "W";speed = 1.0f;
        //attribute assignment dependent on enemy type
        if (gameObject.name=="E-B")
        {
            speed=1.0f;
            myRange=2.9f;myForce=5.0f;attackFreq=0.5f;
        }
        else if (gameObject.name=="E-H")
        {
            speed=1.5f;
            myRange=2.9f; myForce=5.0f;attackFreq=0.8f;
        }
        else if (gameObject.name=="E-E")
        {
            speed=1.0f;
            myRange=3.7f; myForce=7.5f;attackFreq=0.4f;
            if (!waveType)
            {
                viewRange=20.0f;
                speed=2.0f;
            }
        }
        else if(gameObject.name=="E-4")
        {
            speed=0.4f;
            myRange=1.9f; myForce=10.0f;attackFreq=0.2f;
            defaultAction = "A";
        }
        else if (gameObject.name=="E-S")
        {
            speed=0.8f;
            myRange=4.9f; myForce=17.5f;attackFreq=1.0f;
            if (!waveType)
            {
                viewRange=20.0f;
            }
        }
        else if(gameObject.name=="E-T")
        {
            speed=0.0f;viewRange=20.0f;
            // A range equal to the view range means the enemy attacks anything it can see. The
            // random frequency staggers identical turrets.
            myRange=viewRange; myForce=1.5f;attackFreq=UnityEngine.Random.Range(0.9f ,3.1f);
        }
        else if (gameObject.name == "E-D")
        {
            speed = 2.0f;
            myRange=2.9f; myForce = 1.5f; attackFreq = 0.5f;
            viewRange = 20.0f;
        }

        else if (gameObject.name == "E-O")
        {
            speed = 1.8f;
            myRange = 2.5f; myForce = 4.5f;attackFreq = 0.8f;
            viewRange = 20.0f;
        }

        else if (gameObject.name == "E-P")
        {
            speed = 2.0f;
            myForce = 4.5f;
            attackFreq = UnityEngine.Random.Range(1.5f, 3.1f);
            //fireball special
            viewRange = 20.0f; myRange = viewRange;
        }
        //golem
        else if (gameObject.name == "E-G")
        {
            speed = 0.3f;
            viewRange = 20.0f;
            myRange = 7f; myForce = 15.0f; attackFreq = 0.5f;
        }
        //zazoo 
        else if (gameObject.name=="E-W")
        {
            speed = 2.0f;
            viewRange = 20.0f;
            myRange=3.0f; myForce = 0.0f; attackFreq = 1.0f;
        }
        
        //flame
        else if (gameObject.name=="E-M")
        {
            speed=0.0f;viewRange=20.0f;
            myRange=viewRange; myForce=13.0f;attackFreq=2.0f;
        }
        else if(gameObject.name=="E-I")
        {
            speed=0.0f;viewRange=20.0f;
            myRange=viewRange; myForce=13.0f;attackFreq=5.0f;
        }
        // The countdown starts full, so the first attack comes one full attackFreq after getting
        // in range.
        attackInterval=attackFreq;

        //reported to batch script
        if (!waveType && gameObject.name!="E-N")//wave type enemies don't need it
        {
            GetComponent<BatchScript>().setUp(myState, viewRange, myRange, attackFreq, myForce, speed, roomNum);
        }
        airborne=false;
        cloaked = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!worldState.GetComponent<WaveSpawner>().Cheat && gameObject.name!="E-N")
        {
            // In the tutorial scene, losing every spouse kills all non-giant enemies.
            if (worldState.gameObject.name=="Main CameraTut" && gameObject.tag!="Giant" && !worldState.spousesLive())
            {
                myState.setHP(0);//deadly to enemies
                myState.setLives(0);
                myState.setAlive(false);
            }
            
            if (!waveType)
            {
                batchScript();
            }
            else
            {
                waveScript();
            }
            
        }
    }
    
    
    void batchScript()//batch type standard script
    {
        //only used for batch type enemies
        if (myState.isAlive())
        {
            airborne = GetComponent<BatchScript>().airborne;
            cloaked = GetComponent<BatchScript>().cloaked;
            GetComponent<BatchScript>().run(gameObject.name);
        }
    }
    

    void showHP()//debugging method
    {
        // Assumes 12 HP per life, so 3 lives with 5 HP shows 12*2+5 = 29.
        Debug.Log("HP: "+(12*(myState.getLives()-1)+myState.getHP()).ToString());
    }
    
    
    //normal enemies that appear as waves
    //and focus on the closest target
    void waveScript()//only for 'wave type' enemies
    {
        //alive check
        if (myState.isAlive())
        {
            mainPos = worldState.findMainCoords();
            // The action resets every frame, and the branches below override it.
            myState.setAction(defaultAction);
            
            //find closest enemy
            //detect target to attack
            targets=0;
            // Cleared each frame so targetDist is recomputed from fresh positions, not compared
            // against last frame's distance.
            nearestEnemy=null;
            
            //range check, within field of view
            foreach (var target in Physics2D.OverlapCircleAll(transform.position, viewRange))
            {
                if (target.TryGetComponent(out CombatScript foundEnemy) &&
                foundEnemy.getState().getType()!="Enemy" &&
                foundEnemy.getState().getType()!="Giant" &&
                foundEnemy.getState().isAlive())
                {
                    //nearest target determination
                    determineNearestEnemy(foundEnemy);
                    targets++;
                }
                
            }
            
            // nearestEnemy is set whenever targets is nonzero, so the dereference below relies on
            // this check.
            if (this.targets != 0)
            {
                if (!myState.isAttacked())
                {
                    faceTowards(nearestEnemy.gameObject.transform.position);
                    //sufficiently close to the target
                    WAVE_goToTarget();
                }
                else//wait until knocked back over
                {
                    myState.setAction("I");
                }
                
            }
            else//if no targets found return to main
            {
                // A slime frozen in its wind-up is freed once no target remains.
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                goToMain(mainPos);
            }
            
        }
        else//if dead but not released
        {
            // Dead wave enemies leave the spawner list every frame until they are released.
            Camera.main.gameObject.GetComponent<WaveSpawner>().spawnlings.Remove(gameObject);
        }
        
    }
    

    void goToMain(Vector3 goToCoords)
    {
        //reach coords of the player
        faceTowards(goToCoords);
        //move towards
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        // velocity comes from faceTowards, so this moves at a constant speed toward the point, not
        // just one impulse.
        GetComponent<Rigidbody2D>().AddForce(velocity * 0.025f, ForceMode2D.Impulse);
    }

    //force attack specific
    void WAVE_goToTarget()
    {
        //move towards
        GetComponent<Rigidbody2D>().AddForce(velocity * 0.025f, ForceMode2D.Impulse);

        //checks
        if (targetDist < myRange)
        {
            attackInterval-=Time.deltaTime;
            //different enemies will have a different attacking stance
            if (attackInterval < attackFreq)
            {
                //slime
                if (gameObject.name=="E-S" || gameObject.name=="E-E")
                {
                    myState.setAction("A");
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    // Slimes freeze completely while winding up. The else branch below undoes this
                    // once the target leaves range, and waveScript once no target remains.
                    GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                }
                else if (gameObject.name=="E-H")//armor
                {
                    myState.setAction("A");
                }
                
                if (attackInterval < 0)
                {
                    if (gameObject.name=="E-E")
                    {
                        // explode destroys this object, but the hit on the nearest target after it
                        // still runs in the same call.
                        explode();//explode and create fire damage
                    }
                    nearestEnemy.takeDmg(myState.getDmg(), myForce, myState.getDir());
                    // The countdown resets after each strike.
                    attackInterval=attackFreq;
                }
            }
        }
        else
        {
            attackInterval=attackFreq;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            // The second assignment replaces the first, so the end result is rotation frozen only.
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }
    
    //slime explode
    public void explode()
    {
        // Fixed 7.5-unit radius. Non-enemies take damage and knockback. Other enemies only get
        // knocked back, except that in wave mode other "E-E"s are left alone so the explosions
        // don't set each other off.
        exploded=true;
        foreach (var target in Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y, transform.position.z), 7.5f))
        {
            //direction fitting
            if (target.TryGetComponent(out CombatScript foundEnemy))
            {
                if (foundEnemy.getState().isAlive())
                {
                    if (foundEnemy.getState().getType()!="Enemy"
                    && foundEnemy.getState().getType()!="Giant")
                    {
                        foundEnemy.takeDmg(myState.getDmg(), 
                        myForce, radialDirection(foundEnemy.gameObject.transform.position));
                    }
                    else if (!waveType || (waveType && foundEnemy.gameObject.name!="E-E"))//normal enemy that wont be damaged
                    {
                        foundEnemy.takeDmg(0, myForce, 
                        radialDirection(foundEnemy.gameObject.transform.position));
                    }
                }
            }
            else if (target.TryGetComponent(out BulletScript foundBullet))//fireballs
            {
                // The explosion also destroys fireballs (BulletScript) within reach.
                Destroy(foundBullet.gameObject);
            }
        }
        
        //boom effect
        GameObject myBang=new GameObject("Explosion");
        myBang.AddComponent<BoomScript>();
        myBang.GetComponent<BoomScript>().causeExplosion(transform.position, "Red");
        // Unregisters from the owning list before Destroy, so spawn counts and batch counts stay
        // accurate.
        if (waveType)
        {
            Camera.main.gameObject.GetComponent<WaveSpawner>().spawnlings.Remove(gameObject);
        }
        else
        {
            int k=roomNum[0], r=roomNum[1];
            Camera.main.gameObject.GetComponent<WorldRooms>().getRoom(k,r).batchCount-=1;
            Camera.main.gameObject.GetComponent<WorldRooms>().getRoom(k,r).myBatch.Remove(gameObject);
        }
        Destroy(gameObject);
    }
    
    
    //for dealing shared damage in explosions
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
    
    void determineNearestEnemy(CombatScript target)
    {
        //nearest target addition
        if (this.nearestEnemy == null || Vector3.Distance(transform.position, 
        target.gameObject.transform.position) < targetDist)
        {
            this.nearestEnemy = target;
            this.targetDist = Vector3.Distance(transform.position,
            nearestEnemy.getState().getObject().transform.position);
        }
    }
    
    //face direction
    void faceTowards(Vector3 lookAtCoords)
    {
        string newDir="BL";
        if (transform.position.y<lookAtCoords.y)
        {
            newDir="TL";
        }
        if (transform.position.x<lookAtCoords.x)
        {
            newDir=newDir[0]+"R";
        }
        myState.setDir(newDir);
        
        float distance=Vector3.Distance(transform.position, lookAtCoords);
        float velocity_x=(lookAtCoords.x-transform.position.x)*speed;
        float velocity_y=(lookAtCoords.y-transform.position.y)*speed;
        // Dividing by distance normalises the direction, scaled by speed. The distance must not be
        // zero, or the result is NaN.
        this.velocity=new Vector2(velocity_x/distance, velocity_y/distance);
    }
    
    //retrieval methods
    public MyState getState()
    {
        return myState;
    }
    
    public CombatScript combat()
    {
        return this.combatCode;
    }
    
    public GameObject getObject()
    {
        return gameObject;
    }
    
}
