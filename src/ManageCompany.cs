using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles one player's followers: which one is offered for pick up, which one is offered for drop
/// off, and escorting the spouse. Followers in company are kept so the ones already following sit
/// at indices 0..totalFollowers-1.
/// </summary>
public class ManageCompany : MonoBehaviour
{
    public MyState myState;     // Keep track of and edit state variables (coded like this, so has nothing to do with unity GameObjects)
    public MyState wifeState;
    public GameObject wives;    // The body of the wife character
    public GameObject[] company = new GameObject[5];      // Array/Collection for all your followers

    public GameObject nextDrop;
    public GameObject nextPickUp;

    public WorldState worldState;
    public float recallTime;
    public bool recalling;

    public int avail;   // followers that are ready
    public int cap;     // sometimes we have fewer followers around to pick up     

    /// <summary>
    /// recalling starts true, so isRecalling reports true until the first retreat call takes the
    /// else branch.
    /// </summary>
    public void Start()
    {
        recalling = true;
        recallTime = 1.5f;

        avail = 0; cap = 0;

        nextPickUp = null;
        nextDrop = null;
    }

    // Update is called once per frame
    public void Update()
    {
        // Now we do the logic on multiple follower management

        // get rid of PickUp or Drop state before re-calculating and re-assigning
        if (nextPickUp != null)
        {
            // Clears last frame's markers before new targets are chosen, so at most one follower
            // shows a pick-up marker and one shows a drop-off marker. The child is found by name,
            // so each follower needs children named "<name>HP", "PickUp" and "DropOff".
            nextPickUp.transform.Find(nextPickUp.name + "HP").GetComponent<HealthBar>().dontPickUp();
            nextPickUp.transform.Find("DropOff").gameObject.SetActive(false);
            nextPickUp.transform.Find("PickUp").gameObject.SetActive(false);

            checkPickUpPrompt(nextPickUp);
            nextPickUp = null;
        }
        if (nextDrop != null)
        {
            nextDrop.transform.Find(nextDrop.name + "HP").GetComponent<HealthBar>().dontDropOff();
            nextDrop.transform.Find("DropOff").gameObject.SetActive(false);
            nextDrop.transform.Find("PickUp").gameObject.SetActive(false);

            checkDropOffPrompt(nextDrop);
            nextDrop = null;
        }

        // reassess for arranging following order to swopping pointers
        avail = rearrangeAvailable();

        // The world level is the cap on how many followers can be held. With level 3 only
        // company[0..2] are looked at, so the level must never be above company.Length (5).
        cap = worldState.getLevel();
        if (myState.totalFollowers() < cap)
        {
            // When nobody is within 2 units, findNearestMin returns totalFollowers, so the next
            // unused slot gets the marker even if it is far away.
            nextPickUp = company[findNearestMin(cap)];
        }

        if (myState.totalFollowers() > 0)
        {
            // The top of the stack is the last follower taken, so it is always the one offered for
            // drop off.
            nextDrop = company[myState.totalFollowers() - 1];
        }

        // start altering state of stage again with Pick Up and Drop Off stuff
        if (nextPickUp != null)
        {
            nextPickUp.transform.Find(nextPickUp.name + "HP").GetComponent<HealthBar>().setPickUp();
            nextPickUp.transform.Find("DropOff").gameObject.SetActive(false);
            nextPickUp.transform.Find("PickUp").gameObject.SetActive(true);

            checkPickUpPrompt(nextPickUp);
        }
        if (nextDrop != null)
        {
            nextDrop.transform.Find(nextDrop.name + "HP").GetComponent<HealthBar>().setDropOff();
            nextDrop.transform.Find("PickUp").gameObject.SetActive(false);
            nextDrop.transform.Find("DropOff").gameObject.SetActive(true);

            checkDropOffPrompt(nextDrop);
        }
    }





    /// <summary>
    /// When prompts are off, both markers are hidden again right after Update has turned them on,
    /// while the HealthBar state is kept.
    /// </summary>
    private void checkPickUpPrompt(GameObject thisNxtPickUp)
    {
        /* Disable UI method */
        if (!PauseMenu.promptsOn)
        {
            thisNxtPickUp.transform.Find("PickUp").gameObject.SetActive(false);
            thisNxtPickUp.transform.Find("DropOff").gameObject.SetActive(false);
        }
    }

    private void checkDropOffPrompt(GameObject thisNxtDrop)
    {
        /* Disable UI method */
        if (!PauseMenu.promptsOn)
        {
            thisNxtDrop.transform.Find("PickUp").gameObject.SetActive(false);
            thisNxtDrop.transform.Find("DropOff").gameObject.SetActive(false);
        }
    }


    // returns an index if a guy of this level is close enough, otherwise returns totalFollowers -> "new next pick up index"
    // bound by how many are followers and what level you at
    private int findNearestMin(int cap)
    {
        for (int i = 0; i < cap; i++)
        {
            MyState temp = company[i].GetComponent<MyState>();
            if (temp.isAlive() && !temp.isFollowing() && Vector3.Distance(transform.position, company[i].transform.position) < 2f)
            {
                return i;
            }
        }

        return myState.totalFollowers();
    }


    /// <summary>
    /// One pass that pulls the next alive follower forward into each dead slot. It returns how many
    /// of the first cap slots are alive. It uses the cap from the previous frame, because Update
    /// calls it before cap is refreshed.
    /// </summary>
    public int rearrangeAvailable()
    {
        int curavail = 0;
        for (int i = 0; i < cap; i++)
        {
            if (company[i].GetComponent<MyState>().isAlive())
            {
                curavail += 1;
            }
            else
            {
                // go further until we find an alive one
                for (int j = (i + 1); j < cap; j++)
                {
                    if (company[j].GetComponent<MyState>().isAlive())
                    {
                        // found a dude actually available (alive)
                        // perform swop
                        GameObject temp = company[i];
                        company[i] = company[j];
                        company[j] = temp;

                        curavail += 1;
                        // Setting j to cap ends the inner search after the first swap.
                        j = cap;
                    }
                }
            }
        }
        return curavail;
    }




    /// <summary>
    /// Scenario 1 adds one follower and swaps the one in range into slot totalFollowers-1. Every
    /// one in range is swapped there in turn, so the last match in range wins. If nobody is in
    /// range, whoever already sits in that slot is picked up.
    /// </summary>
    public void pickUp()
    {
        if (myState.totalFollowers() < cap)     // Don't want to exceed certain level, so check "How many do you have" against "How Many can you have"
        {
            if (myState.totalFollowers() < avail)
            {
                // scenario 1
                // standard scenario... your followers are less than the available followers array

                // Pick up the next one (nearest) legit follower from the available follower array
                myState.incFollowers();

                // use peps in the total array for PickUp, and anything related to interfacing with peps on the ground
                for (int i = 0; i < avail; i++)
                {
                    MyState temp = company[i].GetComponent<MyState>();

                    if (temp.isAlive() && !temp.isFollowing() && Vector3.Distance(transform.position, company[i].transform.position) < 2f)
                    {
                        // swap
                        GameObject temp2 = company[myState.totalFollowers() - 1];
                        company[myState.totalFollowers() - 1] = company[i];
                        company[i] = temp2;
                        // doing this so the (totalFollowers()-1)-th guy in the array is now the next one on stack...
                    }
                }

                MyState newFollower = company[myState.totalFollowers() - 1].GetComponent<MyState>();
                newFollower.setFollowing(true);
                newFollower.getObject().transform.Find("Pick").GetComponent<AudioSource>().Play();

            }
            else
            {
                // scenario 2

                // in THIS scenario, your followers are EQUAL to how many are available and ready to be on your stack (PickUp)
                // so we don't have to worry about increasing totalFollowers to take another one or anything

                for (int i = 0; i < myState.totalFollowers(); i++)
                {
                    // can assume the peps are in the first elements of the array
                    // looping forward by 1 step each time, 
                    // and activating their following thing
                    MyState temp = company[i].GetComponent<MyState>();
                    temp.setFollowing(true);
                    temp.getObject().transform.Find("Pick").GetComponent<AudioSource>().Play();
                }
            }
        }
    }


    /// <summary>
    /// The counter drops even if no alive follower is found in the scan. The scan starts at index
    /// 4, so company must hold 5 entries.
    /// </summary>
    public void dropOff()
    {
        if (myState.totalFollowers() > 0)
        {
            myState.decFollowers();

            // go backwards to try find the top guy in the stack
            for (int i = 4; i >= 0; i--)
            {
                MyState temp = company[i].GetComponent<MyState>();
                // don't have to check for neighbourness here, coz only perform drop-off on the nearest pep, nearest being on the stack...
                if (temp.isAlive() && temp.isFollowing())
                {
                    temp.setFollowing(false);
                    temp.getObject().transform.Find("Drop").GetComponent<AudioSource>().Play();
                    // Setting i to -1 ends the loop after the first drop.
                    i = -1;                 // exit
                }
            }
        }
    }

    /// <summary>
    /// Calls dropOff cap times, which is enough to empty a stack that can never exceed cap. Then it
    /// lets the spouse go too.
    /// </summary>
    public void dropAllMinnions()
    {
        for (int i = 0; i < cap; i++)
        {
            this.dropOff();
        }
        if (myState.hasSpouses())
        {
            myState.withSpouse(false);
            wifeState.setFollowing(false);
        }
    }



    /// <summary>
    /// Toggles the spouse. If she is held, she is released. If not, she is revived first when she
    /// is dead, waiting at the bath and within 4 units, and the same call then picks her up.
    /// </summary>
    public void manageSpouse()
    {
        if (myState.hasSpouses())
        {
            myState.withSpouse(false);
            wifeState.setFollowing(false);
        }
        else
        {
            if (!wifeState.isAlive() && wifeState.gameObject.GetComponent<Respawning>().waitingAtBath && Vector3.Distance(transform.position, wives.transform.position) < 4)
            {
                // RESURRECT wife
                wifeState.restoreHP();
                wifeState.setAlive(true);
                wifeState.gameObject.GetComponent<Respawning>().waitingAtBath = false;

                // for TUTORIAL
                if (TutState.tutPhase == 3)
                {
                    TutState.tutPhase = 4;
                }

                wifeState.gameObject.transform.Find("Pick").GetComponent<AudioSource>().Play();
            }

            if (wifeState.isAlive() && Vector3.Distance(transform.position, wives.transform.position) < 4)
            {
                // She may be following the other player, so that player's spouse flag is cleared
                // before she changes hands.
                if (wifeState.isFollowing())
                {
                    // change her parent
                    wifeState.getParent().GetComponent<MyState>().withSpouse(false);

                }

                wifeState.setParent(this.gameObject);
                myState.withSpouse(true);
                wifeState.setFollowing(true);

                wifeState.gameObject.transform.Find("Pick").GetComponent<AudioSource>().Play();
            }

        }
    }

    /// <summary>
    /// Called every frame while recall is held. It only runs while the spouse is alive and neither
    /// spouse is following or in sight. Both players must hold recall for 1.5 seconds to respawn,
    /// and if either lets go the timer resets.
    /// </summary>
    public void retreat()
    {
        if (wifeState.isAlive() && !worldState.areSpousesFollowing() && !worldState.spousesInSight())
        {
            // PREPS FOR BOMB BEING UNABLE TO AIM !!!
            if (myState.getName() == "A" && myState.getAction()[0] == 'A')
            {
                // Builds the direction from characters 2 and 3 of the action string, so the action
                // must be at least 4 characters long here.
                myState.setDir(myState.getAction()[2].ToString() + myState.getAction()[3]);
                GetComponent<Abilities>().setAiming(false);
            }

            if (worldState.bothPlayersRecalling())
            {
                recallTime -= Time.deltaTime;

                worldState.flashBothWhite();
            }
            else
            {
                recallTime = 1.5f;
                worldState.boxCamAgain();
                worldState.dontFlashBothWhite();
            }


            myState.setAction("D");
            myState.clearExtras();

            // Start drinking...
            transform.Find("Drink").GetComponent<AudioSource>().enabled = true;
            recalling = true;

            if (recallTime < 0)
            {
                // RESPAWN BOTH PLAYERS...
                worldState.respawnBothPlayers();
                recallTime = 1.5f;
                // stop drinking...
                transform.Find("Drink").GetComponent<AudioSource>().enabled = false;
            }

        }
        else
        {
            recalling = false;

            // stop drinking...
            transform.Find("Drink").GetComponent<AudioSource>().enabled = false;
        }
    }

    public void resetTimer()
    {
        recallTime = 1.5f;
        worldState.boxCamAgain();
    }

    public bool isRecalling()
    {
        return recalling;
    }

}
