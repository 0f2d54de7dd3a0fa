using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps up to currLevel*enemyAmount live E-B enemies around this point, spawning at most one per
/// frame.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    private WorldState worldState;
    private List<GameObject> spawnlings;
    private float spawnTimer;//main key variable of controlling spawn timing
    private int currLevel, enemyAmount;//when does it spawn

    public bool spawnPoint;

    // Start is called before the first frame update
    void Start()
    {
        spawnPoint=true;
        worldState = GameObject.Find("Main Camera").GetComponent<WorldState>();
        spawnlings=new List<GameObject>();
        spawnTimer = 1f;
        currLevel = 1;
        enemyAmount = 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (worldState.spousesLive())
        {
            //list cleanup
            int i=0;
            // The index only advances when nothing was removed, so no entry is skipped after a
            // removal.
            while (i < spawnlings.Count)
            {
                if (!spawnlings[i].GetComponent<MyState>().isAlive())
                {
                    spawnlings.Remove(spawnlings[i]);
                }
                else i++;
            }
            currLevel = worldState.getLevel();
            
            if (canSpawn())
            {
                // Fewer spawns when spouses aren't following. Level 2 allows 4 enemies, or 80 when
                // following.
                if (!worldState.spousesLive() || !worldState.areSpousesFollowing())
                {
                    enemyAmount = 2;
                }
                else//wave type with a lot of enemies is playing
                {
                    enemyAmount = 40;
                }
                waveSpawning();
            }
        }
    }
    
    /// <summary>
    /// Spawns a whole batch every timerVal seconds. It clears the list, so it assumes the previous
    /// batch is already gone.
    /// </summary>
    void continualSpawning(float timerVal)
    {
        spawnlings.Clear();//all dead or removed already
        //timing interval
        if (spawnTimer > 0)
        {
            spawnTimer-=Time.deltaTime;
        }
        else//spawn more
        {
            spawnTimer=timerVal;//countdown timer
            for (int a=0; a < (currLevel * enemyAmount); a++)
            {
                spawnEnemy();
                //and wait until another set of enemies must be spawned
            }
        }
    }
    
    //wave type, depending on the amount of enemies
    void waveSpawning()
    {
        if (spawnlings.Count  < (currLevel * enemyAmount))
        {
            spawnEnemy();
        }
    }
    
    void spawnEnemy()
    {
        //Enemy - normal type, sample E-B
        var newClone = Instantiate(Resources.Load("Enemies/E-B", typeof(GameObject)), transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        //scripting
        newClone.GetComponent<MyState>().animator=newClone.GetComponent<Animator>();
        // Start is called by hand so the components are ready this frame, before Unity's own
        // Start. AliveORDead and EnemyAI need their references set first.
        newClone.GetComponent<MyState>().Start();
        newClone.GetComponent<MyState>().comeClose(this.gameObject);
        //data flow
        newClone.GetComponent<AliveORDead>().myState=newClone.GetComponent<MyState>();
        newClone.GetComponent<AliveORDead>().worldState=worldState;
        newClone.GetComponent<AliveORDead>().Start();//myState and worldState vars required
        
        newClone.GetComponent<CombatScript>().myState=newClone.GetComponent<MyState>();
        newClone.GetComponent<EnemyAI>().myState=newClone.GetComponent<MyState>();
        newClone.GetComponent<EnemyAI>().combatCode=newClone.GetComponent<CombatScript>();
        newClone.GetComponent<EnemyAI>().Start();//myState required within method call
        
        spawnlings.Add(newClone);
        //end of spawn and data reporting
    }
    

    bool canSpawn()//world state details
    {
        return true;
    }
}
