/*
 * Runs a character's life cycle each frame from its MyState. When HP hits zero it spends a life
 * and refills HP to 12, or on the last life marks the character dead. Near a healer it regains HP
 * over time; it tips the body over on death and back upright on revival, and counts down a respawn
 * whose outcome depends on the type string. checkAlive runs first in Update, so a death starts the
 * countdown and the fall on the same frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AliveORDead : MonoBehaviour
{
    /// <summary>
    /// Set at death; while true, fallingAnimation runs each frame, and it is cleared once a revived
    /// character is upright.
    /// </summary>
    private Boolean fallenDown;
    public MyState myState;
    public WorldState worldState;
    /// <summary>
    /// Time until the next healed point; starting at 0, the first heal comes on the second frame
    /// near a healer.
    /// </summary>
    private float regenTime;


    // Start is called before the first frame update
    public void Start()
    {
        this.fallenDown = false;
        this.regenTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        this.checkAlive();

        if (this.myState.isAlive())
        {
            // 12 is treated as full health, so healing stops there.
            if (this.closeToHealer() && this.myState.getHP()  != 12)
            {
                this.healUp(this.myState.getRegenTime());
                
            }
        }
        else {
            this.respawnCountDown();
        }

        if (this.fallenDown)
        {
            this.fallingAnimation();
        }
    }

    private void checkAlive() {
        // Only alive characters are checked, so a dead one at 0 HP spends no further lives.
        if (this.myState.getHP() <= 0 && this.myState.isAlive()) {
            this.myState.decLives();
            if (this.myState.getLives() <= 0)
            {

                this.myState.setAlive(false);
                this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                // Respawn waits 5 seconds, or 1 for "Enemy".
                this.myState.setRespawnTime(5);
                if (this.myState.getType() != "Spouse") {
                    GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
                if (this.myState.getType() == "Enemy") {
                    this.myState.setRespawnTime(1);
                }
                if (this.myState.getType() == "Player") {
                    this.GetComponent<ManageCompany>().dropAllMinnions();
                }
                this.fallenDown = true;
                // "E-W" leaves a "White" explosion where it fell.
                if (this.name == "E-W")
                {
                    Vector3 location = this.transform.position;
                    GameObject boom = new GameObject("WitchBoom");
                    boom.AddComponent<BoomScript>();
                    boom.GetComponent<BoomScript>().causeExplosion(location,"White");
                }
            }
            else {
                this.myState.setHP(12);
            }
        }
    }

    /// <summary>
    /// Enemies never heal. A Spouse heals itself while not following; others heal within 25 units
    /// of living spouses that are not following. It also sets the health bar's alt flag, inverted
    /// for Spouse.
    /// </summary>
    private Boolean closeToHealer() {
        
        if (this.myState.getType() == "Enemy") {
            return false;
        }
        if (this.myState.getType() == "Spouse") {
            if (!this.myState.isFollowing()) {
                this.transform.Find(this.name + "HP").GetComponent<HealthBar>().alt = false;
                return true;
            } else {
                this.transform.Find(this.name + "HP").GetComponent<HealthBar>().alt = true;
                return false;
            }
        }
        
        if (this.worldState.spousesLive() &&
            Vector3.Distance(this.transform.position, this.worldState.findSpouses().transform.position) < 25f &&
            !this.worldState.areSpousesFollowing())
        {
            this.transform.Find(this.name + "HP").GetComponent<HealthBar>().alt = true;
            return true;
        } else
        {
            this.transform.Find(this.name + "HP").GetComponent<HealthBar>().alt = false;
        }
        return false;
    }

    /// <summary>
    /// Gives one HP every timr seconds: below zero the timer resets to timr and HP rises, otherwise
    /// it drops by the frame time.
    /// </summary>
    private void healUp(float timr)
    {
        if (this.regenTime < 0f)
        {
            this.regenTime = timr;
            this.myState.incHpWith(1);
        }
        else
        {
            this.regenTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Left-facing characters tip toward +90 degrees at Lerp speed 5, others toward -90 at speed 1,
    /// snapping to the target when close.
    /// </summary>
    private void fallingAnimation() {

        
        float changeMaker = -90f;
        float fallSpeed = 1f;

        if (this.myState.getDir() == "BL" || this.myState.getDir() == "TL") {
            changeMaker = 90f;
            fallSpeed = 5f;
        }


        if (!this.myState.isAlive() && ( (changeMaker < 0 && this.transform.rotation.z > -90f) || (changeMaker > 0 && this.transform.rotation.z < 90f)) ) {
            Vector3 targetRot = new Vector3(0, 0, changeMaker);


            if ( (changeMaker < 0 && (Vector3.Distance(this.transform.eulerAngles, targetRot) > 360 || Vector3.Distance(this.transform.eulerAngles, targetRot) == 90)) || (changeMaker > 0 && Vector3.Distance(this.transform.eulerAngles, targetRot) > 1))  {
                
                this.transform.eulerAngles = Vector3.Lerp(this.transform.rotation.eulerAngles, targetRot, Time.deltaTime * fallSpeed);
            }
            else {

                this.transform.eulerAngles = targetRot;


            }


        }

        if ( this.myState.isAlive() && this.transform.rotation.z != 0) {
            Vector3 targetRot = new Vector3(0, 0, 0);
            if (Vector3.Distance(this.transform.eulerAngles, targetRot) > 1f )
            {
                this.transform.eulerAngles = Vector3.Lerp(this.transform.rotation.eulerAngles, targetRot, 1f);
                // A Lerp of 1 lands upright, so the next frame skips this branch.
                this.fallenDown = false;
            } else {
                
                this.transform.eulerAngles = targetRot;
                this.fallenDown = false;
            }
        }

    
    }

    /// <summary>
    /// The countdown is read before it is decremented, so expiry acts one frame after the timer
    /// crosses zero. Non-Enemy, non-Player types only count down while spouses live. If no respawn
    /// branch applies, the timer stays at or below zero and the branches are retried every frame.
    /// </summary>
    private void respawnCountDown() {
        string myTyp = this.myState.getType();
        float myCountdown = this.myState.getRespawnTime();
        if (myCountdown > 0) {
            if (myTyp == "Enemy" || myTyp == "Player" || this.worldState.spousesLive()) {
                this.myState.setRespawnTime(myCountdown - Time.deltaTime);
            }
        }
        if (myCountdown <= 0)
        {
            this.myState.setLives(1);
            if (myTyp == "Enemy")
            {
                // Non-wave enemies leave their room's batch and wave "E-S" spiders lower
                // spiderCount before the object is destroyed.
                if (!this.GetComponent<EnemyAI>().waveType)
                {
                    
                    GameObject world = GameObject.Find("Main Camera");
                    int[] myRoom = this.GetComponent<EnemyAI>().roomNum;
                    world.GetComponent<WorldRooms>().getRoom(myRoom[0], myRoom[1]).batchCount--;

                    world.GetComponent<WorldRooms>().getRoom(myRoom[0], myRoom[1]).myBatch.Remove(this.gameObject);
                }
                if (this.name == "E-S" && this.GetComponent<EnemyAI>().waveType) {
                    GameObject world = GameObject.Find("Main Camera");
                    world.GetComponent<WaveSpawner>().spiderCount--;
                }
                GameObject.Destroy(this.gameObject);
            }
            else if (myTyp == "Minnion") 
            {
                
                if (this.worldState.spousesLive() && !this.worldState.areSpousesFollowing()) {
                    this.myState.respawn(this.worldState.findSpouses());
                    this.myState.setAlive(true);
                    this.gameObject.GetComponent<MinnionAI>().setGuardArea();
                }
            }
            else if (myTyp == "Player") 
            {
                // Players respawn at spouses in sight; otherwise at a living player with 3 HP;
                // otherwise, if spouses live, both players are respawned together.
                if (this.worldState.spousesInSight())
                {
                    this.myState.respawn(this.worldState.findSpouses());
                    this.myState.setAlive(true);
                }
                else if (this.worldState.P1Lives() || this.worldState.P2Lives())
                {
                    this.myState.respawn(this.worldState.FindLivingPlayer());
                    this.myState.setHP(3);
                    this.myState.setAlive(true);
                } else if (!this.worldState.P1Lives() && !this.worldState.P2Lives() && this.worldState.spousesLive())
                {
                    this.worldState.respawnBothPlayers();
                } 
            }
        }
    }

    /// <summary>
    /// Debug keys: "[" takes one HP from a non-spouse and "]" sets a spouse's HP to 0.
    /// </summary>
    private void TEST__HP() {
        if ( Input.GetKeyDown("[") && this.myState.getHP() > 0  && this.myState.getType() != "Spouse")
        {
            this.myState.setHP(this.myState.getHP() - 1);
        }
        if (Input.GetKeyDown("]") && this.myState.getType() == "Spouse") {
            this.myState.setHP(0);
        }
    }
    
}
