using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The diamond grid of rooms for one game. Room (r, c) links top-right to (r, c+1) and top-left to
/// (r+1, c). Play starts in room (3,3); the giant and bath rooms are marked here, and the
/// BatchSpawner is asked to fill the grid.
/// </summary>
public class WorldRooms : MonoBehaviour
{
    public float camSize;
    public int roomSize = 10;
    public int gridSize = 8;
    public room curr;
    public room spouseRoom;
    public List<room> allRooms;
    private room[,] grid;

    void Start()
    {
        camSize = GetComponent<Camera>().orthographicSize;
        grid = new room[gridSize, gridSize];
        allRooms = new List<room>();
        for (int r = 0; r < gridSize; r++)
        {
            for (int c = 0; c < gridSize; c++)
            {
                grid[r, c] = new room(new int[] { r, c }, new Vector2((c - r) * 4 * roomSize, (c + r) * 2 * roomSize), roomSize);
                allRooms.Add(grid[r, c]);
            }
        }
        // Rooms below and to the left are linked first, so every setPath sees all four neighbours.
        foreach (room aRoom in allRooms)
        {
            aRoom.setPath(getRoom(aRoom.number[0] + 1, aRoom.number[1]), getRoom(aRoom.number[0], aRoom.number[1] + 1));
        }
        if (gameObject.name != "Main CameraTut")
        {
            getRoom(7, 7).makeGiant();
            getRoom(0, 7).makeGiant();
            getRoom(7, 0).makeGiant();
            getRoom(6, 2).makeGiant();
            getRoom(2, 6).makeGiant();
            getRoom(5, 5).makeBath(1);
            getRoom(1, 1).makeBath(2);
        }
        curr = getRoom(3, 3);
        spouseRoom = curr;

        BatchSpawner spawner = GetComponent<BatchSpawner>();
        spawner.setUpGroups();
        spawner.populateGrid();
    }

    public room getRoom(int r, int c)
    {
        if (r < 0 || c < 0 || r >= gridSize || c >= gridSize)
        {
            return null;
        }
        return grid[r, c];
    }

    /// <summary>
    /// Empties every room but the current one; holder rooms keep their role for the next fill.
    /// </summary>
    public void clearAllRooms()
    {
        foreach (room aRoom in allRooms)
        {
            if (aRoom != curr)
            {
                aRoom.contains = 100;
                aRoom.batchCount = 0;
            }
        }
    }

    /// <summary>
    /// True when a linked neighbour of room (r, c) already holds the given group.
    /// </summary>
    public bool closeBy(int batch, int r, int c)
    {
        room aRoom = getRoom(r, c);
        foreach (room near in new room[] { aRoom.linkTL, aRoom.linkTR, aRoom.linkBR, aRoom.linkBL })
        {
            if (near != null && near.contains == batch)
            {
                return true;
            }
        }
        return false;
    }

    public void setCurr(Vector2 coords)
    {
        curr = findRoom(coords);
    }

    public void setSpouseRoom(Vector2 coords)
    {
        spouseRoom = findRoom(coords);
    }

    private room findRoom(Vector2 coords)
    {
        foreach (room aRoom in allRooms)
        {
            if (aRoom.coords == coords)
            {
                return aRoom;
            }
        }
        return curr;
    }
}
