/*
 * Shows the parent's MyState HP as an animator clip named "HP-n" or "AltHP-n", and shows or hides
 * a "Healling" child for pick-up and drop-off. alt picks the clip family, and Spouse-type owners
 * get the reverse family from everyone else. Visibility follows PauseMenu.uiOn every frame.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public bool alt;
    public MyState myState;
    public Animator animator;
    public bool pickUp;
    public bool dropOff;
    void Start()
    {
        // The bar must be a child of the object holding MyState; with HP 3, for example, it plays
        // "HP-3" or "AltHP-3".
        myState = transform.parent.GetComponent<MyState>();
        animator = GetComponent<Animator>();
        alt = true;
        pickUp = false;
        dropOff = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (alt)
        {
            if(myState.getType() == "Spouse")
            {
                animator.Play("HP-" + myState.getHP());
            }
            else
            {
                animator.Play("AltHP-" + myState.getHP());
            }         
        }
        else
        {
            if (myState.getType() == "Spouse")
            {
                animator.Play("AltHP-" + myState.getHP());
            }
            else 
            {
                animator.Play("HP-" + myState.getHP());
            }
        }

        GetComponent<SpriteRenderer>().enabled = PauseMenu.uiOn;
        // Only Minnion-tagged bars also hide or show their Healling sprite with the UI toggle.
        if(gameObject.tag == "Minnion")
        {
            transform.Find("Healling").gameObject.GetComponent<SpriteRenderer>().enabled = PauseMenu.uiOn;
        }
    }

    /// <summary>
    /// pickUp and dropOff share one Healling child, so clearing either flag hides it even while the
    /// other flag is still set.
    /// </summary>
    public void dontPickUp()
    {
        if (pickUp)
        {
            transform.Find("Healling").gameObject.SetActive(false);
            pickUp = false;
        }
    }

    public void setPickUp()
    {
        if (!pickUp)
        {
            transform.Find("Healling").gameObject.SetActive(true);
            pickUp = true;
        }
    }

    public void dontDropOff()
    {
        if (dropOff)
        {
            transform.Find("Healling").gameObject.SetActive(false);
            dropOff = false;
        }
    }

    public void setDropOff()
    {
        if (!dropOff)
        {
            transform.Find("Healling").gameObject.SetActive(true);
            dropOff = true;
        }
    }
}
