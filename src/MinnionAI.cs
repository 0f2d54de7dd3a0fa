using System.Collections.Generic;
using UnityEngine;
using System;

public class MinnionAI : MonoBehaviour
{
    public MyState myState;            // Reference to allied state
    public CombatScript combatCode;    // Reference to allied combat code
    private Vector3 guardArea;          // Vector for area that ally tries to guard
    private Vector3 currPos;            // Vector for minnions current pos. Made as currpos for optimization---no choice to repeatedly retrieve

    public GameObject nearestEnemy;     // Game object for reference to nearest enemy
    public GameObject myPar;
    public WorldRooms worldCoords;
    private List<CombatScript> enemsInRange;

    private float guardRadius;          // How big the guard radius is
    private float targetDist;           // Distance used for distance checks
    private float dist;                 // Cached distance used for optimization.

    private float attackInterval;       // Timer that determines when to attack

    private float attackFreq;           // Attacking frequency

    private float awayFromCenterTimer;  // If too long has been sepnt away from center, go back to center.

    private int targets;                // Keeps track of how many enemies has been detected      

    private string guardAction;         // Hold guarding action
    private string attackAction;        // Holds action when attacking

    private string oldDir;              // Save origin direction

    private bool tooClose;              // Used for archers to see if they are too close to a target

    private bool lookingAtPar;          // Minnion is looking at parent, do a quick pose

    public float zulRange;              // Range for how far zuls can attack from.
    public float zulForce;              // Force for zult piercing properties

    public float chainedAttackRadius;

    public void Start()
    {
        this.targets = 0;
        this.guardArea = transform.position;
        this.currPos = guardArea;
        this.nearestEnemy = null;
        this.enemsInRange = new List<CombatScript>();
        this.targetDist = 0;
        this.guardRadius = 12;
        this.awayFromCenterTimer = 0;
        this.guardAction = "G";
        this.attackAction = "A";
        this.attackFreq = 0.3f;

        this.zulRange = 5f;
        this.zulForce = 5f;

        this.chainedAttackRadius = 3f;

        // Units whose object name starts with 'A' are archers: a wider guard radius, their own
        // guard and attack actions, and a shorter delay between shots.
        if (this.gameObject.name[0] == 'A') {
            this.guardRadius = 20;
            this.guardAction = "A";
            this.attackAction = "S";
            this.attackFreq = 0.2f;
        }

        this.attackInterval = 0;

        this.tooClose = false;
        this.lookingAtPar = false;
        this.oldDir = "";

    }

    // Update is called once per frame
    private void Update()
    {
        if (myState.isAlive()) {

            // If following, constantly update position
            if (this.myState.isFollowing()) {
                // While following, the guard centre tracks the minion itself, so dist stays about
                // zero and it never walks back to an old spot.
                this.guardArea = transform.position;
            }

            this.myState.setAction(this.guardAction);

            this.currPos = transform.position;
            // Per-frame results are reset before the scan; determineNearestEnemy relies on
            // nearestEnemy being null to take the first target.
            this.targets = 0;
            this.nearestEnemy = null;
            this.dist = Vector3.Distance(this.currPos, this.guardArea);
            this.enemsInRange.Clear();
            this.tooClose = false;

            // The scan is centred on the guard area, not the minion, so enemies are judged by
            // whether they are inside the guarded zone.
            foreach (Collider2D c in Physics2D.OverlapCircleAll(this.guardArea, guardRadius)) {
                // If enemy is in guarding area, look for it
                if (c.TryGetComponent<EnemyAI>(out EnemyAI temp)) {
                    if (temp.getState().isAlive()) {
                        determineNearestEnemy(temp);
                        this.targets++;
                    }
                }
            }

            // Being attacked overrides fighting, even with targets present; the minion goes idle
            // and its attack sound is switched off.
            if (this.myState.isAttacked()) {
                // If minnion is being attacked, drop any targets and continue to flee if it can
                this.myState.setAction("I");
                this.transform.Find("Attack").GetComponent<AudioSource>().enabled = false;
                return;
            }

            if (this.targets == 0) {

                this.transform.Find("Attack").GetComponent<AudioSource>().enabled = false;
                this.myState.setAttacking(false);
                this.attackInterval = 0;

                // The 0.1 threshold avoids endless tiny Lerp steps; inside it the minion counts as
                // home and turns to the hero.
                if (this.dist > 0.1f) {
                    goToGuardArea();
                } else {
                    lookAtParent();
                }
                
                return;
            }

            this.transform.Find("Attack").GetComponent<AudioSource>().enabled = true;
            this.myState.setAttacking(true);
            // Fighting resets the away timer so time spent chasing never triggers a snap back to
            // the guard area.
            this.awayFromCenterTimer = 0;
            Fight();

        } else {
            this.guardArea = transform.position; // So that if it dies, it doesnt resurrect lol
        }
    }

    private void Fight()
    {
        if (nearestEnemy != null) {
            faceTowards(nearestEnemy.transform.position);
            this.myState.setAction(this.attackAction);
            // attackInterval starts at 0, so the first hit lands on the first fighting frame, then
            // repeats every attackFreq seconds.
            this.attackInterval -= Time.deltaTime;
            if (this.myState.getName()[0] == 'Z') {

                if (!this.myState.isAttacked()) {
                    // Get closer
                    this.transform.position = Vector3.Lerp(this.currPos, this.nearestEnemy.transform.position, Time.deltaTime);
                }

                // Zuls target all
                if (this.attackInterval <= 0 && !this.myState.isAttacked()) {
                    // Every enemy collected in range takes damage, not only the nearest one.
                    for (int i = 0; i < enemsInRange.Count; i++) {
                        enemsInRange[i].takeDmg(this.myState.getDmg(), this.zulForce, this.myState.getDir(), this.chainedAttackRadius);
                    }
                    // Vary the attack sound
                    this.transform.Find("Attack").GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(1f, 2.5f);
                    this.attackInterval = attackFreq;
                }
            } else if (this.myState.getName()[0] == 'A') {
                if (this.attackInterval <= 0 && !this.myState.isAttacked()) {
                    // Fire bullets
                    GameObject bullet = new GameObject("Bullet");
                    bullet.AddComponent<BulletScript>();
                    bullet.GetComponent<BulletScript>().createBullet(this.currPos, nearestEnemy.transform.position, this.myState.getDmg(), this.myState.getDir(), this.myState.getType());
                    this.attackInterval = attackFreq;

                    this.transform.Find("Attack").GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(1f, 2f);
                    this.transform.Find("Attack").GetComponent<AudioSource>().Play(0);
                }
            }
        }
    }

    // Determines nearest enemy. Does NOT use tags because of zul unique features
    private void determineNearestEnemy(EnemyAI target)
    {
        // Cant see airborne or cloaked enemies
        if (!target.airborne && !target.cloaked) {
            float distFromEnem = Vector3.Distance(this.transform.position, target.getObject().transform.position);

            // Determine where the enemy is relative to zuls position
            if (this.myState.getName()[0] == 'Z') {
                // Zuls keep the closest visible enemy; targetDist is only meaningful once
                // nearestEnemy is set in this frame.
                if (this.nearestEnemy == null || distFromEnem < this.targetDist) {
                    this.nearestEnemy = target.getObject();
                    this.targetDist = Vector3.Distance(this.transform.position, this.nearestEnemy.transform.position);
                }
            }

            // Determine where enemies are relative to archs position
            if (this.myState.getName()[0] == 'A'  && !this.tooClose) {
                // Archers normally prefer the farthest visible enemy, until one comes within
                // zulRange, which locks that target for the rest of the scan.
                if (this.nearestEnemy == null || distFromEnem > this.targetDist) {
                    this.nearestEnemy = target.getObject();
                    this.targetDist = Vector3.Distance(this.transform.position, this.nearestEnemy.transform.position);
                }
            }

            // Determine who is in range for zuls abilities
            if (this.myState.getName()[0] == 'Z' && distFromEnem < this.zulRange && checkTargetPosition(target.getState())) {
                this.enemsInRange.Add(target.combat());
            } 

            // Archs switch to an enemy that got too close
            if (this.myState.getName()[0] == 'A' && distFromEnem < this.zulRange) {
                this.nearestEnemy = target.getObject();
                this.targetDist = Vector3.Distance(this.transform.position, this.nearestEnemy.transform.position);
                this.tooClose = true;
            } 

        }
    }

    // When minnion is idle and close to the hero, stop and stare at the hero!!
    private void lookAtParent()
    {
        if (Vector3.Distance(this.transform.position, this.myPar.transform.position) < 6.5f) {
            // Start sound affect
            if (!this.lookingAtPar) {
                this.lookingAtPar = true;
                if (!this.myState.isFollowing()) {
                    this.transform.Find("See").GetComponent<AudioSource>().Play();
                }
            }
            faceTowards(myPar.transform.position);
            // The direction is saved after facing the hero.
            oldDir = myState.getDir();

        } else {
            if (this.lookingAtPar) {
                this.lookingAtPar = false;
            }
        }
    }

    private string oppositeDir(string dir)
    {
        // Both letters are flipped: "TR" becomes "BL". The input must have at least two
        // characters.
        if (dir[0] == 'T') {
            dir = "B" + dir[1].ToString();
        } else {
            dir = "T" + dir[1].ToString();
        }

         if (dir[1] == 'R') {
            dir = dir[0].ToString() + "L";
        } else {
            dir = dir[0].ToString() + "R";
        }

        return dir;
    }
    private void goToGuardArea()
    {
        // Moves a fraction of the way home each frame before the checks below, which may override
        // it with a jump.
        this.transform.position = Vector3.Lerp(this.currPos, this.guardArea, Time.deltaTime);

        // Past the guard radius, or after 5 seconds away, the minion teleports to the guard area
        // so it can't stay stuck far off.
        if (dist > this.guardRadius || this.awayFromCenterTimer > 5) {
            transform.position = this.guardArea;
            this.awayFromCenterTimer = 0;
        } else if (dist > 0.75f) {
            this.myState.setAction("W");
            faceTowards(this.guardArea);
            this.awayFromCenterTimer += Time.deltaTime;
        } else {
            this.myState.setAction(this.guardAction);
            lookAtParent();
            this.awayFromCenterTimer = 0;
        }
    }

    
    // For Zul to use to attack multiple enemies behind a single one. If not behind, then currently cant affect it.
    private bool checkTargetPosition(MyState targ)
    {
        // Gets where zul is looking
        string ourPos = this.myState.getDir();

        // Gets where target is looking
        string theirPos = targ.getDir();

        // Checks looking positions
        if (ourPos == "BL" && theirPos == "TR" || ourPos == "BR" && theirPos == "TL" || ourPos == "TR" && theirPos == "BL" || ourPos == "TL" && theirPos == "BR") {
            return true;
        }

        return false;
    }

    // Faces a given Vector
    private void faceTowards(Vector3 lookAtCoords)
    {
        string checkDir = "BL";
        // Ties on y count as below and ties on x count as left, so an equal position faces "BL".
        if (transform.position.y < lookAtCoords.y) {
            checkDir = "TL";
        }

        if (transform.position.x < lookAtCoords.x) {
            checkDir = checkDir[0].ToString() + "R";
        }

        myState.setDir(checkDir);
    }

    public void setGuardArea()
    {
         this.guardArea = transform.position;
    }

    public void setGuardArea(Vector3 newArea)
    {
         this.guardArea = newArea;
    }

    public MyState getState()
    {
        return this.myState;
    }

    public CombatScript combat()
    {
        return this.combatCode;
    }

    public GameObject getObject()
    {
        return this.gameObject;
    }
}
