/*
 * Models one room of the world map: its centre, four corner points, links to up to four
 * neighbours, and the batch of enemies or bath it spawns. The constructor lays out corner points
 * from size. setPath connects neighbours both ways and pulls linked corners inward, and setUpLinks
 * fills each unlinked slot of links from another slot. setContains picks a count and spawn spread
 * for a content code, spawnBatch and despawnBatch create and destroy that batch, and spawnPoints
 * and despawnPoints do the same for corner waypoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class room{
    /// <summary>
    /// Passed to spawned enemies as roomNum, so Respawning can find this room again through
    /// WorldRooms.getRoom.
    /// </summary>
    public int[] number = new int[2];
    public int size;
    public int totalLinks;
    public Vector2 coords;
    public float outerX;
    public float outerY;
    public Vector2 pointTR;
    public Vector2 pointTL;
    public Vector2 pointBR;
    public Vector2 pointBL;
    public List<GameObject> myPoints;
    /// <summary>
    /// A slot still equal to coords counts as empty; setUpLinks relies on that marker.
    /// </summary>
    public Vector2[] links = new Vector2[4];//first ->tl, second is -> tr, third ->br, fourth ->bl
    public room linkTR;
    public room linkTL;
    public room linkBR;
    public room linkBL;

    public bool cleared;

    //Log to determine which variation gets spawned, along with the number to spawn.
    public int contains; 


    //For safe rooms only, determines whether or not it's got a Wife in it. 
    public bool holder;
    public bool giant;
    /// <summary>
    /// batchCount is the size spawnBatch tops myBatch up to. randMin and randMax bound the random
    /// offset from coords for each spawn.
    /// </summary>
    public int batchCount;
    public int bathNum;
    public List<GameObject> myBatch;
    public float randMin;
    public float randMax;

    public room(int[] naam, Vector2 koorde, int roomSize){
        number = naam;
        coords = koorde;
        
        linkTR = null;
        linkTL = null;
        linkBR = null;
        linkBL = null;

        size = roomSize;

        // Unlinked corners sit well outside the room: for size 5, outerX is 22 and outerY 17, so
        // pointTL is coords + (-22, 17).
        outerX = size * 2 + 12;
        outerY = size + 12;



        pointTL = new Vector2(coords.x - outerX, coords.y + outerY);
        pointTR = new Vector2(coords.x + outerX, coords.y + outerY);
        pointBR = new Vector2(coords.x + outerX, coords.y - outerY);
        pointBL = new Vector2(coords.x - outerX, coords.y - outerY);
        myPoints = new List<GameObject>();

        links[0] = coords;
        links[1] = coords;
        links[2] = coords;
        links[3] = coords;

        totalLinks = 0;
        cleared = false;

        
        contains = 100;
        holder = false;
        giant = false;
        myBatch = new List<GameObject>();



        batchCount = 0;

        
    }
    
    public void setPath(room rTL, room rTR){

        if(rTL != null){
            linkTL = rTL;
            // Links are set in both directions, but the neighbour's corner points, links and
            // totalLinks change only when its own setPath runs. This room's BR and BL links come
            // only from other rooms' setPath calls.
            rTL.linkBR = this;
        }
        if(rTR != null){
            linkTR = rTR;
            rTR.linkBL = this;
        }

        // Linked corners move inward: with size 5, vertLinks is 9 and diagLinks 4, so a linked
        // pointTR is coords + (9, 4).
        float vertLinks = size * 2 - 1;
        float diagLinks = size - 1;

        if(linkTL != null){
            pointTL = new Vector2(coords.x - vertLinks, coords.y + diagLinks);
            links[0] = pointTL;
            totalLinks++;
        }

        if(linkTR != null){
            pointTR = new Vector2(coords.x + vertLinks, coords.y + diagLinks);
            links[1] = pointTR;
            totalLinks++;
        }

        if(linkBR != null){
            pointBR = new Vector2(coords.x + vertLinks, coords.y - diagLinks);
            links[2] = pointBR;
            totalLinks++;
        }

        if(linkBL != null){
            pointBL = new Vector2(coords.x - vertLinks, coords.y - diagLinks);
            links[3] = pointBL;
            totalLinks++;
        }

        setUpLinks();
    }

    public void setUpLinks(){
        Vector2[] tempLinks = new Vector2[4];
        // tempLinks refers to the same array as links, so a slot filled earlier in this loop
        // counts as linked for the slots after it.
        tempLinks = links;

        for(int k = 0; k < 4; k++){
            if(links[k] == coords){
                links[k] = findOpenLink(k, tempLinks);
            }
        }
    }

    public Vector2 findOpenLink(int pos, Vector2[] original){
        // For slot pos, this first tries the opposite slot (pos + 2, wrapped) and then the one
        // before it (pos - 1, wrapped). For pos 0, the top-left slot, it returns slot 2's point if
        // that is linked, otherwise whatever slot 3 holds.
        int posB = pos + 2;
        if(posB > 3){
            posB = posB - 4;
        }
        int posA = pos - 1;
        if(posA == -1){
            posA = 3;
        }
        int posC = posB + 1;
        if(posC == 4){
            posC = 0;
        }

        if(original[posB] != coords){
            return original[posB];
        }
        if(original[posA] != coords){
            return original[posA];
        }
        return original[posC];
    }

    //Key word for contains:
    //0 -> Slims
    //1 -> Bird
    //2 -> Ghee
    //3 -> Baboons
    //4 -> Mml

    //5 -> Die Son-slim
    //6 -> Die Giant Bird
    //7 -> Die Giant ghee

    //8 -> B-Optrek
    //9 -> Shrine
    //10->Mainbath
    public void setContains(int val, int currLevel){
        // Random.Range with integer arguments excludes the maximum, so Range(7, 11) yields 7 to
        // 10; at level 2 that becomes 14 to 20. Codes 5, 6, 8, 9 and 10 ignore the level, with
        // code 8 giving 1 or 2. An unknown code gives 0 and keeps the previous spread.
        contains = val;
        switch (contains){
            case 0:
                batchCount = UnityEngine.Random.Range(7,11) * currLevel;
                randMin = 0;
                randMax = 1;
                break;

            case 1:
                batchCount = UnityEngine.Random.Range(5, 10) * currLevel;
                randMin = 0;
                randMax = 1;
                break;

            case 2:
                batchCount = UnityEngine.Random.Range(7, 11) * currLevel;
                randMin = 0;
                randMax = 1;
                break;

            case 3:
                batchCount = UnityEngine.Random.Range(5, 8) * currLevel;
                randMin = 0;
                randMax = 1;
                break;

            case 4:
                batchCount = UnityEngine.Random.Range(5, 10) * currLevel;
                randMin = 0;
                randMax = 1;
                break;

            case 5:
                batchCount = 4;
                randMin = 0;
                randMax = 1;
                break;

            case 6:
                batchCount = 1;
                randMin = 0;
                randMax = 1;
                break;

            case 7:
                batchCount = UnityEngine.Random.Range(7, 11) * currLevel;
                randMin = 0;
                randMax = 1;
                break;

            case 8:
                batchCount = UnityEngine.Random.Range(1,3);
                randMin = 0;
                randMax = 1;
                break;
            
            case 9:
                batchCount = 1;
                // Each axis is offset independently by between -10 and 0, so these spawns land
                // down and to the left of coords.
                randMin = -10;
                randMax = 0;
                break;
            
            case 10:
                batchCount = 1;
                randMin = 0;
                randMax = 0;
                break;

            default:
                batchCount = 0;
                break;


        }
    }

    public void spawnBatch(string enemName){
        if(contains != 10){
            // Starting at myBatch.Count makes this a top-up. Members still present are kept and
            // only the shortfall is created, so repeated calls don't duplicate a full batch.
            for(int k = myBatch.Count; k < batchCount; k++){
                Vector3 spawnposition = new Vector3(coords.x + UnityEngine.Random.Range(randMin,randMax), coords.y + UnityEngine.Random.Range(randMin,randMax),0);
                    
                GameObject? enemy = null;
                if(enemName != "E-I"){
                    enemy = GameObject.Instantiate(Resources.Load("Enemies/" + enemName , typeof(GameObject)), spawnposition, Quaternion.Euler(0,0,0)) as GameObject;
                    MyState eState = enemy.GetComponent<MyState>();
                    Animator eAnim = enemy.GetComponent<Animator>();
                    eState.animator = eAnim;
                    // Each enemy's MyState, CombatScript, EnemyAI and Respawning are linked by
                    // hand and their Start methods called at once, so references and starting
                    // values are in place as soon as it is created.
                    eState.Start();
                    CombatScript eComb = enemy.GetComponent<CombatScript>();
                    GameObject mainCam = Camera.main.gameObject;
                    WorldRooms worldC = mainCam.GetComponent<WorldRooms>();
                    EnemyAI eAI = enemy.GetComponent<EnemyAI>();
                    Respawning eRespawn = enemy.GetComponent<Respawning>();

                    eComb.myState = eState;
                    eAI.myState = eState;
                    eAI.combatCode = eComb;
                    eAI.worldCoords = worldC;
                    eAI.roomNum = number;
                    eAI.waveType = false;

                    WorldState worldS = mainCam.GetComponent<WorldState>();
                    
                    eRespawn.myState = eState;
                    eRespawn.worldState = worldS;
                    eRespawn.Start();
                    eAI.Start();


                }
                else if(TutState.tutPhase == 0){
                    enemy = GameObject.Instantiate(Resources.Load("Enemies/" + enemName , typeof(GameObject)), new Vector3(coords.x, coords.y - 7, 0), Quaternion.Euler(0,0,0)) as GameObject;
                }
                
                // Every spawned enemy is kept in myBatch; "E-I" spawns only in tutorial phase 0.
                if(enemy != null){
                    myBatch.Add(enemy);
                }
                
            }
        }
        else if(contains == 10){
            // This branch has no count check and adds one HotBath prefab per call, chosen by
            // bathNum: bathNum 2 loads "Baths/HotBath2".
            Vector3 spawnposition = new Vector3(coords.x, coords.y,0);
            GameObject? enemy = GameObject.Instantiate(Resources.Load("Baths/HotBath" + bathNum.ToString() , typeof(GameObject)), spawnposition, Quaternion.Euler(0,0,0)) as GameObject;
            myBatch.Add(enemy);
        }
    }

    public void despawnBatch(){
        // Each object leaves the list before Destroy, so the loop ends once the list is empty.
        while(myBatch.Count > 0){
            GameObject enemy = myBatch[0];
            myBatch.Remove(enemy);
            GameObject.Destroy(enemy);
        }
    }

    public void spawnPoints(){
        // Waypoints are created in TL, TR, BL, BR order, which differs from the order of links.
        GameObject wayPoint = GameObject.Instantiate(Resources.Load("UI/WayPoints/WayPoint" , typeof(GameObject)), new Vector3(pointTL.x,pointTL.y,0f), Quaternion.Euler(0,0,0)) as GameObject;
        myPoints.Add(wayPoint);
        wayPoint = GameObject.Instantiate(Resources.Load("UI/WayPoints/WayPoint" , typeof(GameObject)), new Vector3(pointTR.x,pointTR.y,0f), Quaternion.Euler(0,0,0)) as GameObject;
        myPoints.Add(wayPoint);
        wayPoint = GameObject.Instantiate(Resources.Load("UI/WayPoints/WayPoint" , typeof(GameObject)), new Vector3(pointBL.x,pointBL.y,0f), Quaternion.Euler(0,0,0)) as GameObject;
        myPoints.Add(wayPoint);
        wayPoint = GameObject.Instantiate(Resources.Load("UI/WayPoints/WayPoint" , typeof(GameObject)), new Vector3(pointBR.x,pointBR.y,0f), Quaternion.Euler(0,0,0)) as GameObject;
        myPoints.Add(wayPoint);
    }

    public void despawnPoints(){
        while(myPoints.Count > 0){
            GameObject wayPoint = myPoints[0];
            myPoints.Remove(wayPoint);
            GameObject.Destroy(wayPoint);
        }
    }
    public void makeHolder(){
        holder = true;
    }
    public void makeGiant(){
        holder = true;
        giant = true;
    }
    /// <summary>
    /// Also clears giant and sets the bathNum that spawnBatch uses for code 10.
    /// </summary>
    public void makeBath(int k){
        holder = true;
        giant = false;
        bathNum = k;
    }
}
