/*
 * Fills the room grid with batch indices, then spawns and despawns each room's contents as rooms
 * are entered and left. setUpGroups must run before spawnBlock or displayCurr, because
 * room.contains is used as an index into enemArr and every entry is null until then. populateGrid
 * walks every room with one shared counter, batchPrb. The counter advances past values that
 * worldCoords.closeBy reports and wraps to zero at a limit set by the level. Holder rooms get
 * index 9 or 10 instead. spawnBlock also moves the spouse object into a room whose index is 10
 * whenever the spouses are not alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatchSpawner : MonoBehaviour
{
    public WorldRooms worldCoords;
    public WorldState worldState;
    /// <summary>
    /// Indexed by room.contains, with valid indices 0 to 10; index 10 is the only one that triggers
    /// the spouse placement in spawnBlock.
    /// </summary>
    public string[] enemArr = new string[11];
    public List<room> allRooms;
    public int currLevel;

    public void setUpGroups()
    {
        enemArr[0] = "E-T";
        enemArr[1] = "E-D";
        enemArr[2] = "E-E";
        enemArr[3] = "E-P";
        enemArr[4] = "E-O";
        enemArr[5] = "E-M";
        enemArr[6] = "E-G";
        enemArr[7] = "E-W";
        enemArr[8] = "E-S";
        enemArr[9] = "E-I";
        enemArr[10] = "HotBath";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void spawnBlock(room curr)
    {
        // Contents of 11 or more spawn no batch, but the room's points are still spawned below.
        if(curr != null && curr.contains < 11)
        {
            curr.spawnBatch(enemArr[curr.contains]);
            // When a spouse room with index 10 is entered and the spouses are not alive, they are
            // revived here with one life, 4 units below the room's centre.
            if(curr.contains == 10 && ! worldState.spousesLive())
            {
                // The spouse room is taken from worldCoords.curr, not from the curr argument, so
                // the two are assumed to be the same room.
                worldCoords.spouseRoom = worldCoords.curr;
                GameObject spouseObj = worldState.findSpouses();
                spouseObj.transform.position = new Vector3(curr.coords.x, curr.coords.y-4, 0);
                spouseObj.GetComponent<MyState>().setLives(1);
                spouseObj.GetComponent<MyState>().setAlive(true);
                if(spouseObj.GetComponent<Respawning>().waitingAtBath)
                {
                    spouseObj.transform.Find("AW").gameObject.GetComponent<SpriteRenderer>().enabled = true;
                    spouseObj.transform.Find("ZW").gameObject.GetComponent<SpriteRenderer>().enabled = true;
                    spouseObj.transform.Find("SpousesShadow").gameObject.SetActive(true);
                }
            }
        }
        if(curr != null)
        {
            curr.spawnPoints();
        }
    }

    /// <summary>
    /// Unlike spawnBlock, this has no null check, so prev must be set before it is called.
    /// </summary>
    public void despawnBlock(room prev)
    {
        if(prev.contains < 11)
        {
            prev.despawnBatch();
        }
        prev.despawnPoints();
    }

    public void populateGrid()
    {
        // The tutorial camera object skips generation and only places the two fixed holder
        // contents below.
        if(gameObject.name != "Main CameraTut")
        {
            currLevel = worldState.getLevel();
            worldCoords.clearAllRooms();
            // The counter is not reset between rooms, so each room continues from the value the
            // previous room ended on.
            int batchPrb = 1;
            foreach(room aRoom in worldCoords.allRooms)
            {
                // Example on level 1, where the wrap limit is 4 + 1 = 5: if batchPrb is 4 and
                // closeBy(4, ...) holds, it becomes 5 and wraps to 0, and the room gets 0 if
                // closeBy(0, ...) is false. Level 2 also wraps at 5 rather than 6, and level 3
                // wraps at 7.
                while(worldCoords.closeBy(batchPrb, aRoom.number[0],aRoom.number[1]))
                {
                    batchPrb++;
                    if(currLevel == 2)
                    {
                        if(batchPrb == 5)
                        {
                            batchPrb = 0;
                        }
                    }
                    else
                    {
                        if(batchPrb == (4 + currLevel))
                        {
                            batchPrb = 0;
                        }
                    }
                }

                
                // The current room and the spouse room keep their existing contents, so
                // regenerating never changes what the players are standing in.
                if(! aRoom.holder && aRoom != worldCoords.curr && aRoom != worldCoords.spouseRoom)
                {
                    aRoom.setContains(batchPrb, currLevel);
                    aRoom.cleared = false;
                }
                else if(aRoom.holder)
                {
                    if(aRoom.giant && !aRoom.cleared)
                    {
                        aRoom.setContains(9, currLevel);
                    }
                    else if(aRoom.giant == false && ! aRoom.cleared)
                    {
                        aRoom.setContains(10, currLevel);
                    }
                }
            }
            displayGrid();
        }
        else
        {
            worldCoords.getRoom(7,7).setContains(9, 1);
            worldCoords.getRoom(6,6).setContains(10, 1);
        }

    }

    public void displayGrid()
    {
    }

    public void displayCurr() 
    {
        int contents = worldCoords.curr.contains;
        // 100 marks an empty room; any other value must be from 0 to 10 to index enemArr.
        if(contents == 100)
        {
            Debug.Log("Empty");
        }
        else
        {
            Debug.Log(enemArr[contents]);
        }
        
    }

    public void populateGiants()
    {
    }

    private room getRoom(int r, int c)
    {
        return worldCoords.getRoom(r,c);
    }

}
