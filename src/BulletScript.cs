/*
 * A projectile configured by createBullet. Update interpolates it from start to end over
 * travelDist·speed seconds and destroys it on arrival. On trigger contact, shots from any
 * non-enemy shooter damage living EnemyAI objects; an object named "E-O" only takes knockback.
 * Enemy shots damage living characters other than Enemy and Giant types and are then destroyed.
 * Tilemaps tagged "Walls" destroy any bullet. Player bullets are flagged through isTrigger, which
 * BombScript reads to detonate.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class BulletScript : MonoBehaviour
{
    private bool created = false;
    private bool bombTrigger = false;
    private Vector3 startPos, endPos;
    private float travelTime, travelDist;
    private float force, speed;
    private int dmg;
    private string dir;
    private string shooterType;

    // Update is called once per frame
    void Update()
    {
        if(created)
        {
            travelTime += Time.deltaTime;
            // The duration is travelDist·speed. Example: a 20 unit player shot at 0.04 takes 0.8
            // s, and an enemy shot at 0.05 takes 1 s.
            this.transform.position = Vector3.Lerp(startPos, endPos, travelTime / (travelDist*speed));
            if(Vector3.Distance(this.transform.position, endPos) < 0.01f)
            {
                Object.Destroy(this.gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Bullets from non-enemy shooters are not destroyed on hitting an enemy and keep flying.
        if(shooterType != "Enemy")
        {
            if (col.TryGetComponent<EnemyAI>(out var enemStats))
            {
                if(enemStats != null && enemStats.getState().isAlive())
                {
                    if(enemStats.gameObject.name != "E-O")
                    {
                        enemStats.combat().takeDmg(dmg, force, dir);
                    }
                    else
                    {
                        enemStats.combat().takeDmg(0, force, dir);
                    }
                }
            } 
        }
        else
        {
            if(col.TryGetComponent<CombatScript>(out var charStats))
            {
                if(charStats != null && charStats.getState().isAlive())
                {
                    if(charStats.getState().getType() != "Enemy" && charStats.getState().getType() != "Giant")
                    {
                        charStats.takeDmg(dmg, force, dir);
                        Object.Destroy(this.gameObject);
                    }
                }
            } 
        }
        
        // The wall check runs after damage for every shooter type.
        if (col.TryGetComponent<TilemapRenderer>(out var wallCheck)) {
            if(wallCheck.gameObject.tag == "Walls")
            {
                Object.Destroy(this.gameObject);
            }
        }
    }

    public void createBullet(Vector3 strt, Vector3 fnsh, int damg, string shooterDir, string sType)
    {
        this.shooterType = sType;
        this.dmg = damg;
        this.dir = shooterDir;
        this.endPos = fnsh;
        travelTime = 0f;
        // The muzzle offset is 0.7 along x and 0.3 along y, signed by direction, so "BL" starts at
        // strt + (-0.7, -0.3).
        float offsetX = 0.7f;
        float offsetY = 0.3f;
        if(dir[0] == 'B')
        {
            offsetY *= -1f;
        }
        if(dir[1] == 'L')
        {
            offsetX *= -1f;
        }

        bombTrigger = false;
        // Speed is seconds per unit, so enemy shots at 0.05 are slower than the default 0.04, and
        // they push harder.
        force = 0.75f;
        speed = 0.04f;
        if(shooterType == "Player")
        {
            bombTrigger = true;
            speed = 0.04f;
        }
        else if(shooterType == "Enemy")
        {
            speed = 0.05f;
            force = 1.5f;
        }
        // z is forced to 0 regardless of strt.
        this.startPos = new Vector3(strt.x + offsetX, strt.y + offsetY, 0);
        this.transform.position = this.startPos;
        travelDist = Vector3.Distance(startPos, endPos);

        this.gameObject.AddComponent<SpriteRenderer>();
        // The sprite is loaded by the object's name, so the name must be set before this call.
        this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effects/Bullet/" + this.gameObject.name);
        this.GetComponent<SpriteRenderer>().sortingLayerName = "Terrain";
        this.GetComponent<SpriteRenderer>().sortingOrder = 3;
        // Each bullet gets a random x stretch between 0.8 and 1.8.
        this.transform.localScale = new Vector3(Random.Range(0.8f, 1.8f)                    ,  1, 1);

        this.gameObject.AddComponent<CircleCollider2D>();
        this.GetComponent<CircleCollider2D>().radius = 0.7f;
        this.GetComponent<CircleCollider2D>().isTrigger = true;

        Vector3 currTar = endPos - startPos;
        // Rotates the local x axis to point along the flight path; Slerp with t = 1 returns
        // lookRot exactly.
        Quaternion lookRot = Quaternion.AngleAxis(Mathf.Atan2(currTar.y, currTar.x)  *  Mathf.Rad2Deg, Vector3.forward);
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRot, 1f);

        // Set last, so Update does not move the bullet before its fields are set.
        created = true;
    }

    public GameObject getObj()
    {
        return this.gameObject;
    }

    public bool isTrigger()
    {
        return bombTrigger;
    }
}
