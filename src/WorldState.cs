using UnityEngine;

/// <summary>
/// What the whole game knows about the players and the wives: who lives, where they are, the level,
/// recall and respawn of both players, and the end of the game. The level starts at 1 and rises
/// when a Giant falls; after the fifth Giant the game is won, and with both players down and the
/// wives dead it is lost.
/// </summary>
public class WorldState : MonoBehaviour
{
    private int level = 1;
    private GameObject A, Z, spouses;
    private WorldRooms worldRooms;
    private PauseMenu pauseMenu;

    void Start()
    {
        A = GameObject.Find("A");
        Z = GameObject.Find("Z");
        spouses = GameObject.Find("Spouses");
        worldRooms = GetComponent<WorldRooms>();
        pauseMenu = GameObject.Find("Canvas").GetComponent<PauseMenu>();
    }

    void Update()
    {
        if (!PauseMenu.gameOver && !P1Lives() && !P2Lives() && !spousesLive())
        {
            endGame(pauseMenu.LOOSE);
        }
    }

    private void endGame(GameObject message)
    {
        PauseMenu.gameOver = true;
        message.transform.parent.gameObject.SetActive(true);
        Time.timeScale = 0f;
    }

    public int getLevel() { return level; }

    /// <summary>
    /// Below level 5 the level rises and the rooms get new contents; the fifth Giant wins the game.
    /// </summary>
    public void LevelUp()
    {
        if (level < 5)
        {
            level++;
            GetComponent<BatchSpawner>().populateGrid();
        }
        else
        {
            endGame(pauseMenu.WIN);
        }
    }

    public bool spousesLive() { return spouses.GetComponent<MyState>().isAlive(); }
    public bool areSpousesFollowing() { return spouses.GetComponent<MyState>().isFollowing(); }
    public GameObject findSpouses() { return spouses; }
    public Vector3 findSpousesRoom() { return spouses.transform.position; }
    public bool spousesInSight() { return spousesLive() && worldRooms.spouseRoom == worldRooms.curr; }

    public bool P1Lives() { return A.GetComponent<MyState>().isAlive(); }
    public bool P2Lives() { return Z.GetComponent<MyState>().isAlive(); }
    public GameObject FindLivingPlayer() { return P1Lives() ? A : Z; }
    public Vector3 FindLivingPlayerRoom() { return FindLivingPlayer().transform.position; }

    /// <summary>
    /// Brings both players back beside the wives, moving the camera to the wives' room first.
    /// </summary>
    public void respawnBothPlayers()
    {
        if (worldRooms.curr != worldRooms.spouseRoom)
        {
            GetComponent<CamNav>().respawnWave();
            GetComponent<CamNav>().teleportToSpouse();
        }
        foreach (GameObject player in new GameObject[] { A, Z })
        {
            player.GetComponent<MyState>().respawn(spouses);
            player.GetComponent<MyState>().setAlive(true);
        }
    }

    public bool bothPlayersRecalling() { return Input.GetKey(KeyCode.I) && Input.GetKey(KeyCode.Keypad8); }

    public void flashBothWhite()
    {
        foreach (GameObject player in new GameObject[] { A, Z })
        {
            if (player.GetComponent<Flasher>().acting == "")
            {
                player.GetComponent<Flasher>().flashColour("Respawn");
            }
        }
    }

    public void dontFlashBothWhite()
    {
        foreach (GameObject player in new GameObject[] { A, Z })
        {
            if (player.GetComponent<Flasher>().acting == "Respawn")
            {
                player.GetComponent<Flasher>().flashColour("");
            }
        }
    }

    public void boxCamAgain() { GetComponent<CamNav>().boxed = true; }

    public Vector3 getP1Coords() { return A.transform.position; }
    public Vector3 getP2Coords() { return Z.transform.position; }
    public Vector3 getSpouseCoords() { return spouses.transform.position; }
    public Vector3 findMainCoords() { return spouses.transform.position; }
}
