/*
 * Runs a character's death, respawn and regeneration cycle each frame from the lives and HP held
 * in its MyState. Update checks lives first. At zero the character is marked dead and respawning
 * counts down to a revival that depends on its tag. Above zero it loses a life when HP runs out,
 * starts the tipping-over animation on the last life, or otherwise regenerates near the spouses
 * through healUp. The spouses' respawn time set here is what ShrineScript polls before placing
 * them at a shrine.
 */
using System.Collections.Generic;
using UnityEngine;

public class Respawning : MonoBehaviour{

    public MyState myState;
    public WorldState worldState;

    /// <summary>
    /// regenFreq is the seconds per regenerated HP point and regenIntervals the running countdown
    /// to the next one. respawnFreq and respawnIntervals pair up the same way for respawn attempts.
    /// </summary>
    public float regenFreq; 
    public float regenIntervals;
    public float respawnFreq;
    public float respawnIntervals;
    /// <summary>
    /// Set once a dead spouse has been hidden and moved away. While it is true, the fall animation
    /// is skipped and the shadow is not touched on death.
    /// </summary>
    public bool waitingAtBath;
    /// <summary>
    /// Remembers whether the heal sound was last started, so HealSound and NoHealSound play once
    /// per change of state rather than every frame.
    /// </summary>
    private bool healing;

    //variable to turn on the respawn animation
    public bool fallingAnim;
    /// <summary>
    /// fallTime is the number of seconds into the current tilt. begLerp and endLerp are the start
    /// and target Euler angles that fallAndRise interpolates between.
    /// </summary>
    public float fallTime;
    public Vector3 begLerp;
    public Vector3 endLerp;
    

    // Start is called before the first frame update
    public void Start(){
        regenFreq = 0.5f;
        // Spouses regenerate ten times slower: one point every 5 seconds instead of every 0.5.
        if(this.gameObject.tag == "Spouse"){
            regenFreq = 5f;
        }
        regenIntervals = regenFreq;

        respawnFreq = 1f;
        if(this.gameObject.tag == "Enemy"){
            respawnFreq = 1f;
        }
        respawnIntervals = respawnFreq;

        fallingAnim = false;
        
        fallTime = 0;
        begLerp = new Vector3(0f, 0f, 0f);
        endLerp = new Vector3(0f, 0f, 0f);

        healing = false;
    }


    void Update()
    {
        if(myState.getLives() <= 0){
            myState.setAlive(false);
            if(this.gameObject.tag == "Spouse" && !waitingAtBath){
                Transform shadow = this.transform.Find("SpousesShadow");
                shadow.gameObject.SetActive(false);
            }
            respawning();
        }
        else{
            
            // Any living character is forced upright, and the spouses are made visible again,
            // which undoes the hiding done while they were parked.
            fallingAnim = false;
            transform.eulerAngles = new Vector3(0f,0f,0f); 
            if(this.gameObject.tag == "Spouse"){
                Transform wife = this.transform.Find("AW");
                SpriteRenderer wifeRend = wife.gameObject.GetComponent<SpriteRenderer>();
                wifeRend.enabled = true;
                wife = this.transform.Find("ZW");
                wifeRend = wife.gameObject.GetComponent<SpriteRenderer>();
                wifeRend.enabled = true;
                
                Transform shadow = this.transform.Find("SpousesShadow");
                shadow.gameObject.SetActive(true);
            }
            
            // Running out of HP costs one life. With lives left, HP is refilled to 12, the same
            // cap healUp regenerates toward.
            if(myState.getHP() <= 0){
                myState.setLives(myState.getLives() - 1);
                if(myState.getLives() > 0){
                    myState.setHP(12);
                }
                else{
                    if(this.gameObject.tag == "Player"){
                        this.GetComponent<ManageCompany>().dropAllMinnions();
                    }

                    if(this.gameObject.tag == "Spouse"){
                        Transform deathObj = Camera.main.gameObject.transform.Find("SpouseDeath");
                        AudioSource deathSound = deathObj.GetComponent<AudioSource>();
                        deathSound.Play();
                        // Shrines wait until the wives have been parked to wait for revival.
                        myState.setRespawnTime(respawnFreq);
                    }
                    
                    // On the last life the character tips 90 degrees: facing "BL" or "TL" it turns
                    // to +90, any other direction to -90. fallingAnim makes the block below call
                    // fallAndRise this same frame, and on the next frame the lives check sends the
                    // character into respawning.
                    fallTime = 0;
                    begLerp = transform.rotation.eulerAngles;
                    endLerp = new Vector3(0f, 0f, -90f);
                    if(myState.getDir() == "BL" || myState.getDir() == "TL"){
                        endLerp = new Vector3(0f, 0f, 90f);
                    }

                    
                    fallingAnim = true;
                }
            }
            else{
                // Enemies and Giants never regenerate. A spouse heals itself whenever it isn't
                // following; anyone else heals only while the spouses live, aren't following, and
                // are closer than 25 units.
                if(this.gameObject.tag != "Enemy" && this.gameObject.tag != "Giant"){
                    if((this.gameObject.tag == "Spouse" && !myState.isFollowing()) || (this.gameObject.tag != "Spouse" && worldState.spousesLive() && !worldState.areSpousesFollowing() && Vector3.Distance(this.transform.position, worldState.findSpouses().transform.position) < 25f)){
                        Transform health = this.transform.Find(this.gameObject.name + "HP");
                        HealthBar healthBar = health.gameObject.GetComponent<HealthBar>();
                        // alt on the child health bar, named after the object plus "HP", stays
                        // true only while the heal condition holds.
                        healthBar.alt = true;
                        healUp();

                        if(this.gameObject.tag != "Spouse"){
                            if(!healing){
                                healing = true;
                                Transform spHealt = worldState.findSpouses().transform.Find("HealSound");
                                AudioSource spAudio = spHealt.GetComponent<AudioSource>();
                                spAudio.Play();
                            }
                        }
                    }
                    else{
                        Transform health = this.transform.Find(this.gameObject.name + "HP");
                        HealthBar healthBar = health.gameObject.GetComponent<HealthBar>();
                        healthBar.alt = false;

                        if(this.gameObject.tag != "Spouse"){
                            if(healing){
                                healing = false;
                                Transform spHealt = worldState.findSpouses().transform.Find("NoHealSound");
                                AudioSource spAudio = spHealt.GetComponent<AudioSource>();
                                spAudio.Play();
                            }
                        }
                    }
                }
            }
        }

        if(!waitingAtBath){
            if(fallingAnim){
                fallAndRise();
            }   
        }
        // A dead Giant reapplies its death action and animation, silences its AudioSource and
        // shows its "Die" child on every frame it stays dead.
        if(this.gameObject.tag == "Giant" && myState.isAlive() == false){
            myState.setAction("D");
            myState.playAnimation();
            this.GetComponent<AudioSource>().enabled = false;
            Transform death = this.transform.Find("Die");
            death.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Regeneration runs only below the 12 HP cap. The countdown is not reset when healing stops,
    /// so a partly elapsed interval carries over. With regenFreq 0.5, HP climbs from 0 to 12 in
    /// roughly 6 seconds; spouses take about 60.
    /// </summary>
    public void healUp(){
        
        if(myState.getHP() < 12){
            regenIntervals -= Time.deltaTime;
            if(regenIntervals < 0){
                regenIntervals = regenFreq;
                myState.setHP(myState.getHP() + 1);
            }
        }
    }

    /// <summary>
    /// Called every frame while lives are at zero. The countdown makes each tag's revival check run
    /// about once per respawnFreq (1 second). A branch whose conditions fail just tries again on
    /// the next tick.
    /// </summary>
    public void respawning(){
        respawnIntervals -= Time.deltaTime;
        if(respawnIntervals < 0){
            respawnIntervals = respawnFreq;

            if(this.gameObject.tag == "Player"){
                // Players prefer the spouses' room, then a living player's room. When neither
                // P1Lives nor P2Lives holds but the spouses live, respawnBothPlayers takes over.
                // The shadow child is shown after whichever branch ran, even if none did.
                if(worldState.spousesInSight()){
                    myState.respawn(worldState.findSpousesRoom());
                    this.myState.setAlive(true);
                }
                else if(worldState.P1Lives() || worldState.P2Lives()){
                    myState.semiRespawn(worldState.FindLivingPlayerRoom());
                    this.myState.setAlive(true);
                }
                else if(!worldState.P1Lives() && !worldState.P2Lives() && worldState.spousesLive()){
                    worldState.respawnBothPlayers();
                }
                Transform overHeadPlayer = this.transform.Find(this.gameObject.name + "Shadow");
                overHeadPlayer.gameObject.SetActive(true);
            }

            else if(this.gameObject.tag == "Spouse"){
                
                fallingAnim = false;
                transform.eulerAngles = new Vector3(0f,0f,0f); 
                begLerp = transform.rotation.eulerAngles;
                // The spouses are parked once: sprites and shadow hidden, moved to (1000, 1000),
                // and respawn time set to 0. That is the state ShrineScript waits for before
                // calling respawn at the closest shrine.
                if(!waitingAtBath){
                    myState.setDir("BL");

                    Transform Afr = this.transform.Find("AW");
                    SpriteRenderer afrRend = Afr.gameObject.GetComponent<SpriteRenderer>();
                    Transform Zul = this.transform.Find("ZW");
                    SpriteRenderer zulRend = Zul.gameObject.GetComponent<SpriteRenderer>();
                    afrRend.enabled = false;
                    zulRend.enabled = false;

                    Transform shadow = worldState.findSpouses().transform.Find("SpousesShadow");
                    shadow.gameObject.SetActive(false);
                    waitingAtBath = true;
                    this.transform.position = new Vector3(1000, 1000, 0);
                    myState.setRespawnTime(0);
                }
            }

            else if(this.gameObject.tag == "Minnion"){
                // Minions return at the spouses only while those live and aren't following, then
                // reset their guard area around the new spot.
                if(worldState.spousesLive() && !worldState.areSpousesFollowing()){
                    myState.respawn(worldState.findSpouses());
                    this.myState.setAlive(true);
                    this.gameObject.GetComponent<MinnionAI>().setGuardArea();
                }
            }

            else if(this.gameObject.tag == "Enemy"){
                
                // Enemies are destroyed rather than revived. Room enemies other than "E-N" lower
                // their room's batchCount and leave myBatch together, so room.spawnBatch, which
                // tops up from myBatch.Count to batchCount, won't replace them. Wave spiders lower
                // WaveSpawner.spiderCount instead.
                if(!this.GetComponent<EnemyAI>().waveType){
                    if(this.gameObject.name != "E-N"){
                        int RX = this.GetComponent<EnemyAI>().roomNum[0];
                        int RY = this.GetComponent<EnemyAI>().roomNum[1];
                        Camera.main.gameObject.GetComponent<WorldRooms>().getRoom(RX, RY).batchCount = Camera.main.gameObject.GetComponent<WorldRooms>().getRoom(RX, RY).batchCount - 1;
                        Camera.main.gameObject.GetComponent<WorldRooms>().getRoom(RX, RY).myBatch.Remove(this.gameObject);
                    }
                }
                if(this.gameObject.name == "E-S" && this.GetComponent<EnemyAI>().waveType){
                    Camera.main.gameObject.GetComponent<WaveSpawner>().spiderCount = Camera.main.gameObject.GetComponent<WaveSpawner>().spiderCount - 1;
                }
                Destroy(this.gameObject);
            }
            
        }
    }

    void fallAndRise(){
        float fallAndRiseTime = 0.5f;

        // Giants tilt over 2 seconds instead of 0.5 and call nextLvl on every frame the animation
        // runs.
        if(this.gameObject.tag == "Giant"){
            fallAndRiseTime = 2f;
            this.GetComponent<GiantScript>().nextLvl();
        }

        // Once the rotation is within 0.01 of endLerp it snaps there; fallingAnim is cleared only
        // if the character is alive, so a dead one stays tilted. Otherwise the Lerp fraction grows
        // with time, clamped at 1: 0.25 s into a 0.5 s fall from 0 toward -90, z is -45.
        if(Vector3.Distance(this.transform.rotation.eulerAngles, endLerp) < 0.01f){
            this.transform.eulerAngles = endLerp;
            fallTime = 0;
            if(myState.isAlive()){
                fallingAnim = false;
            }
        }
        else{
            fallTime += Time.deltaTime;
            this.transform.eulerAngles = Vector3.Lerp(begLerp, endLerp, fallTime / fallAndRiseTime);
        }
    }
}
