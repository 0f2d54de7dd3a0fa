/*
 * Draws an explosion as 16 dust clouds pushed outward from a centre to points on a ring, and plays
 * a boom sound with a random pitch. causeExplosion must run first, because it creates the clouds
 * that Update moves. Each frame Update advances every cloud, and the whole object is destroyed
 * once all clouds have finished fading. The nested dustCloud class owns one sprite object: it
 * eases toward its end point, then fades over one second and destroys that object.
 */
using UnityEngine;

public class BoomScript : MonoBehaviour
{
    /// <summary>
    /// Slots are filled only by causeExplosion; before that they are null.
    /// </summary>
    public dustCloud[] clouds = new dustCloud[16];
    public int cloudCount = 16;

    // Update is called once per frame
    void Update()
    {
        // Recounted from 16 every frame, subtracting each cloud whose fadeTimer has dropped below
        // zero.
        cloudCount = 16;
        for(int i = 0; i < 16; i++)
        {
            clouds[i].move();
            if(clouds[i].fadeTimer < 0)
            {
                cloudCount--;
            }
        }
        if(cloudCount == 0)
        {
            Destroy(gameObject);
        }
    }

    public void causeExplosion(Vector3 boomPos, string boomColour)
    {
        this.transform.position = boomPos;
        Vector3 initPos = boomPos;
        // The radius defaults to 5. "Brown" shrinks it to 3 unless the object is named "E-GBoom",
        // and an object named "WitchBoom" always gets 3.
        float radius = 5f;
        if(boomColour == "Brown" && this.gameObject.name == "E-GBoom")
        {
            radius = 5f;
        }
        else if(boomColour == "Brown")
        {
            radius = 3f;
        }

        if(this.gameObject.name == "WitchBoom")
        {
            radius = 3f;
        }

        // These give ring offsets at 30, 45 and 60 degrees: r/2, r·√2/2 and r·√3/2, the last two
        // rounded to two decimals. For r = 5 that is 2.5, 3.54 and 4.33.
        float thetaRadius = radius/2;

        float sqrtRadius = Mathf.Round(radius * (Mathf.Sqrt(2)/2) * 100f)/ 100f;

        float halfSqrtRadius = Mathf.Round(radius * (Mathf.Sqrt(3)/2) * 100f)/ 100f;
        for(int i = 0; i < 16; i++)
        {
            float tempSize = Random.Range(1.5f, 2.5f);
            string cloudType = boomColour + "FlatCloud";
            // The integer Range excludes its maximum, so this is 1 or 2, giving a block cloud half
            // the time.
            if(Random.Range(1,3) == 2)
            {
                cloudType = boomColour + "BlockCloud";
                tempSize = Random.Range(1.5f, 2f);
            }
            // The 16 indices go clockwise from the top. Example: i = 0 is (0, r) and i = 4 is (r,
            // 0); i = 10 starts at (3.54, 3.54), its y is flipped because 4 < i < 12 and its x
            // because i > 8, giving (-3.54, -3.54).
            float adjX = sqrtRadius, adjY = sqrtRadius;
            if(i == 0 || i == 8)
            {
                adjX = 0;
                adjY = radius;
            }
            else if(i == 4 || i == 12)
            {
                adjX = radius;
                adjY = 0;
            }
            else if(i == 1 || i == 7 || i == 9 || i == 15)
            {
                adjX = thetaRadius;
                adjY = halfSqrtRadius;
                // Clouds at the 30 and 60 degree points are smaller, sized 1 to 1.5.
                tempSize = Random.Range(1f,1.5f);
            }
            else if(i == 3 || i == 5 || i == 11 || i == 13)
            {
                adjX = halfSqrtRadius;
                adjY = thetaRadius;
                tempSize = Random.Range(1f,1.5f);
            }

            if(i > 4 && i < 12)
            {
                adjY *= -1;
            }
            if(i > 8)
            {
                adjX *= -1;
            }
            clouds[i] = new dustCloud(new GameObject("dustCloud"), initPos, new Vector3(initPos.x+adjX, initPos.y+adjY, initPos.z), tempSize, cloudType);
        }

        this.gameObject.AddComponent<AudioSource>();
        AudioClip thisSound = Resources.Load<AudioClip>("Sounds/Boom");
        this.GetComponent<AudioSource>().clip = thisSound;
        this.GetComponent<AudioSource>().loop = false;
        this.GetComponent<AudioSource>().volume = 0.35f;
        // Each explosion gets a pitch between 1 and 3.
        this.GetComponent<AudioSource>().pitch = Random.Range(1f,3f);
        this.GetComponent<AudioSource>().Play();
    }

    public class dustCloud
    {
        public Vector3 endPos;
        public GameObject myObj;
        public bool fading;
        public float fadeTimer;

        public dustCloud(GameObject obj, Vector3 begPos, Vector3 finishPos, float newSize, string type)
        {
            obj.transform.position = begPos;
            fading = false;
            fadeTimer = 1f;
            // The "Nothing" type makes no sprite and starts already faded with fadeTimer 0, so its
            // first move destroys the object and endPos stays at zero.
            if(type != "Nothing")
            {
                obj.AddComponent<SpriteRenderer>();
                obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effects/Dust/" + type);
                obj.GetComponent<SpriteRenderer>().sortingLayerName = "Terrain";
                obj.GetComponent<SpriteRenderer>().sortingOrder = 2;
                // Black clouds are drawn 1.7 times larger.
                if(type == "BlackFlatCloud" || type == "BlackBlockCloud")
                {
                    obj.transform.localScale = new Vector3(newSize, newSize, 1) * 1.7f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(newSize, newSize, 1);
                }
                endPos = finishPos;
            }
            else
            {
                fading = true;
                fadeTimer = 0f;
            }
            myObj = obj;
        }

        public void move()
        {
            if(! fading)
            {
                // Lerp by deltaTime·7 from the current position eases in, slowing as it nears
                // endPos; fading starts once within 1 unit.
                if(Vector3.Distance(myObj.transform.position, endPos) > 1)
                {
                    myObj.transform.position = Vector3.Lerp(myObj.transform.position, endPos, Time.deltaTime * 7); 
                }
                else
                {
                    fading = true;
                }
            }
            else
            {
                fadeTimer -= Time.deltaTime;
                if(fadeTimer > 0)
                {
                    myObj.transform.position = Vector3.Lerp(myObj.transform.position, endPos, Time.deltaTime * 7);
                    // Alpha equals the remaining time, falling from 1 to 0 over one second while
                    // the cloud keeps drifting.
                    myObj.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f, fadeTimer); 
                }
                else
                {
                    // fadeTimer keeps falling after this, so BoomScript counts the cloud as
                    // finished.
                    Object.Destroy(myObj);
                }
            }
        }

    }
}
