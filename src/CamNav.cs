/*
 * Camera controller for two characters in a grid of rooms that links four corner directions. Each
 * frame checkThePoints looks for a living character past one of the current room's corner points.
 * When one is found, it switches worldCoords.curr to the linked room, spawns that room, and starts
 * lerping the camera toward it. On arrival both characters are placed near the entry corner and
 * reset, the wave spawns are cleared, and the previous room is despawned. Outside a shift, moveCam
 * follows a scaled midpoint of the two characters and checkBounds clamps both inside the viewport.
 * Room state is shared with WorldRooms and BatchSpawner through curr, spouseRoom and prev.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamNav : MonoBehaviour
{
    public GameObject afr, zul; //The two target objects to follow. Hardcoded
    public Camera cam; //The camera obj that attatched to above
    public WorldState worldState;
    public WorldRooms worldCoords;
    public bool locked, boxed; //Whether the camera is forced to follow them, and whether it is allowed to see beyong boundaries
    public bool shifting;
    public float  shiftTime;
    public Vector2 newOrigin;
    public string fromDir;
    public float innerCircle; 
    /// <summary>
    /// The room left on the last transition; it is despawned when the shift completes or in
    /// teleportToSpouse.
    /// </summary>
    public room prev;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        locked = false;
        boxed = true;
        shifting = false;
        shiftTime = 0f;
        newOrigin = new Vector2(0,0);
        fromDir = "";
        innerCircle = 0f;
        // Spawns the contents of the starting room.
        spawnBlock();
    }

    // Update is called once per frame
    void Update()
    {
        // Detection runs first; moveCam then does nothing while a shift is under way, and clamping
        // runs against the final camera position.
        checkThePoints();
        moveCam();
        checkBounds();
    }

    private void moveCam()
    {
        if(! shifting)
        {
            // Also sets the arrival threshold used in checkThePoints. If a shift starts before
            // moveCam has ever run, innerCircle is still 0 and arrival needs a distance under 1.
            innerCircle = 7f;
            // The camera moves only a fraction of the characters' offset. Example: with camSize
            // 14, camWidth is 4 and camHeight is 2, so a midpoint 8 right and 4 up of the room
            // centre puts the camera 2 right and 2 up.
            float camWidth = 2*worldCoords.camSize/innerCircle;
            float camHeight = (worldCoords.camSize/innerCircle);
            Vector3 midPnt = getMidPnt();
            Vector3 blockPnt = worldCoords.curr.coords;
            cam.transform.position = new Vector3((midPnt.x/camWidth) + blockPnt.x, (midPnt.y/camHeight) + blockPnt.y, cam.transform.position.z); 
        }
    }

    private Vector3 getMidPnt() //Calculates the midpoint of the camera's Rect bounded by two points
    {
        float midPntX = afr.transform.position.x + ((zul.transform.position.x - afr.transform.position.x) / 2);
        float midPntY = afr.transform.position.y + ((zul.transform.position.y - afr.transform.position.y) / 2);

        // Returned relative to the room centre, which moveCam adds back after scaling.
        return new Vector3(midPntX - worldCoords.curr.coords.x, midPntY - worldCoords.curr.coords.y, cam.transform.position.z);
    }

    private void checkThePoints() //For both points, check if one of 4 boundaries, if so then shift in that direction
    {
        MyState afrState = afr.GetComponent<MyState>(), zulState = zul.GetComponent<MyState>();
        if(! shifting)
        {
            Vector3 afrCoords = afr.transform.position, zulCoords = zul.transform.position;
            checkPerPlayer(afrCoords, afrState);
            checkPerPlayer(zulCoords, zulState);
        }
        else
        {
            if(shifting)
            {
                Vector3 target = new Vector3(worldCoords.curr.coords.x, worldCoords.curr.coords.y, -1f);
                shiftTime += Time.deltaTime;
                // t grows with shiftTime and the lerp starts from the current position each frame,
                // so the camera converges faster over time and reaches the target by one second.
                cam.transform.position = Vector3.Lerp(cam.transform.position, target, shiftTime / 1f);
                // Arrival counts at innerCircle + 1 units, 8 normally, so the handover happens
                // before the camera is fully centred and moveCam takes over from there.
                if(Vector3.Distance(cam.transform.position, target) < innerCircle + 1)
                {
                    // Each character is placed 1 unit along one axis and 3 along the other from
                    // newOrigin, the new room's corner facing the one that was crossed, with the
                    // signs taken from fromDir.
                    float thetaRoot = 1f;
                    float radius = 3f;
                    if(fromDir == "BR")
                    {
                        afr.transform.position = new Vector3(newOrigin.x + thetaRoot, newOrigin.y - radius, 0);
                        zul.transform.position = new Vector3(newOrigin.x + radius, newOrigin.y - thetaRoot, 0);
                    }
                    else if(fromDir == "TL")
                    {
                        afr.transform.position = new Vector3(newOrigin.x - thetaRoot, newOrigin.y + radius, 0);
                        zul.transform.position = new Vector3(newOrigin.x - radius, newOrigin.y + thetaRoot, 0);
                    }
                    else if(fromDir == "BL")
                    {
                        afr.transform.position = new Vector3(newOrigin.x - thetaRoot, newOrigin.y - radius, 0);
                        zul.transform.position = new Vector3(newOrigin.x - radius, newOrigin.y - thetaRoot, 0);
                    }
                    else if(fromDir == "TR")
                    {
                        afr.transform.position = new Vector3(newOrigin.x + radius, newOrigin.y + thetaRoot, 0);
                        zul.transform.position = new Vector3(newOrigin.x + thetaRoot, newOrigin.y + radius, 0);
                    }
                    // Both characters are left idle ("I") and facing the crossing direction.
                    resetState(afrState, fromDir);
                    resetState(zulState, fromDir);
                    afrState.clearExtras();
                    // The wave is cleared and the previous room despawned only after the
                    // characters have been moved; clearing shifting last lets detection resume
                    // next frame.
                    respawnWave();
                    despawnBlock();
                    shifting = false;
                }
            }
        }
    }

    public void respawnWave() 
    {
        // Wave spawns survive a transition only while the spouses are alive and not following.
        if(! worldState.spousesLive() || worldState.areSpousesFollowing())
        {
            WaveSpawner mySpawner = this.GetComponent<WaveSpawner>();
            // Iterates backwards so removing entries does not skip any.
            for(int i = mySpawner.spawnlings.Count - 1; i >= 0; i--)
            {
                GameObject temp = mySpawner.spawnlings[i];
                mySpawner.spawnlings.Remove(temp);
                Object.Destroy(temp);
            }
            mySpawner.spiderCount = 0;
            mySpawner.spawnAtNextBlock = true;
        }
    }

    public void resetState(MyState theState, string theDir)
    {
        theState.clearExtras();
        theState.setAction("I");
        theState.setDir(theDir);
        theState.GetComponent<Abilities>().resetState();
    }
    /// <summary>
    /// Dead characters are ignored. The two corner pairs are checked separately, so if one test
    /// from each pair holds, the second pair's room wins. Once afr starts a shift, the call for zul
    /// in the same frame does nothing.
    /// </summary>
    public void checkPerPlayer(Vector3 Coords, MyState State)
    {
        Vector2 currTL = worldCoords.curr.pointTL, currTR = worldCoords.curr.pointTR, currBL = worldCoords.curr.pointBL, currBR = worldCoords.curr.pointBR;
        Vector2 currCoords = worldCoords.curr.coords;
        if(! shifting)
        {
            if(State.isAlive())
            {
                if(Coords.x > currTR.x && Coords.y > currTR.y)
                {
                    currCoords = worldCoords.curr.linkTR.coords;
                    newOrigin = worldCoords.curr.linkTR.pointBL;
                    fromDir = "TR";
                }
                else if(Coords.x < currBL.x && Coords.y < currBL.y)
                {
                    currCoords = worldCoords.curr.linkBL.coords;
                    newOrigin = worldCoords.curr.linkBL.pointTR;
                    fromDir = "BL";
                }
                if(Coords.x > currBR.x && Coords.y < currBR.y)
                {
                    currCoords = worldCoords.curr.linkBR.coords;
                    newOrigin = worldCoords.curr.linkBR.pointTL;
                    fromDir = "BR";
                }
                else if(Coords.x < currTL.x && Coords.y > currTL.y)
                {
                    currCoords = worldCoords.curr.linkTL.coords;
                    newOrigin = worldCoords.curr.linkTL.pointBR;
                    fromDir = "TL";
                }
            }
            // A changed room position is the only signal that a corner was crossed.
            if(currCoords != worldCoords.curr.coords)
            {
                shifting = true;
                shiftTime = 0;
                prev = worldCoords.curr;
                // curr is updated before spawnBlock so the new room is spawned, and the old room
                // is kept in prev to be despawned after the shift.
                worldCoords.setCurr(currCoords);
                spawnBlock();
                if(worldState.areSpousesFollowing())
                {
                    // Following spouses move with the characters into the new room.
                    worldCoords.setSpouseRoom(currCoords);
                }
            }
        }
    }

    private void checkBounds()
    {
        if(boxed)
        {
            Vector3 afrInView = cam.WorldToViewportPoint(afr.transform.position);
            Vector3 zulInView = cam.WorldToViewportPoint(zul.transform.position);
            // Each character is clamped to the 0 to 1 viewport range on both axes and moved back
            // to the matching world point.
            afrInView.x = Mathf.Clamp01(afrInView.x);
            afrInView.y = Mathf.Clamp01(afrInView.y);
            afr.transform.position = cam.ViewportToWorldPoint(afrInView);

            zulInView.x = Mathf.Clamp01(zulInView.x);
            zulInView.y = Mathf.Clamp01(zulInView.y);
            zul.transform.position = cam.ViewportToWorldPoint(zulInView);
        }
    }

    public void despawnBlock()
    {
        this.GetComponent<BatchSpawner>().despawnBlock(prev);
    }

    public void spawnBlock()
    {
        BatchSpawner gridThing = this.GetComponent<BatchSpawner>();
        // Without an assigned WorldRooms, room (3, 3) of a WorldRooms on this object is spawned
        // instead.
        if(worldCoords == null)
        {
            gridThing.spawnBlock(this.gameObject.GetComponent<WorldRooms>().getRoom(3, 3));
        }
        else
        {
            gridThing.spawnBlock(worldCoords.curr);
        }
    }

    /// <summary>
    /// Jumps with no camera shift and without moving the characters; curr is set directly rather
    /// than through setCurr.
    /// </summary>
    public void teleportToSpouse()
    {
        prev = worldCoords.curr;
        despawnBlock();
        worldCoords.curr = worldCoords.spouseRoom;
        spawnBlock();
    }

    /// <summary>
    /// Finds the nearest "Shrine"-tagged object by squared distance to this object's position, not
    /// the characters'; returns null when none exist.
    /// </summary>
    public GameObject getClosestShrine()
    {
        GameObject[] shrineList = GameObject.FindGameObjectsWithTag("Shrine");
        GameObject closest = null;
        float distanceClos = Mathf.Infinity;
        Vector3 lPos = this.transform.position;

        foreach(GameObject shrine in shrineList)
        {
            Vector3 distance = (shrine.transform.position - lPos);
            float currDist = distance.sqrMagnitude;

            if(currDist < distanceClos)
            {
                closest = shrine;
                distanceClos = currDist;
            }
        }

        return closest;
    }
}
