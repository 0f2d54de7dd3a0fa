/*
 * Applies incoming hits to the object that owns this component and plays out the knockback that
 * follows. takeDmg adjusts damage and force by the object's name and by its state's action and
 * direction, subtracts HP, and when force remains sets the attacked flag and stores a knockback
 * velocity. While the flag is set, FixedUpdate replaces the body's velocity each physics step with
 * an impulse built from that stored velocity, and Update clears the flag once knockTimer passes
 * 0.075 s. The four-argument takeDmg also pushes nearby enemies through moveEnemies.
 */
using UnityEngine;

public class CombatScript : MonoBehaviour
{
    public MyState myState;
    float knockTimer;
    Vector2 velocity;
    
    public bool gorSmash;

    void Update()
    {
        // Outside knockback and the "DG" action the velocity is zeroed every frame, so this body
        // only drifts while the attacked flag is set.
        if (!myState.isAttacked() && myState.getAction()!="DG")
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }

        // knockTimer grows only in FixedUpdate, so knockback lasts a few physics steps; with a
        // 0.02 s step the fourth step reaches 0.08 and ends it here.
        if (knockTimer >= 0.075f)
        {
            myState.setAttacked(false);
            knockTimer = 0f;
        }
        
    }
    
    void FixedUpdate()
    {
        // Either condition keeps the push going, so the timer keeps counting even if the flag is
        // cleared elsewhere first.
        if (myState.isAttacked() || knockTimer > 0)
        {
            knockTimer += Time.fixedDeltaTime;
            
            // Zeroing first makes each step's speed come only from this impulse. Force 5 toward
            // "TR" stores (5, 2.5) and applies (0.125, 0.0625) per step.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            GetComponent<Rigidbody2D>().AddForce(velocity * 0.025f, ForceMode2D.Impulse);
            
        }
        
    }
    
    /// <summary>
    /// dir is read as two characters, 'T' or 'B' then 'L' or 'R', as is the state's direction. The
    /// action string must be non-empty whenever the 'B' test below runs.
    /// </summary>
    public void takeDmg(int dmg, float force, string dir)
    {
        bool blocked=false;//need this just to check against blocking
        //for special enemy types
        //cloaked orc
        if (gameObject.name=="E-O" && GetComponent<BatchScript>().cloaked)
        {
            // Returning here skips everything after it: no HP loss, knockback, alert, flash or
            // sound.
            dmg = 0; force = 0;
            return;
        }
        //Platinum
        if (gameObject.name=="E-P" && GetComponent<BatchScript>().airborne)
        {
            dmg=0;force=0;
            return;
        }
        if (gameObject.name=="E-S" || gameObject.name=="E-G")
        {
            // These names still lose HP but are never knocked back, because force 0 fails the
            // force > 0 test below.
            force=0;
        }
        if (gameObject.name=="Z" || gameObject.name=="E-D")
        {
            if (!gorSmash)
            {
                // A "DG" action, or an action starting with 'B' while the state's direction
                // differs from dir in either letter, cuts the hit to 0 damage and 0.5 force.
                // Facing "TL" and hit with "TL" takes full damage; hit with "BR", it is blocked.
                if (myState.getAction()=="DG" || (myState.getAction()[0]=='B' && (myState.getDir()[0]!=dir[0] || myState.getDir()[1]!=dir[1])))
                {
                    if (myState.getAction()[0]=='B')
                    {
                        blocked=true;
                    }
                    force=0.5f;
                    dmg=0;
                }
            }
            // gorSmash lets through only the one hit it was set for, since it is cleared after
            // every hit on these names.
            gorSmash = false;
            // This test runs even when gorSmash was set, but only when both letters differ, e.g.
            // facing "TL" and hit with "BR".
            if (gameObject.name=="E-D" && myState.getDir()[0]!=dir[0] && myState.getDir()[1]!=dir[1])
            {
                force=0.5f;
                dmg=0;
            }
        }
        
        //deal outcome
        myState.decHpWith(dmg);
        // A "Spouse" still loses HP but never gets the attacked flag or a knockback velocity.
        if (myState.getType()!="Spouse" && force > 0)
        {
            myState.setAttacked(true);

            // The vertical push is at half strength. 'B' sends it down and 'L' sends it left.
            float forceInX = force, forceInY = force / 2;
            if (dir[0] == 'B')
            {
                forceInY*=-1;
            }

            if (dir[1]=='L')
            {
                forceInX*=-1;
            }

            // Resetting the timer restarts the 0.075 s window, so a hit during knockback extends
            // it with the new direction. Force 5 with "BL" stores (-5, -2.5).
            knockTimer = 0;
            velocity = new Vector2(forceInX, forceInY);

        }
        
        //enemy additional focus, if attacked
        if (myState.getType()=="Enemy" && !GetComponent<EnemyAI>().waveType && gameObject.name!="E-N")
        {
            // Enemies that are not wave-type, and not named "E-N", alert their batch whenever they
            // are hit, even for zero damage.
            GetComponent<BatchScript>().makeAllAware();
        }
        
        //flash colour brief
        if (dmg > 0 && GetComponent<Flasher>().colour == "No")
        {
            // The flash starts only when Flasher reports "No", so a flash already running is not
            // restarted and zero-damage hits never flash.
            GetComponent<Flasher>().flashColour("Dmg");
        }
        
        // Only objects not tagged Enemy or Giant play a sound, which needs child objects "Block"
        // and "Damage" with an AudioSource.
        if (gameObject.tag!="Enemy" && gameObject.tag!="Giant")
        {
            //play sound
            if (blocked)
            {
                transform.Find("Block").GetComponent<AudioSource>().Play();
            }
            else
            {
                transform.Find("Damage").GetComponent<AudioSource>().Play();
            }
            
        }
    }


    //damage that also pushes
    //multiple nearby enemies
    public void takeDmg(int dmg, float force, string dir, float chainRadius)
    {
        // Runs the same steps as the three-argument overload and adds a chain push whenever this
        // object ends up with force above zero.
        bool blocked=false;//need this just to check against blocking
        //for special enemy types
        //cloaked orc
        if (gameObject.name=="E-O" && GetComponent<BatchScript>().cloaked)
        {
            dmg = 0; force = 0;
            return;
        }
        //Platinum
        if (gameObject.name=="E-P" && GetComponent<BatchScript>().airborne)
        {
            dmg=0;force=0;
            return;
        }
        if (gameObject.name=="E-S" || gameObject.name=="E-G")
        {
            force=0;
        }
        if (gameObject.name=="Z" || gameObject.name=="E-D")
        {
            if (!gorSmash)
            {
                if (myState.getAction()=="DG" || (myState.getAction()[0]=='B'
                && (myState.getDir()[0]!=dir[0] || myState.getDir()[1]!=dir[1])))
                {
                    if (myState.getAction()[0]=='B')
                    {
                        blocked=true;
                    }
                    force=0.5f;
                    dmg=0;
                }
            }
            gorSmash = false;
            if (gameObject.name=="E-D" && myState.getDir()[0]!=dir[0] && myState.getDir()[1]!=dir[1])
            {
                force=0.5f;
                dmg=0;
            }
        }
        
        //deal outcome
        myState.decHpWith(dmg);
        if (myState.getType()!="Spouse" && force > 0)
        {
            myState.setAttacked(true);

            //knockback
            float forceInX = force, forceInY = force / 2;
            if (dir[0] == 'B')
            {
                forceInY*=-1;
            }

            if (dir[1]=='L')
            {
                forceInX*=-1;
            }

            // The chain runs after this object's own attacked flag is set, so moveEnemies skips it
            // when it finds itself in the overlap.
            knockTimer = 0;
            velocity = new Vector2(forceInX, forceInY);

            //chain attack
            moveEnemies(force, dir, chainRadius);

        }
        
        //enemy additional focus, if attacked
        if (myState.getType()=="Enemy" && !GetComponent<EnemyAI>().waveType && gameObject.name!="E-N")
        {
            GetComponent<BatchScript>().makeAllAware();
        }
        
        //flash colour brief
        if (dmg > 0 && GetComponent<Flasher>().colour == "No")
        {
            GetComponent<Flasher>().flashColour("Dmg");
        }
        
        if (gameObject.tag!="Enemy" && gameObject.tag!="Giant")
        {
            //play sound
            if (blocked)
            {
                transform.Find("Block").GetComponent<AudioSource>().Play();
            }
            else
            {
                transform.Find("Damage").GetComponent<AudioSource>().Play();
            }
            
        }
    }



    //used for the chain attack
    //for it will chain to another radial enemy
    public void moveEnemies(float force, string dir, float chainAttack)
    {
        //only affects enemies
        if (myState.getType()=="Enemy")
        {
            //check for radial enemies
            foreach (var target in Physics2D.OverlapCircleAll(transform.position, chainAttack))
            {
                // The radius comes from the chainRadius passed to takeDmg. Only colliders whose
                // object carries a CombatScript are considered.
                if (target.TryGetComponent(out CombatScript foundEnemy))
                {
                    MyState foundEnemyState = foundEnemy.getState();
                    // Skipping attacked enemies stops repeat pushes. The call below uses the
                    // three-argument overload, so it does not chain further. Force 10 gives each
                    // neighbour 0 damage and 5 force.
                    if (foundEnemyState.getType()=="Enemy" && foundEnemyState.isAlive() && !foundEnemyState.isAttacked())
                    {
                        foundEnemy.takeDmg(0, force/2, dir);
                    }
                }
            }
        }
    }
    
    public MyState getState()
    {
        return myState;
    }
    
}
