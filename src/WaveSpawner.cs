using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While the wives are carried, a wave of enemies comes every waveFreq seconds, or at once when a
/// witch calls it. A wave ends when all its enemies are gone; a wave cleared by a room change comes
/// again in the next room. Harder kinds join as the level rises, and spiders are capped by level.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
    public List<GameObject> spawnlings = new List<GameObject>();
    public int spiderCount;
    public bool spawnAtNextBlock;
    public bool Cheat;
    public bool waveActive;
    public bool witchCall;
    public float waveTimer;
    public float waveFreq = 20f;
    private string[] waveKinds = { "E-H", "E-E", "E-4", "E-S" };
    private WorldState worldState;
    private WorldRooms worldRooms;

    void Start()
    {
        worldState = GetComponent<WorldState>();
        worldRooms = GetComponent<WorldRooms>();
        waveTimer = waveFreq;
    }

    void Update()
    {
        spawnlings.RemoveAll(enemy => enemy == null);
        if (!worldState.spousesLive() || !worldState.areSpousesFollowing())
        {
            waveActive = false;
            witchCall = false;
            waveTimer = waveFreq;
            return;
        }
        if (waveActive)
        {
            if (spawnAtNextBlock)
            {
                spawnAtNextBlock = false;
                spawnWave();
            }
            else if (spawnlings.Count == 0)
            {
                waveActive = false;
                waveTimer = waveFreq;
            }
            return;
        }
        waveTimer -= Time.deltaTime;
        if (witchCall)
        {
            witchCall = false;
            waveTimer = 0f;
        }
        if (waveTimer <= 0f)
        {
            waveActive = true;
            spawnAtNextBlock = false;
            spawnWave();
        }
    }

    private void spawnWave()
    {
        int level = worldState.getLevel();
        for (int k = 0; k < 3 * level; k++)
        {
            string enemName = waveKinds[Random.Range(0, Mathf.Min(level, waveKinds.Length))];
            if (enemName == "E-S")
            {
                if (spiderCount >= level)
                {
                    enemName = "E-H";
                }
                else
                {
                    spiderCount++;
                }
            }
            // Wave enemies come in through the room's doorways.
            spawnEnemy(enemName, worldRooms.curr.links[Random.Range(0, 4)]);
        }
    }

    private void spawnEnemy(string enemName, Vector3 gate)
    {
        GameObject enemy = Instantiate(Resources.Load("Enemies/" + enemName, typeof(GameObject)), gate, Quaternion.Euler(0, 0, 0)) as GameObject;
        MyState eState = enemy.GetComponent<MyState>();
        eState.animator = enemy.GetComponent<Animator>();
        eState.Start();
        eState.comeClose(gate);
        CombatScript eComb = enemy.GetComponent<CombatScript>();
        EnemyAI eAI = enemy.GetComponent<EnemyAI>();
        Respawning eRespawn = enemy.GetComponent<Respawning>();
        eComb.myState = eState;
        eAI.myState = eState;
        eAI.combatCode = eComb;
        eAI.worldCoords = worldRooms;
        eAI.waveType = true;
        eRespawn.myState = eState;
        eRespawn.worldState = worldState;
        eRespawn.Start();
        eAI.Start();
        spawnlings.Add(enemy);
    }
}
