/*
 * Plays a grass animation named "current-next", such as "S-BL". Each trigger entry by an object
 * with MyState shifts the next state to that object's direction.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
    public string currState;
    public string nxtState;
    public Animator animator;
    void Start()
    {
        currState = "S";
        nxtState = "S";
    }

    // Update is called once per frame
    void Update()
    {
        animator.Play(currState + "-" + nxtState);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        MyState ms;
        if(col.TryGetComponent<MyState>(out ms))
        {
            currState = nxtState;
            nxtState = ms.getDir();
        }     
    }

    void OnTriggerExit2D(Collider2D col)
    {
        // Exit reacts to any collider, not only those with MyState, and always shifts the next
        // state back to "S".
        currState = nxtState;
        nxtState = "S";
    }
}
