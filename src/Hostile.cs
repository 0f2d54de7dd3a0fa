/*
 * Drives a minion tied to a boss. Each frame that it has HP, it dies if its boss is gone or at 0
 * HP. Otherwise it finds the nearest living non-enemy CombatScript within 20 units, faces it,
 * pushes toward it and strikes every half second once close. The chosen target and its distance
 * live in fields shared by determineNearestEnemy, faceTowards and WAVE_goToTarget.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hostile : MonoBehaviour
{
    public GameObject myGiant;
    public MyState myState;
    int targets;
    CombatScript nearestEnemy;
    float targetDist;
    Vector2 velocity;
    float speed;
    float attackInterval;
    
    // Start is called before the first frame update
    void Start()
    {
        targetDist = 0;
        velocity = new Vector2(0, 0);
        speed = 1;
    }

    // Update is called once per frame
    void Update()
    {
        CheckGiantAlive();
    }
    void CheckGiantAlive()
    { 
        if (myState.getHP() > 0)
        {
            // A destroyed boss compares equal to null in Unity, so the minion drops its own HP to
            // 0 and returns before myGiant is used.
            if(myGiant == null)
            {
                myState.setHP(0);
                return;
            }
            CheckGiantHealth();
            AttackClosest();
        }
    }
    void CheckGiantHealth()
    {
        if (myGiant.GetComponent<MyState>().getHP() == 0)
        {
            myState.setHP(0);
        }
    }

    void AttackClosest()
    {
        if (myState.isAlive())
        {
            // The action is set to "W" before each scan and switches to "I" when targets exist but
            // the minion is being attacked; with no targets it stays "W" and does not move.
            myState.setAction("W");
            targets = 0;
            nearestEnemy = null;
            Vector2 myPos = transform.position;
            Collider2D[] nearbyTargets = Physics2D.OverlapCircleAll(myPos, 20f);
            foreach (Collider2D col in nearbyTargets)
            {
                CombatScript csObj;
                bool isTarget = col.TryGetComponent<CombatScript>(out csObj);
                if (isTarget)
                {
                    if (csObj.getState().getType() != "Enemy" && csObj.getState().getType() != "Giant" && csObj.getState().isAlive())
                    {
                        determineNearestEnemy(csObj);
                        targets++;
                    }
                }

            }
            if (targets != 0)
            {
                if (!myState.isAttacked())
                {
                    faceTowards(nearestEnemy.gameObject.transform.position);
                    WAVE_goToTarget();
                }
                else
                {
                    myState.setAction("I");
                }
            }
        }
        else
        {
            Camera.main.gameObject.GetComponent<WaveSpawner>().spawnlings.Remove(this.gameObject);
        }
    }

    /// <summary>
    /// Keeps the closest candidate seen so far in this scan, and since nearestEnemy is cleared
    /// before each scan, the first candidate always sets targetDist afresh.
    /// </summary>
    void determineNearestEnemy(CombatScript target)
    {
        if (nearestEnemy == null)
        {
            nearestEnemy = target;
            targetDist = Vector3.Distance(this.gameObject.transform.position, nearestEnemy.getState().getObject().transform.position);
        }
        else if (Vector3.Distance(this.gameObject.transform.position, target.gameObject.transform.position) < targetDist)
        {
            nearestEnemy = target;
            targetDist = Vector3.Distance(this.gameObject.transform.position, nearestEnemy.getState().getObject().transform.position);
        }
    }
    void faceTowards(Vector3 lookAtCoords)
    {
        // The direction has two characters: T or B for a target above or below, then L or R. For
        // example, a target up and to the right gives "TR".
        string dir = "BL";
        if(this.transform.position.y < lookAtCoords.y)
        {
            dir = "TL";
        }
        if(this.transform.position.x < lookAtCoords.x)
        {
            dir = dir[0]+"R";
        }
        myState.setDir(dir);

        // velocity is the unit vector toward the target divided by speed, which is 1; a target 3
        // right and 4 up gives (0.6, 0.8).
        float dist = Vector3.Distance(this.transform.position, lookAtCoords);
        float moveX = (lookAtCoords.x - this.transform.position.x) / speed;
        float moveY = (lookAtCoords.y - this.transform.position.y) / speed;

        velocity = new Vector2(moveX / dist, moveY / dist);
    }

    void WAVE_goToTarget()
    {
        // This impulse is added on every frame that the minion chases a target.
        GetComponent<Rigidbody2D>().AddForce(velocity * 0.025f, ForceMode2D.Impulse);
        // Within 2.9 units the timer counts down, and each time it drops below 0 the target takes
        // getDmg with 5 and the minion's direction before the timer resets to 0.5 s. Outside that
        // range the timer is held at 0.5 s, so the first hit comes half a second after arriving.
        if(targetDist < 2.9)
        {
            attackInterval -= Time.deltaTime;
            if(attackInterval < 0)
            {
                nearestEnemy.takeDmg(myState.getDmg(), 5, myState.getDir());
                attackInterval = 0.5f;
            }
        }
        else
        {
            attackInterval = 0.5f;
            // Constraints are cleared and then set to FreezeRotation alone, which removes any
            // position freeze set elsewhere.
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }
}
