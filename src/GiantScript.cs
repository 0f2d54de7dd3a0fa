/*
 * Controls a boss that, while alive and with a living non-enemy target within 20 units, launches
 * one of three random attack patterns: nine timed minion spawns, nine timed fireball volleys aimed
 * between the two players, or a pair of fire pillars. The summoning flag gates attacks. GiantDice
 * sets it when it starts a pattern, and DetermineSummonInterval clears it only at 12 HP and a
 * level-dependent lives count. Ability re-arms checkLives after 4 s. On death the boss marks the
 * current room cleared once, and nextLvl advances the world level, triggers an explosion and then
 * destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiantScript : MonoBehaviour
{
    public MyState myState;
    public WorldState worldState;
    public WorldRooms worldRooms;
    public GameObject levelScreen;
    /// <summary>
    /// checkLives lets DetermineSummonInterval clear summoning only once per ability window;
    /// Ability sets it back to true when the window ends.
    /// </summary>
    bool checkLives = true;
    bool affected;
    bool fallen;
    bool summoning;
    bool pillars;

    void Start()
    {
        fallen = false;
        pillars = false;
        summoning = false;
        checkLives = true;
        worldState = Camera.main.gameObject.GetComponent<WorldState>();
        worldRooms = Camera.main.gameObject.GetComponent<WorldRooms>();
        levelScreen = GameObject.Find("Canvas").gameObject.transform.Find("LevelScreen").gameObject;
    }

    void Update()
    {
        // The affected flag makes the death handling, including hiding Ability and the room's
        // setContains(100, 1) call, happen on a single frame only.
        if(!myState.isAlive() && !affected)
        {            
            transform.Find("Ability").gameObject.SetActive(false);
            worldRooms.curr.cleared = true;
            worldRooms.curr.holder = true;
            worldRooms.curr.setContains(100, 1);
            affected = true;
        }
        // GiantDice runs before DetermineSummonInterval, so a summoning flag cleared on this frame
        // starts the next attack on the following frame.
        if (myState.isAlive() && playersNearBy() && !worldState.GetComponent<WaveSpawner>().Cheat)
        {
            GiantDice();
            DetermineSummonInterval();
        }
    }

    /// <summary>
    /// Summoning is cleared only at 12 HP and when lives match the thresholds for the current
    /// level: 6 on level 1; 8 or 4 on level 2; 9, 6 or 3 on level 3; every even count from 10 to 2
    /// on level 4; and any count on level 5. Other levels never clear it. Example: on level 3 with
    /// 6 lives at 12 HP, both summoning and checkLives become false.
    /// </summary>
    void DetermineSummonInterval()
    {
        if (checkLives && myState.getHP() == 12)
        {
            int giantLevel = worldState.getLevel();
            if (giantLevel == 1)
            {
                if (myState.getLives() == 6)
                {
                    summoning = false;
                    checkLives = false;
                }
            }
            else if(giantLevel == 2)
            {
                if (myState.getLives() == 8 || myState.getLives() == 4)
                {
                    summoning = false;
                    checkLives = false;
                }
            }
            else if (giantLevel == 3)
            {
                if (myState.getLives() == 9 || myState.getLives() == 6 || myState.getLives() == 3)
                {
                    summoning = false;
                    checkLives = false;
                }
            }
            else if (giantLevel == 4)
            {
                if (myState.getLives() == 10 || myState.getLives() == 8 || myState.getLives() == 6 || myState.getLives() == 4 || myState.getLives() == 2)
                {
                    summoning = false;
                    checkLives = false;
                }
            }
            else if(giantLevel == 5)
            {
                summoning = false;
                checkLives = false;
            }
        }
    }

    void GiantDice()
    {
        if (!summoning)
        {
            summoning = true;
            // Random.Range with int arguments excludes the upper bound, so roll is 1, 2 or 3.
            int roll = Random.Range(1, 4);
            myState.setAction("S");
            transform.Find("Ability").gameObject.SetActive(true);
            if(roll == 1)
            {
                MinnionScript();
            }
            else if(roll == 2)
            {
                FireScript();
            }
            else if(roll == 3)
            {               
                FirePillarScript();
            }
            // Ability runs alongside the pattern's own coroutines and ends the "S" action after 4
            // s, even if spawns from the pattern are still pending.
            StartCoroutine(Ability());
        }        
    }

    //MakeMinnionPattern
    void MinnionScript()
    {
        // All nine coroutines start together, and each waits num * 0.5 s, so minions appear every
        // half second from 0.5 s to 4.5 s.
        StartCoroutine(SpawnMin(1f));
        StartCoroutine(SpawnMin(2f));
        StartCoroutine(SpawnMin(3f));
        StartCoroutine(SpawnMin(4f));
        StartCoroutine(SpawnMin(5f));
        StartCoroutine(SpawnMin(6f));
        StartCoroutine(SpawnMin(7f));
        StartCoroutine(SpawnMin(8f));
        StartCoroutine(SpawnMin(9f));
    }

    IEnumerator SpawnMin(float num)
    {
        float radius = 6;
        float k = 0;
        float durat = num *0.5f;
        while (k < durat)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        // With int arguments this yields 0 or 1, stored as a float, which decides whether the x
        // range reaches 6 units to the right or to the left.
        float num2 = Random.Range(0, 2);
        if(num2 == 0)
        {
            num2 = radius;
        }
        else
        {
            num2 = radius * -1;
        }
        // x lies between 2 units right of the boss and the chosen side's 6-unit offset, and y lies
        // between 1.5 and 6 units above the boss.
        Vector3 spawnLoc = new Vector3(Random.Range(this.transform.position.x + 2f, this.transform.position.x + num2), Random.Range(this.transform.position.y + 1.5f, this.transform.position.y + radius), 0);
        GameObject myMinnion = Instantiate(Resources.Load("Enemies/E-N", typeof(GameObject)), spawnLoc, Quaternion.Euler(0, 0, 0)) as GameObject;
        InnitiateMinnion(myMinnion);
    }
    
    /// <summary>
    /// The minion is linked to this boss through myParent and Hostile.myGiant, and its behaviour
    /// components stay disabled until RiseMinnion turns them back on.
    /// </summary>
    void InnitiateMinnion(GameObject minnion)
    {
        minnion.GetComponent<MyState>().myParent = this.gameObject;
        minnion.GetComponent<MyState>().setAction("E");
        minnion.GetComponent<Hostile>().myGiant = this.gameObject;
        minnion.GetComponent<CombatScript>().enabled = false;
        minnion.GetComponent<EnemyAI>().enabled = false;
        minnion.GetComponent<Respawning>().enabled = false;
        minnion.GetComponent<Flasher>().enabled = false;
        minnion.GetComponent<Hostile>().enabled = false;
        StartCoroutine(RiseMinnion(minnion));
    }

    /// <summary>
    /// After about 0.3 s, every component disabled in InnitiateMinnion is enabled again and the
    /// action changes from "E" to "W".
    /// </summary>
    IEnumerator RiseMinnion(GameObject minnion)
    {
        float k = 0;
        while (k < 0.3f)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        minnion.GetComponent<CombatScript>().enabled = true;
        minnion.GetComponent<EnemyAI>().enabled = true;
        minnion.GetComponent<Respawning>().enabled = true;
        minnion.GetComponent<Flasher>().enabled = true;
        minnion.GetComponent<Hostile>().enabled = true;      
        minnion.GetComponent<MyState>().setAction("W");
    }
    
    //MakeFirePattern
    void FireScript()
    {
        // Volleys fall at 0.8 s steps from about 0.8 s to 7.2 s, and each volley holds one to
        // three fireballs.
        StartCoroutine(callFire(1));
        StartCoroutine(callFire(2));
        StartCoroutine(callFire(3));
        StartCoroutine(callFire(4));
        StartCoroutine(callFire(5));
        StartCoroutine(callFire(6));
        StartCoroutine(callFire(7));       
        StartCoroutine(callFire(8));
        StartCoroutine(callFire(9));
    }

    IEnumerator callFire(float num)
    {
        float k = 0.01f;
        float durat = 0.8f*num;
        while (k < durat)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        int numFires = Random.Range(1, 4);
        for(int i = 0; i < numFires; i++)
        {
            summonFireBall();
        }
    }

    void summonFireBall()
    {
        GameObject shade = Instantiate(Resources.Load("Effects/Fire/FireBallShade", typeof(GameObject)), setShadowTarget(), Quaternion.Euler(0, 0, 0)) as GameObject;
        // Start is called directly on both the shadow and the fireball, the latter after
        // shouldFall and myShadow are assigned on the fireball and its SecondFireBall child.
        shade.GetComponent<FireShadow>().Start();
        GameObject fire = Instantiate(Resources.Load("Effects/Fire/FireBall", typeof(GameObject)), getShadowTarget(shade), Quaternion.Euler(0, 0, 0)) as GameObject;
        fire.GetComponent<FireBall>().shouldFall = true;
        fire.GetComponent<FireBall>().myShadow = shade;
        fire.transform.Find("SecondFireBall").GetComponent<FireBall>().shouldFall = true;
        fire.transform.Find("SecondFireBall").GetComponent<FireBall>().myShadow = shade;
        fire.GetComponent<FireBall>().Start();
    }

    Vector3 setShadowTarget()
    {
        // The target is the midpoint of the two players, offset in x and y by up to half their
        // distance. For example, players at (0,0) and (4,0) give the midpoint (2,0) with offsets
        // from -2 to 2.1. z matches the boss.
        float radGaia = (Vector3.Distance(worldState.getP1Coords(), worldState.getP2Coords()) / 2);
        float posx = worldState.getP1Coords().x + (worldState.getP2Coords().x - worldState.getP1Coords().x) / 2;
        float posy = worldState.getP1Coords().y + (worldState.getP2Coords().y - worldState.getP1Coords().y) / 2;
        Vector3 targ = new Vector3(posx, posy, 0);

        return new Vector3(targ.x + Random.Range(-radGaia, radGaia + 0.1f), targ.y + Random.Range(-radGaia, radGaia + 0.1f), this.transform.position.z);
    }

    Vector3 getShadowTarget(GameObject shade)
    {
        // The fireball spawns 40 to 60.1 units straight above its shadow.
        float heigh = Random.Range(40f, 60.1f);
        return new Vector3(shade.transform.position.x, shade.transform.position.y + heigh, shade.transform.position.z);
    }

    //MakeFirePillars
    void FirePillarScript()
    {
        // While pillars from an earlier roll still exist, a roll of 3 runs the minion pattern
        // instead.
        if (pillars)
        {
            MinnionScript();
        }
        else
        {
            pillars = true;
            GameObject pill1 = MakePillar();
            GameObject pill2 = MakePillar();
            // Both pillars spawn at the boss's position, and PillarTimer sends them away after 12
            // s, clearing pillars so a later roll can make new ones.
            StartCoroutine(PillarTimer(pill1,pill2));
        }
    }

    GameObject MakePillar()
    {
        Vector3 pillLoc = this.transform.position;
        GameObject myPill = Instantiate(Resources.Load("Effects/Fire/FirePillar", typeof(GameObject)), pillLoc, Quaternion.Euler(0, 0, 0)) as GameObject;
        myPill.GetComponent<PillarCode>().myGiant = this.gameObject;
        return myPill;
    }

    IEnumerator PillarTimer(GameObject go1, GameObject go2)
    {
        float k = 0;
        while (k < 12)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        go1.GetComponent<PillarCode>().FlyAway();
        go2.GetComponent<PillarCode>().FlyAway();
        pillars = false;
    }

    //Shared Functions
    IEnumerator Ability()
    {
        // Ending the ability hides the Ability child, sets action "I" and re-enables the lives
        // check, but it does not stop minion or fire coroutines still running.
        float k = 0;
        while (k < 4)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        this.transform.Find("Ability").gameObject.SetActive(false);
        myState.setAction("I");
        checkLives = true;
    }

    /// <summary>
    /// Returns true at the first collider within 20 units whose CombatScript state is alive and of
    /// a type other than "Enemy" or "Giant"; colliders without a CombatScript are skipped.
    /// </summary>
    bool playersNearBy()
    {
        Vector2 myPos = transform.position;
        Collider2D[] nearbyTargets = Physics2D.OverlapCircleAll(myPos, 20f);
        foreach (Collider2D col in nearbyTargets)
        {
            CombatScript csObj;
            bool isTarget = col.TryGetComponent<CombatScript>(out csObj);
            if (isTarget)
            {
                if(csObj.getState().getType() != "Enemy" && csObj.getState().getType() != "Giant" && csObj.getState().isAlive())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// fallen makes this run only once. Below level 5 the level screen is shown and the world
    /// levels up; at level 5, LevelUp and clearAllRooms run instead of the screen.
    /// </summary>
    public void nextLvl()
    {
        if (!fallen)
        {
            if(worldState.getLevel() == 5)
            {
                worldState.LevelUp();
                worldRooms.clearAllRooms();
            }
            else
            {
                levelScreen.SetActive(true);
            }

            if (worldState.getLevel() < 5)
            {
                worldState.LevelUp();
            }
            else
            {
                worldRooms.clearAllRooms();
            }
            // Two seconds later LevelUpText sets off an explosion, and two seconds after that
            // finallyLeveled hides the level screen and destroys the boss.
            StartCoroutine(LevelUpText());
            fallen = true;
        }      
    }
    IEnumerator LevelUpText()
    {
        float k = 0;
        while (k < 2f)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        Vector3 boomLoc = new Vector3(this.transform.position.x + 12, this.transform.position.y, 0);
        // The second character of the direction string is the horizontal side, so "TL" or "BL"
        // places the explosion 12 units to the left instead of the right.
        if (myState.getDir()[1] == 'L')
        {
            boomLoc = new Vector3(this.transform.position.x - 12, this.transform.position.y, 0);
        }
        // The explosion host is a new empty object, and BoomScript is added to it and triggered at
        // boomLoc with "Brown".
        GameObject Boom = new GameObject("E-GBoom");
        Boom.AddComponent<BoomScript>();
        Boom.GetComponent<BoomScript>().causeExplosion(boomLoc, "Brown");
        StartCoroutine(LevelUpNow());
    }

    IEnumerator LevelUpNow()
    {
        float k = 0;
        while (k < 2f)
        {
            k = k + Time.deltaTime;
            yield return null;
        }
        finallyLeveled();
    }

    void finallyLeveled()
    {
        levelScreen.SetActive(false);
        Destroy(this.gameObject);
    }

}
