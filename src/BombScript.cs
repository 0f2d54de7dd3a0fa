/*
 * A thrown bomb, configured entirely at runtime by createBomb. createBomb adds a sprite, an
 * animator, a trigger collider and a looping tick sound, and sets a short throw path. Update first
 * slides the bomb along that path, then counts down a seven-second fuse. Every frame it also
 * pulses the bomb's scale and checks for player bullets touching it. explode damages everything
 * with a CombatScript in range except the player type, and shortens the fuse of nearby armed bombs
 * so they chain. It then spawns a BoomScript effect and destroys the bomb.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class BombScript : MonoBehaviour
{
    public bool created = false;
    public bool increasing = false;
    /// <summary>
    /// Counts up during the throw, then is reused as the fuse counting down.
    /// </summary>
    public float countDownTimer = 0;
    public float sizer = 0;
    public bool exploding = false;
    private Vector3 startPos, endPos;

    // Update is called once per frame
    void Update()
    {
        if(!created)
        {
            countDownTimer += Time.deltaTime;
            if(countDownTimer <= 0.5f)
            {
                // Lerp clamps t at 1, so the bomb reaches endPos at 0.4 s and rests there until
                // the 0.5 s switch below.
                transform.position = Vector3.Lerp(startPos, endPos, countDownTimer / (0.8f / 2));
            }
            else
            {
                created = true;
                // Once landed, the bomb has a 7 s fuse; a chained bomb has its fuse cut to 0.2 s
                // by another bomb's explode.
                countDownTimer = 7f;
            }
        }
        else
        {
            countDownTimer -= Time.deltaTime;
            if(countDownTimer <= 0f)
            {
                explode();
            }
        }
        ifShot();
        incSize();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Contact with a living enemy or with any tilemap sets the bomb off, including while it is
        // still being thrown.
        if (col.TryGetComponent<EnemyAI>(out var enemStats))
        {
            if(enemStats.getState().isAlive())
            {
                explode();
            }
        }
        else if (col.TryGetComponent<TilemapRenderer>(out var wallCheck))
        {
            explode();
        }
    }

    private void explode()
    {
        // Two triggers in one step must not set it off twice before it is destroyed.
        if (exploding) { return; }
        exploding = true;
        // The blast centre uses the same 0.09 x offset as the collider, plus 0.5 down, with a 7.5
        // unit radius.
        Collider2D[] hitEntities = Physics2D.OverlapCircleAll(new Vector3(transform.position.x + 0.09f, transform.position.y - 0.5f, transform.position.z), 7.5f);
        foreach(Collider2D entity in hitEntities)
        {
            if(entity.TryGetComponent<CombatScript>(out var combat))
            {
                // The player type is never hit. Enemy and Giant types take 2 damage and are pushed
                // opposite their own facing; any other type takes 0 damage and is pushed away from
                // the bomb.
                if(combat.getState().isAlive() && combat.getState().getType() != "Player")
                {
                    int dmgDone = 0;
                    if(combat.getState().getType() == "Enemy" || combat.getState().getType() == "Giant")
                    {
                        dmgDone = 2;
                        combat.takeDmg(dmgDone, 7f, oppositeDir(combat.getState().getDir())); 
                    }
                    else
                    {
                        combat.takeDmg(dmgDone, 7f, radialDirection(combat.getState().getObject().transform.position)); 
                    }
                }
            }
            else if(entity.TryGetComponent<BombScript>(out var bombs))
            {
                // Only armed bombs that are not already exploding are chained. A short fuse lets
                // each bomb go off in its own Update instead of nesting explode calls inside this
                // loop.
                if( !bombs.exploding && bombs.created)
                {
                    bombs.countDownTimer = 0.2f;
                }
            }
        }
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<BoomScript>();
        // The empty colour gives cloud sprite names "FlatCloud" and "BlockCloud" and the default
        // radius of 5 in BoomScript.
        explosion.GetComponent<BoomScript>().causeExplosion(transform.position, "");
        Destroy(gameObject);
    }

    private string radialDirection(Vector3 targPos)
    {
        // The target is compared 1.26 units below its position. Example: bomb at (0,0) and target
        // at (3,2) gives y 0.74 > 0, so "TL", and x 3 > 0 turns it into "TR".
        targPos.y -= 1.26f;
        Vector3 bombPos = this.transform.position;
        string direc = "BL";
        if(targPos.y > bombPos.y)
        {
            direc = "TL";
        }

        if(targPos.x > bombPos.x)
        {
            direc = direc[0] + "R";
        }
        return direc;
    }

    /// <summary>
    /// Flips both letters of a two-character direction, so "TR" becomes "BL" and "BL" becomes "TR".
    /// </summary>
    private string oppositeDir(string dir)
    {
        if(dir[0] == 'T')
        {
            dir = "B" + dir[1];
        }
        else
        {
            dir = "T" + dir[1];
        }

        if(dir[1] == 'R')
        {
            dir = dir[0] + "L";
        }
        else
        {
            dir = dir[0] + "R";
        }
        return dir;
    }

    /// <summary>
    /// Scale oscillates between about 1 and 1.75 at 4 units per second, starting from 1 and rising
    /// as set by createBomb. A step can overshoot either bound by one frame's growth before the
    /// direction flips.
    /// </summary>
    private void incSize()
    {
        if(increasing == true)
        {
            sizer += Time.deltaTime * 4; 
        }
        else
        {
            sizer -= Time.deltaTime * 4;
        }
        if (sizer >= 1.75f)
        {
            increasing = false; 
        }
        else if(sizer <= 1f)
        {
            increasing = true; 
        }
        this.transform.localScale = new Vector3(sizer, sizer, 1);
    }

    /// <summary>
    /// Uses a 0.3 radius around the blast centre. Only bullets whose isTrigger is true, which are
    /// player bullets, set the bomb off, and the bullet is consumed.
    /// </summary>
    private void ifShot()
    {
        Collider2D[] hitEntities = Physics2D.OverlapCircleAll(new Vector3(transform.position.x + 0.09f, transform.position.y - 0.5f, transform.position.z), 0.3f);
        foreach(Collider2D entity in hitEntities)
        {
            if(entity.TryGetComponent<BulletScript>(out var bullet))
            {
                if(bullet.isTrigger())
                {
                    Object.Destroy(bullet.gameObject);
                    explode();
                }
            }
        }
    }

    /// <summary>
    /// Must be called once on a freshly added BombScript, because it adds its own components to the
    /// object.
    /// </summary>
    public void createBomb(Vector3 dropPos, string dir)
    {
        this.transform.position = dropPos;
        this.created = false;
        this.exploding = false;
        this.increasing = true;
        this.countDownTimer = 0;
        this.sizer = 1;
        float offsetX = -10F;
        // The base throw goes 10 left and 5 down; 'T' flips y and 'R' flips x, so "TR" gives
        // endPos = dropPos + (10, 5, 0).
        float offsetY = -5f;

        if(dir[0] == 'T')
        {
            offsetY *= -1;
        }

        if(dir[1] == 'R')
        {
            offsetX *= -1;
        }

        this.startPos = dropPos;
        this.endPos = new Vector3(startPos.x + offsetX, startPos.y + offsetY, startPos.z);

        this.gameObject.AddComponent<SpriteRenderer>();
        this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effects/Bomb/Bomb1");
        this.GetComponent<SpriteRenderer>().sortingLayerName = "Terrain";
        this.GetComponent<SpriteRenderer>().sortingOrder = 2;

        this.gameObject.AddComponent<Animator>();
        this.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Effects/Bomb/Anims/Bomb") as RuntimeAnimatorController;
        
        this.gameObject.AddComponent<CircleCollider2D>();
        this.GetComponent<CircleCollider2D>().radius = 0.5f;
        // The collider is a trigger so OnTriggerEnter2D fires for enemies and walls.
        this.GetComponent<CircleCollider2D>().isTrigger = true;
        this.GetComponent<CircleCollider2D>().offset = new Vector2(0.09f, 0);

        this.gameObject.AddComponent<AudioSource>();
        AudioClip thisSound = Resources.Load<AudioClip>("Sounds/Tick");
        this.GetComponent<AudioSource>().clip = thisSound;
        this.GetComponent<AudioSource>().loop = true;
        this.GetComponent<AudioSource>().volume = 0.25f;
        this.GetComponent<AudioSource>().pitch = 1f;
        // The tick loops until the object is destroyed in explode.
        this.GetComponent<AudioSource>().Play();
    }
}
