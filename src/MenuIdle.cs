/*
 * Drives the menu hero's random idle loop. Update holds the body still unless walking is set, in
 * which case whereToWalk gives it a velocity from the facing read off myState. idleAround counts
 * idleTime down each frame and, once it drops below zero, picks the next behaviour and a new
 * duration.
 */
using UnityEngine;


// This is the script for hero in the menu, that idles around
public class MenuIdle : MonoBehaviour {

    public bool walking;
    public float idleTime;
    public MyState myState;

    // Start is called before the first frame update
    void Start() {
        this.walking = false;
        // A random first delay of up to two seconds, so the first choice comes at a varied moment.
        this.idleTime = Random.Range(0f, 2f);
    }

    // Update is called once per frame
    void Update() {
            if (!walking) {
                this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            } else {
                whereToWalk();
            }
            idleAround();
    }

    public void idleAround() {
        if (idleTime >= 0) {
            idleTime -= Time.deltaTime;
        } else {
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            this.walking = false;
            this.myState.setAction("I");
            // Integer Random.Range excludes the upper bound, so val is 1, 2 or 3 with equal odds:
            // stand still, turn, or turn and walk.
            int val = Random.Range(1, 4);
            if (val == 1) {
                idleTime = Random.Range(1f, 7f);
            } else if (val == 2) {
                this.myState.setDir(Random.Range(0, 4));
                idleTime = Random.Range(1f, 2f);
            } else if (val == 3) {
                this.myState.setDir(Random.Range(0, 4));
                this.walking = true;
                this.myState.setAction("W");

                idleTime = Random.Range(0.1f, 2f);
            }

        }
    }

    public void whereToWalk() {
        string dir = this.myState.getDir();
        Vector3 pos = new Vector3(0, 0, 0);
        float xVel = 2f;
        // Speed is 2 on x and 1 on y, with the sign set by the direction letters; for example "BL"
        // gives (-2, -1). A direction matching none of the four leaves (2, 1).
        float yVel = 1f;

        if (dir == "BL") {
            pos = new Vector3(this.transform.position.x - 2, this.transform.position.y - 1, 0);
            xVel = -xVel;
            yVel = -yVel;
        } else if (dir == "BR") {
            pos = new Vector3(this.transform.position.x + 2, this.transform.position.y - 1, 0);
            yVel = -yVel;

        } else if (dir == "TL") {
            pos = new Vector3(this.transform.position.x - 2, this.transform.position.y + 1, 0);
            xVel = -xVel;
        } else if (dir == "TR") {
            pos = new Vector3(this.transform.position.x + 2, this.transform.position.y + 1, 0);
        }

        this.GetComponent<Rigidbody2D>().velocity = new Vector2(xVel, yVel);

    }
}
