/*
 * Drives a character's three inputs (attack, special and stance) and picks one of two ability sets
 * by the string passed in: "Z" gives swipe, dash and block, and any other string gives shoot, bomb
 * and aim toggle. Each action sets attackInterval and clears available. Update counts the interval
 * down, then stops the body, ends any dash and frees the character. While a dash or swipe is
 * running, FixedUpdate pushes the Rigidbody2D with the stored velocity. Directions are two-letter
 * strings (T or B, then L or R), and enemies are found with 2D overlap circles and hit through
 * EnemyAI or CombatScript.
 */
using System;
using UnityEngine;

public class Abilities : MonoBehaviour
{

    /// <summary>
    /// True when a new action may start; each action clears it, and Update restores it once
    /// attackInterval has run out.
    /// </summary>
    private bool available;
    /// <summary>
    /// Set by a swipe so FixedUpdate lunges, and so Update adds a 0.2 second recovery pause after
    /// the swipe's own interval.
    /// </summary>
    private bool swipeWait;
    private float attackFreq;
    /// <summary>
    /// Seconds left before the next action may start; counted down in Update.
    /// </summary>
    public float attackInterval;
    private string newAction;
    private string newState;
    /// <summary>
    /// Alternates between "1" and "2" so consecutive swipes set different states.
    /// </summary>
    private string swipeNum;
    /// <summary>
    /// Nearest target cached by findNearest; cleared before each shot so every shot searches again.
    /// </summary>
    private GameObject enemy;
    private Vector3 endPos;
    /// <summary>
    /// Refreshed at the top of every Update; targeting and direction checks compare against this
    /// copy.
    /// </summary>
    private Vector3 myPos;
    /// <summary>
    /// Directional push set by setVelocity, applied each physics step by FixedUpdate and zeroed by
    /// Update when the interval expires.
    /// </summary>
    private Vector2 velocity;
    /// <summary>
    /// Seconds after a bomb during which no shot or bomb can start; it only ticks down once
    /// attackInterval has reached zero.
    /// </summary>
    private float bombAllowed;
    private bool dashing;
    private bool blocking;
    private bool aiming;
    public MyState myState;


    // Ranges and forces
    public float zulRange;
    /// <summary>
    /// zulForce is the swipe knockback, zulDashRange the radius of dash knockback and zulDashForce
    /// its strength.
    /// </summary>
    public float zulForce;
    public float zulDashRange;
    public float zulDashForce;


    /// <summary>
    /// Clears the action flags but leaves attackInterval and bombAllowed running.
    /// </summary>
    public void resetState() {
        this.available = true;
        this.swipeWait = false;
        this.dashing = false;
        this.blocking = false;
        this.aiming = false;
    }
    public void Start()
    {
        this.available = true;
        this.attackFreq = 0.1f;
        // The character named "A" has a slower cooldown, 0.15 instead of 0.1 seconds.
        if (this.name == "A")
        {
            this.attackFreq = 0.15f;
        }
        this.attackInterval = 0;
        this.enemy = null;
        // Starting at "2" makes the first swipe use "1".
        this.swipeNum = "2";
        this.swipeWait = false;
        this.dashing = false;
        this.blocking = false;
        this.aiming = false;
        this.endPos = new Vector3(0, 0, 0);
        this.velocity = new Vector2(0, 0);
        this.myPos = this.transform.position;
        this.bombAllowed = 0;

        // Start overwrites whatever values these public fields had before play began.
        this.zulRange = 4f;
        this.zulForce = 7f;
        this.zulDashRange = 3.5f;
        this.zulDashForce = 2f;
    }

    void Update()
    {
        this.myPos = this.transform.position;

        // Attack frequency check
        if (this.attackInterval > 0) {
            this.attackInterval -= Time.deltaTime;
        } else {
            // Swipe timing, traced: a swipe sets the interval to 0.1. When it reaches zero,
            // swipeWait adds 0.2 more, and available stays false below, so one swipe locks the
            // character for about 0.3 seconds.
            if (this.swipeWait) {
                this.attackInterval = 0.2f;
                this.swipeWait = false;
            }
            // Reached only when no attack interval remains. It ends any dash, stops the body and
            // frees the character for its next action, unless the pause above has just begun.
            this.dashing = false;
            this.velocity = new Vector2(0,0);
            this.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            this.available =  this.attackInterval <= 0;

            // Example: a bomb sets the interval to 0.15 and bombAllowed to 0.1, and bombAllowed
            // only ticks after the interval ends, so the bomb lock lasts about 0.25 seconds.
            if (this.bombAllowed > 0) {
                this.bombAllowed -= Time.deltaTime;
                // A 'T' action is the throw set by AFR__bomb. Characters 2 and 3 of the action
                // hold its direction, which is restored either into a new aim action or as the
                // facing with an idle "I" action.
                if (this.myState.getAction()[0] == 'T') {
                    // Bomber unable to attack for a subsecond once bomb operation begins

                    // Reset the bomb once time runs out
                    
                    string tmpDir = this.myState.getAction()[2].ToString() + this.myState.getAction()[3].ToString();
                    if (this.aiming) {
                        this.myState.setAction("A-" + tmpDir);
                    }
                    else {
                        this.myState.setDir(tmpDir);
                        this.myState.setAction("I");
                    }
                }  
            }
        }

        
    }

    private void FixedUpdate()
    {
        // Impulse scaled by 0.025 per physics step: a dash facing "TR" with velocity (2,1) adds
        // (0.05,0.025) each step until Update zeroes velocity.
        if (this.dashing || this.swipeWait)
        {
            this.gameObject.GetComponent<Rigidbody2D>().AddForce(velocity * 0.025f, ForceMode2D.Impulse);
            if (this.dashing) {
                // Runs on every physics step of a dash, so an enemy that stays in range can be
                // pushed several times.
                this.dashKnockBack();
            }

        }
    }


    /// <summary>
    /// Gated only by the two timers, not by available. It builds a bullet aimed at a point from
    /// findTarget, then plays the state animation and the "Shoot" sound.
    /// </summary>
    private void AFR__shoot()
    {
        if (this.attackInterval <= 0 && this.bombAllowed <= 0)
        {
            string targetDirection = this.myState.getDir();
            this.attackInterval = this.attackFreq;
            // Without aiming, the "S" action plays and the character is locked. While aiming, it
            // stays available and the shot takes the aim action's direction, so firing can repeat
            // every attackFreq seconds.
            if (!this.aiming) {
                this.myState.setAction("S"); // Shooting animation
                this.available = false;
            }
            else {
                this.myState.setState("S",3);
                targetDirection = this.myState.getAction()[2].ToString()+this.myState.getAction()[3].ToString();
                this.available = true;
            }
            
            this.enemy = null;
            
            GameObject projectile = new GameObject("Bullet");
            projectile.AddComponent<BulletScript>();
            projectile.GetComponent<BulletScript>().createBullet(this.transform.position, this.findTarget(targetDirection), this.myState.getDmg(), targetDirection, this.myState.getType());

            // Restarts the current animator state at 10% normalized time.
            this.GetComponent<Animator>().Play(this.myState.getState(), 0, 0.1f);
            this.transform.Find("Shoot").GetComponent<AudioSource>().Play(0);
        }

    }

    /// <summary>
    /// Scans colliders within 30 units for living, uncloaked EnemyAI in the facing direction and
    /// passes each match to findNearest. The point is then moved in the facing direction in steps
    /// of (±4, ±2): past 60 units when nothing matched, or past 20 units from a found target.
    /// Example: facing "TR" with no match, each step is about 4.47 long, 13 steps reach 58.1 and 14
    /// steps reach 62.6, which ends the loop.
    /// </summary>
    private Vector3 findTarget(string dir)
    {
        float range = 4f;
        float rangeY = 2f;

        if (dir[0] == 'B') {
            rangeY *= -1;
        }
        if (dir[1] == 'L') {
            range *= -1;
        }
        

        Vector3 targetPos = new Vector3(this.myPos.x,this.myPos.y, 0f);
        
        Collider2D[] obj = Physics2D.OverlapCircleAll(this.myPos, 30);
        foreach (Collider2D target in obj) {
            EnemyAI tmpEnem;
            if (target.TryGetComponent<EnemyAI>(out tmpEnem)) {
                if (tmpEnem.getState().isAlive() == true && this.inMyDirection(dir,tmpEnem.getObject().transform.position)) {
                    if (!tmpEnem.cloaked) { 
                        targetPos = this.findNearest(tmpEnem);
                    }
                }
            }
        }

        // targetPos still equal to myPos means no enemy was picked, which selects the longer
        // fallback distance.
        if (targetPos == this.myPos)
        {
            while ( Vector3.Distance(this.transform.position,targetPos) <= 60)
            {
                
                    targetPos.x += range;
                    targetPos.y += rangeY;
                
            }
        }
        else
        {
            while (Vector3.Distance(this.transform.position, targetPos) <= 20)
            {
                targetPos.x += range;
                targetPos.y += rangeY;
            }
        }

        return targetPos;
    }
    /// <summary>
    /// For the character named "A", keeps whichever is closer, the cached enemy or this candidate,
    /// then returns the cached enemy's position; for other names the cache is not updated.
    /// </summary>
    private Vector3 findNearest(EnemyAI target) {
        if (this.name == "A")
        {
            if (this.enemy == null || Vector3.Distance(this.transform.position, target.getObject().transform.position) < Vector3.Distance(this.transform.position, enemy.transform.position))
            {
                this.enemy = target.getObject();
            }
        }
        return enemy.transform.position;
    }
    /// <summary>
    /// Needs available and both timers clear. The throw direction is the facing, or the aim
    /// action's direction while aiming; the "T-" action set here is later reverted by Update.
    /// </summary>
    private void AFR__bomb()
    {
        if (this.available && this.attackInterval <= 0 && this.bombAllowed <= 0)
        {
            this.bombAllowed = 0.1f;
            this.attackInterval = 0.15f;
            this.available = false;
            string tmpDir = this.myState.getDir();
            if (this.aiming) {
                tmpDir = this.myState.getAction()[2].ToString()+this.myState.getAction()[3].ToString();
            }
            this.myState.clearExtras();
                this.myState.setAction("T-" + tmpDir);
            
            GameObject bmb = new GameObject("Bomb");
            bmb.AddComponent<BombScript>();
            bmb.GetComponent<BombScript>().createBomb(this.transform.position,tmpDir);

            this.GetComponent<Animator>().Play(this.myState.getState(), 0, 0.1f);


        }
    }

    /// <summary>
    /// Toggles aim only while available. Entering stores the facing in an "A-" action; leaving
    /// copies that action's direction back into the facing before going idle.
    /// </summary>
    private void AFR__aim() {
        if (this.available ) {
            aiming = !aiming;
            if (aiming) {
                this.myState.setAction("A-" + this.myState.getDir());
            }
            else {
                this.myState.setDir(this.myState.getAction()[2].ToString()+this.myState.getAction()[3].ToString());
                this.myState.setAction("I");
                this.myState.clearExtras();
            }
            this.transform.Find("Aim").GetComponent<AudioSource>().Play(0);
        }
    }

    public Boolean isAiming() {
        return aiming;
    }
    public void setAiming(Boolean val) {
        this.aiming = val;
    }

    private void ZUL__swipe()
    {



        // Refused while blocking. Damage lands at once through ZUL__findTargets, while the lunge
        // is applied later by FixedUpdate.
        if (this.available && !this.blocking)
        {
            this.available = false;

            string targDir = this.myState.getDir();
            if (targDir[0] == 'B')
            {
                this.endPos.y = this.myPos.y - 1;
            } else
            {
                this.endPos.y = this.myPos.y + 1;
            }
            if (targDir[1] == 'L')
            {
                this.endPos.x = this.myPos.x - 2;
            }
            else
            {
                this.endPos.x = this.myPos.x + 2;
            }

            this.myState.setAction("A");
            this.myState.setState("", 4);
            if (this.swipeNum == "2")
            {
                this.swipeNum = "1";
            }
            else
            { this.swipeNum = "2"; }
            
            this.myState.setState(this.swipeNum,3);

            this.attackInterval = this.attackFreq;
            this.swipeWait = true;
            // Lunge of (1, 0.5), signed by facing.
            this.setVelocity(1f, 0.5f);

            this.ZUL__findTargets(this.myState.getDir());
            // A random pitch from 1 to 2.5 varies repeated swipe sounds.
            this.transform.Find("Swipe").GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(1f, 2.5f);
            this.transform.Find("Swipe").GetComponent<AudioSource>().Play(0);            
        }

    }

    /// <summary>
    /// Every living EnemyAI within zulRange (4 after Start) that inMyDirection accepts takes the
    /// character's damage, with zulForce knockback along radialDirection.
    /// </summary>
    private void ZUL__findTargets(string dir)
    {
        Collider2D[] objects = Physics2D.OverlapCircleAll(new Vector3(this.transform.position.x, this.transform.position.y, 0), this.zulRange);
        foreach (Collider2D target in objects)
        {
            EnemyAI tmpEnem;
            if (target.TryGetComponent<EnemyAI>(out tmpEnem))
            {
                Vector3 enemPos = tmpEnem.gameObject.transform.position;
                if (tmpEnem.getState().isAlive() && this.inMyDirection(dir, enemPos))
                {
                    tmpEnem.combat().takeDmg(this.myState.getDmg(),this.zulForce,this.radialDirection(tmpEnem.gameObject.transform.position));
                }
            }
        }
    }

    /// <summary>
    /// Locks for 0.2 seconds and sets dashing, so FixedUpdate applies the (2,1) signed velocity and
    /// knockback until Update ends the dash when the interval expires.
    /// </summary>
    private void ZUL__dash()
    {
        if (this.dashing == false && this.available == true && !this.blocking)
        {
            this.attackInterval = 0.2f;
            this.available = false;
            this.myState.setAction("DG");
            this.myState.clearExtras();
            
            this.dashing = true;
            this.setVelocity(2f,1f);
            

            this.transform.Find("Dash").GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(1.5f,2.5f);
            this.transform.Find("Dash").GetComponent<AudioSource>().Play(0);

        }
    }


    /// <summary>
    /// Signs each component by facing: a B negates Y and an L negates X, so facing "BL" with (2,1)
    /// gives (-2,-1). The multiplications by 1 leave values unchanged.
    /// </summary>
    private void setVelocity(float velX,float velY)
    {
        string tmpDir = this.myState.getDir();
        if (tmpDir[0] == 'B')
        {
            velY *= -1;
        }
        else
        {
            velY *= 1;
        }
        if (tmpDir[1] == 'L')
        {
            velX *= -1;
        }
        else
        {
            velX *= 1;
        }
        this.velocity = new Vector2(velX, velY);
    }

    /// <summary>
    /// Once set, blocking stays true until setBlocking(false) or resetState; while it is true,
    /// swipe and dash refuse to start.
    /// </summary>
    private void ZUL__block()
    {
        if (this.available && this.attackInterval <= 0)
        {
            this.blocking = true;
            this.myState.clearExtras();
        }
    }

    /// <summary>
    /// Pushes with zero damage. Targets must be alive and not "Player"; an "Enemy" is always
    /// pushed, a "Minnion" only when not following.
    /// </summary>
    private void dashKnockBack()
    {
        Collider2D[] objects = Physics2D.OverlapCircleAll(new Vector3(this.transform.position.x, this.transform.position.y,this.transform.position.z), this.zulDashRange);
        foreach (Collider2D target in objects)
        {
            CombatScript tmpEnem;

            if (target.TryGetComponent<CombatScript>(out tmpEnem))
            {
                Vector3 targPos = tmpEnem.getState().getObject().transform.position;
                if (tmpEnem.getState().isAlive() && tmpEnem.getState().getType() != "Player" )
                {
                    if (tmpEnem.getState().getType() == "Enemy" || (tmpEnem.getState().getType() == "Minnion" && !tmpEnem.getState().isFollowing())) {
                        
                        tmpEnem.takeDmg(0, this.zulDashForce, this.radialDirection(tmpEnem.gameObject.transform.position));
                    }
                   
                }
            }
        }
    }

    /// <summary>
    /// Compares a point 1.26 units below the target with the attacker. Example: target at y=2,
    /// attacker at y=1 gives 0.74 &lt; 1, so "B". Ties fall to B and L.
    /// </summary>
    private string radialDirection(Vector3 targPos)
    {
        targPos.y = targPos.y - 1.26f;
        Vector3 attackerPos = this.transform.position;
        string dir = "BL";
        if (targPos.y > attackerPos.y)
        {
            dir = "TL";
        }
        if (targPos.x > attackerPos.x)
        {
            dir = dir[0].ToString() + "R";
        }
        return dir;
    }
    /// <summary>
    /// Flips both letters, e.g. "TR" becomes "BL".
    /// </summary>
    private string oppositeDir(string dir)
    {
        // Flips Y
        if (dir[0] == 'T')
        {
            dir = "B" + dir[1].ToString();
        } else {
            dir = "T" + dir[1].ToString();
        }

        // Flips X
        if (dir[1] == 'R')
        {
            dir = dir[0].ToString() + "L";
        }
        else
        {
            dir = dir[0].ToString() + "R";
        }
        return dir;
    }

    public void setBlocking(Boolean val)
    {
        this.blocking = val;
    }
    public Boolean isBlocking()
    {
        return blocking;
    }

    public Boolean isDashing()
    {
        return dashing;
    }

    /// <summary>
    /// For "A", the enemy must lie strictly inside the facing quadrant on both axes. Other names
    /// accept a match on either axis: facing "BR", an enemy to the right but above still counts. An
    /// unrecognised dir returns false.
    /// </summary>
    private bool inMyDirection(string dir, Vector3 enemPos)
    {
        if ( this.name == "A")
        {
            if (((dir[0] == 'T' && enemPos.y > this.myPos.y) || (dir[0] == 'B' && enemPos.y < this.myPos.y)) 
                && (dir[1] == 'R' && enemPos.x > this.myPos.x|| dir[1] == 'L' && enemPos.x < this.myPos.x))
            {
                return true;
            } else {
                return false; }

        } else { 
            switch (dir)
            {
                case "BL":
                    if (enemPos.x < this.myPos.x || enemPos.y < this.myPos.y) { return true; }
                    break;
                case "BR":
                    if (enemPos.x > this.myPos.x || enemPos.y < this.myPos.y) { return true; }
                    break;
                case "TL":
                    if (enemPos.x < this.myPos.x || enemPos.y > this.myPos.y) { return true; }
                    break;
                case "TR":
                    if (enemPos.x > this.myPos.x || enemPos.y > this.myPos.y) { return true; }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// attack, special and stance all dispatch the same way: "Z" selects the ZUL method, any other
    /// string the AFR one.
    /// </summary>
    public void attack(string naam)
    {
        if (naam == "Z")
        {
            this.ZUL__swipe();
        }
        else
        {
            this.AFR__shoot();
        }
    }

    public void special(string naam)
    {
        if (naam == "Z")
        {
            this.ZUL__dash();
        }
        else
        {
            this.AFR__bomb();
        }
    }

    public void stance(string naam)
    {
        if (naam == "Z")
        {
            this.ZUL__block();
        }
        else
        {
            this.AFR__aim();
        }
    }

    public Boolean isAvailable() { return available; }
}
