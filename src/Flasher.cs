/*
 * Drives a hit or respawn flash by replacing a sprite material every frame. flashColour starts an
 * effect by setting acting, colour and the timers. Update counts totalTimer down and toggles
 * colour every atkFreq seconds, between White and Red for "Dmg" or between White and No for
 * "Respawn". When totalTimer runs out, everything returns to "No". The material is loaded from
 * Resources as "UI/Flash/" + colour + "Flash", either on this object or, for a Spouse-tagged
 * object, on its AW and ZW children.
 */
using UnityEngine;

public class Flasher : MonoBehaviour
{
    public float atkFreq;
    public float respawnFreq;
    public float flashTimer;
    public float totalTimer;
    public bool flashing;
    public string colour;
    public string acting;
    // Start is called before the first frame update
    void Start()
    {
        atkFreq = 0.1f;
        respawnFreq = 0.2f;
        flashTimer = 0.4f;
        totalTimer = 0.5f;
        flashing = false;
        acting = "";
        colour = "No";
    }

    // Update is called once per frame
    void Update()
    {
        if(acting != "")
        {
            // With a total of 0.5 s and a step of 0.1 s, a Dmg flash shows about White, Red,
            // White, Red, White and then clears to No.
            if(totalTimer > 0)
            {
                totalTimer = totalTimer - Time.deltaTime;
                flashTimer = flashTimer - Time.deltaTime;
                if(flashTimer < 0)
                {
                    flashTimer = atkFreq;
                    if (flashing)
                    {
                        flashing = false;
                        if (acting == "Dmg")
                        {
                            colour = "Red";
                        }
                        else if(acting == "Respawn")
                        {
                            colour = "No";
                        }
                    }
                    else if (!flashing)
                    {
                        flashing = true;
                        colour = "White";
                    }
                }
            }
            else
            {
                flashing = false;
                colour = "No";
                acting = "";
            }
        }
       
        // This runs even when no effect is active, so an idle object keeps getting the "NoFlash"
        // material each frame.
        if(gameObject.tag != "Spouse")
        {
            GetComponent<SpriteRenderer>().material = Resources.Load<Material>("UI/Flash/"+colour+"Flash");
        }
        else
        {
            transform.Find("AW").gameObject.GetComponent<SpriteRenderer>().material = Resources.Load<Material>("UI/Flash/" + colour + "Flash");
            transform.Find("ZW").gameObject.GetComponent<SpriteRenderer>().material = Resources.Load<Material>("UI/Flash/" + colour + "Flash");
        }
       
    }

    /// <summary>
    /// An empty act clears the flash at once, while "Dmg" and "Respawn" restart the full 0.5 s
    /// window even if an effect is already running.
    /// </summary>
    public void flashColour(string act)
    {
        acting = act;
        flashing = true;
        if (act == "Dmg")
        {
            colour = "White";
            flashTimer = atkFreq;
            totalTimer = 0.5f;
        }
        else if(act == "")
        {
            flashing = false;
            colour = "No";
        }
        else if(act == "Respawn")
        {
            colour = "White";
            flashTimer = atkFreq;
            totalTimer = 0.5f;
        }
    }
}
