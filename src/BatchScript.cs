/*
 * Runs the per-frame behaviour of one enemy, chosen by an enemy-type string. setUp must be called
 * first: it seeds ranges and timers, stores the room index and caches the WaveSpawner found on the
 * main camera. run is then called repeatedly; it applies either zero velocity or a walk impulse,
 * clears the target fields and hands off to one type routine. Most routines follow the same steps:
 * findTargets, then faceTowards, then count atkInterval down by Time.deltaTime and act when it
 * reaches zero, falling back to idleAround when nobody is seen. The jumping types carry airborne
 * state across frames between jumpTowards, waitForLanding and finalLanding.
 */
using UnityEngine;
public class BatchScript : MonoBehaviour
{
  /// <summary>
  /// Radius used by findTargets; makeAllAware raises it to 50 for every member of the room batch.
  /// </summary>
  public float viewRange;
  public float atkRange;
  public float atkFreq, atkForce;
  public float moveSpeed;
  /// <summary>
  /// Countdown in seconds, reduced by Time.deltaTime inside the type routines; the action fires
  /// once it is at or below zero, after which it is reset, usually to atkFreq.
  /// </summary>
  public float atkInterval;

  /// <summary>
  /// Pair of indices passed to WorldRooms.getRoom in makeAllAware to find the batch this enemy
  /// belongs to.
  /// </summary>
  public int[] myRoom;

  /// <summary>
  /// While false, the first eligible hit in findTargets only calls makeAllAware and is not counted,
  /// so an enemy starts reacting on the call after it first sees someone.
  /// </summary>
  public bool aware;

  public MyState myState;

  /// <summary>
  /// Both are cleared at the start of every run and rebuilt by findTargets; the routines only
  /// dereference nearestEnemy after checking targets != 0.
  /// </summary>
  public CombatScript nearestEnemy;  public int targets;
  /// <summary>
  /// Distance to nearestEnemy, compared against atkRange and, in gorillaDice, against 18.
  /// </summary>
  public float targetDist;

  public bool walking;
  /// <summary>
  /// Countdown owned by idleAround; nothing new is chosen while it is non-negative.
  /// </summary>
  public float idleTime;

  /// <summary>
  /// Hold time after a fade finishes, before cloakMe starts fading the other way.
  /// </summary>
  public float cloakTime;
  public bool cloaked;

  public bool airborne;
  public bool attacking;

  /// <summary>
  /// waitForLanding always lerps from startJump to midJump; at the apex the points are shifted so
  /// the second half runs from apex to endJump. startScale and endScale grow the sprite to 2 on the
  /// way up and shrink it back to 1 on the way down.
  /// </summary>
  public Vector3 startJump;
  public Vector3 midJump;
  public Vector3 endJump;
  public Vector3 startScale;
  public Vector3 endScale;
  public float jumpTime;
  public float jumpDist;

  /// <summary>
  /// Child objects looked up by name in setUp only when this object is named "E-G"; gorillaScript
  /// switches them on and off, so it depends on that lookup.
  /// </summary>
  public GameObject Bre, Wal, Smsh1, Smsh2, Leap;

  public WaveSpawner waveSpawner;
  /// <summary>
  /// Spawnling picked by witchDice and grown by buffEnemy while the witch is casting.
  /// </summary>
  public GameObject buffed;
  public float castTime;
  /// <summary>
  /// shamanScript only summons a new projectile while this is null, which limits each shaman to one
  /// at a time.
  /// </summary>
  public GameObject fireBall;
  /// <summary>
  /// Resets every per-enemy field. The arguments, in order, are the state, view range, attack
  /// range, attack frequency, attack force, move speed and room index pair.
  /// </summary>
  public void setUp(MyState myS, float vR, float aR, float aF, float aFr, float mS, int[] rNum)
  {
    myState = myS;

    viewRange = vR;
    atkRange = aR;
    atkFreq = aF;
    // A random start in [0, atkFreq + 0.1] staggers the first attacks of enemies set up together.
    atkInterval = Random.Range(0f, atkFreq+0.1f);
    atkForce = aFr;

    moveSpeed = mS;

    aware = false;

    myRoom = new int[2];
    myRoom = rNum;

    nearestEnemy = null;
    targetDist = 0f;

    // The int overload of Random.Range excludes the upper bound, so this picks a direction index
    // from 0 to 3.
    myState.setDir(Random.Range(0, 4));

    walking = false;
    // A random first countdown makes idle choices begin at different times across the batch.
    idleTime = Random.Range(0f, 4f);

    cloakTime = 0f;
    cloaked = false;

    airborne = false;
    attacking = false;

    startJump = new Vector3(0f, 0f, 0f);
    midJump = new Vector3(0f, 0f, 0f);
    endJump = new Vector3(0f, 0f, 0f);
    jumpTime = 0f;
    jumpDist = 0f;
    startScale = new Vector3(0f, 0f, 0f);
    endScale = new Vector3(0f, 0f, 0f);

    waveSpawner = null;
    // witchDice and setShadowTarget read this spawner and its WorldState, so the main camera must
    // carry both.
    waveSpawner = Camera.main.gameObject.GetComponent<WaveSpawner>();

    if (gameObject.name == "E-G")
    {
      Bre = transform.Find("Breathe").gameObject;
      Wal = transform.Find("Walk").gameObject;
      Smsh1 = transform.Find("Smash1").gameObject;
      Smsh2 = transform.Find("Smash2").gameObject;
      Leap = transform.Find("Leap").gameObject;
    }

    buffed = null;
    castTime = 0f;
    fireBall = null;
  }

  /// <summary>
  /// Movement is applied before the type routine runs, so a routine that clears walking only stops
  /// the whole-body walk on the next call. An unrecognised type string gets only the movement step
  /// and the target reset.
  /// </summary>
  public void run(string enemType)
  {
    if (!walking)
      GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
    else
      whereToWalk();

    // Clearing these lets determineNearestEnemy accept the first candidate of this frame whatever
    // the previous frame's choice was.
    nearestEnemy = null;
    targets = 0;

    if (enemType == "E-T")
      throwerScript();
    else if (enemType == "E-D")
      defenderScript();
    else if (enemType == "E-O")
      ghostScript();
    else if (enemType == "E-E")
      exploderScript();
    else if (enemType == "E-P")
      poisonScript();
    else if (enemType == "E-G")
      gorillaScript();
    else if (enemType == "E-W")
      witchScript();
    else if (enemType == "E-M")
      shamanScript();
    else if (enemType == "E-S")
      spiderScript();
  }

  public void witchScript()
  {
    findTargets();

    if (targets != 0)
    {
      faceTowards(nearestEnemy.gameObject.transform.position);
      witchDice();
    }
    else
    {
      aware = false;
      idleAround();
    }
  }
    
  /// <summary>
  /// During an active wave, alternates two phases timed by atkInterval: casting ("H", standing
  /// still, growing buffed) for atkFreq seconds, then idling for twice that; with atkFreq 3 that
  /// gives 3 s of casting and 6 s of idling. Outside a wave, while waveTimer is positive, it stands
  /// in "S", sets witchCall on the spawner and enables its audio.
  /// </summary>
  private void witchDice()
  {
    if (waveSpawner.waveActive)
    {
      GetComponent<AudioSource>().enabled = false;
      atkInterval -= Time.deltaTime;

      if (attacking)
      {
        myState.setAction("H");
        buffEnemy();
        walking = false;
        if (atkInterval <= 0f)
        {
          attacking = false;
          atkInterval = atkFreq*2f;
        }
      }
      else
      {
        idleAround();
        if (atkInterval <= 0f)
        {
          attacking = true;
          atkInterval = atkFreq;
          // A negative idleTime makes the first idleAround call after casting pick a new idle
          // state at once.
          idleTime = -0.1f;
          // A pick named "E-S" is re-rolled once; a second "E-S" pick is then skipped by buffEnemy
          // and by the explosion below.
          buffed = waveSpawner.spawnlings[Random.Range(0, waveSpawner.spawnlings.Count)];
          if (buffed.name == "E-S")
            buffed = waveSpawner.spawnlings[Random.Range(0, waveSpawner.spawnlings.Count)];
          
          // The white explosion plays only when the pick is not already at scale 2, marking the
          // start of a buff.
          if (buffed.transform.localScale.x != 2f && buffed.name != "E-S")
          {
            Vector3 myPos = buffed.transform.position;
            GameObject boomObj = new GameObject("WitchBoom");
            boomObj.AddComponent<BoomScript>();
            boomObj.GetComponent<BoomScript>().causeExplosion(myPos, "White");
          }

          // Restarting castTime makes buffEnemy's growth run again from scale 1.
          castTime = 0f;
        }
      }
    }
    else
    {
      if (waveSpawner.waveTimer > 0f)
      {
        myState.setAction("S");
        waveSpawner.witchCall = true;
        walking = false;
        GetComponent<AudioSource>().enabled = true;
      }
    }

    return;
  }

  private void buffEnemy()
  {
    if (buffed != null && buffed.name != "E-S")
    {
      castTime += Time.deltaTime;
      // Lerp always starts at scale 1 and clamps t at 1, with t = castTime / (remaining distance
      // to scale 2 × 0.03). At scale 1 the distance is √3 ≈ 1.73, so the divisor is about 0.052;
      // as the scale grows the divisor shrinks, so full size comes within about 0.05 s of casting.
      buffed.transform.localScale = Vector3.Lerp(new Vector3(1f, 1f, 1f), new Vector3(2f, 2f, 2f), castTime/(Vector3.Distance(buffed.transform.localScale, new Vector3(2f, 2f, 2f))*0.03f));
    }
  }
    
  /// <summary>
  /// Two-step bite: when the countdown expires with the target in range, it enters "A" for 0.5 s;
  /// when that expires, damage lands only if the target is still in range, then it waits atkFreq.
  /// If the countdown expires while the target is out of range, only the full atkFreq wait is
  /// restarted.
  /// </summary>
  private void spiderScript()
  {
    findTargets();

    if (targets != 0)
    {
      faceTowards(nearestEnemy.gameObject.transform.position);
      if (!attacking)
        myState.setAction("W");
      else
        myState.setAction("A");
      atkInterval -= Time.deltaTime;
      if (atkInterval <= 0f)
      {
        if (!attacking && targetDist <= atkRange)
        {
          attacking = true;
          atkInterval = 0.5f;
        }
        else
        {
          attacking = false;
          atkInterval = atkFreq;

          if (targetDist <= atkRange) //make sure spider is still on target
            nearestEnemy.takeDmg(myState.getDmg(), atkForce, myState.getDir());
        }
      }
    }
    else
      idleAround();


    // Audio plays while alive and walking or attacking; when it is off, the pitch is re-rolled
    // between 1 and 1.5 so the next loop sounds different.
    if (myState.isAlive() && (myState.getAction() == "W" || myState.getAction() == "A"))
      GetComponent<AudioSource>().enabled = true;
    else
    {
      GetComponent<AudioSource>().pitch = Random.Range(1f, 1.5f);
      GetComponent<AudioSource>().enabled = false;
    }
  }

  /// <summary>
  /// While grounded, it finds and faces a target and, when the countdown expires, either starts a
  /// move through gorillaDice or finishes the current attack with gorillaDust. While airborne, only
  /// waitForLanding runs. Afterwards audio and the five child visuals are set from the current
  /// action; actions other than the five checked below leave the children as they were.
  /// </summary>
  public void gorillaScript()
  {
    if (!airborne)
    {
      findTargets();

      if (targets != 0)
      {
        faceTowards(nearestEnemy.gameObject.transform.position);
        if (!attacking)
          myState.setAction("W");
        // The countdown keeps running during an attack, so an "A" or "S" lasts atkFreq seconds
        // before the dust hit resolves.
        atkInterval -= Time.deltaTime;
        if (atkInterval <= 0f)
        {
          if (!attacking)
          {
            gorillaDice();

          }
          else
          {
            attacking = false;
            if (targetDist < atkRange)
              gorillaDust();
            atkInterval = atkFreq;
          }
        }
      }
      else
        myState.setAction("I");
    }
    else
      waitForLanding();

    // Audio is enabled only between waves.
    if (waveSpawner.waveActive == false)
      GetComponent<AudioSource>().enabled = true;
    else
      GetComponent<AudioSource>().enabled = false;

    if (myState.getAction() == "I")
    {
      // While idle, audio is also silenced when nobody eligible is within 7.5 units.
      if (GorillaLandingCheck())
      {
        GetComponent<AudioSource>().enabled = false;
      }


      Bre.SetActive(false);
      Wal.SetActive(false);
      Smsh1.SetActive(false);
      Smsh2.SetActive(false);
      Leap.SetActive(false);
    }
    else if (myState.getAction() == "W")
    {
      Bre.SetActive(false);
      Wal.SetActive(true);
      Smsh1.SetActive(false);
      Smsh2.SetActive(false);
      Leap.SetActive(false);
    }
    else if (myState.getAction() == "A")
    {
      Bre.SetActive(false);
      Wal.SetActive(false);
      Smsh1.SetActive(true);
      Smsh2.SetActive(false);
      Leap.SetActive(false);
    }
    else if (myState.getAction() == "S")
    {
      Bre.SetActive(false);
      Wal.SetActive(false);
      Smsh1.SetActive(false);
      Smsh2.SetActive(true);
      Leap.SetActive(false);
    }
    else if (myState.getAction() == "J")
    {
      Bre.SetActive(false);
      Wal.SetActive(false);
      Smsh1.SetActive(false);
      Smsh2.SetActive(false);
      Leap.SetActive(true);
    }
  }

  /// <summary>
  /// Returns true when no living CombatScript whose type is neither "Enemy" nor "Giant" lies within
  /// 7.5 units of this enemy.
  /// </summary>
  private bool GorillaLandingCheck()
  {
    Collider2D[] hits = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y, transform.position.z), 7.5f);
    foreach (Collider2D hit in hits)
    {
      if (hit.TryGetComponent(out CombatScript currChar) && currChar.getState().isAlive() && currChar.getState().getType() != "Enemy" && currChar.getState().getType() != "Giant")
      {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Targets beyond 18 units are jumped at. Otherwise Random.Range(1, 3) gives 1 or 2, choosing "A"
  /// or "S" with equal odds, but only within atkRange. If the target is out of range, nothing
  /// starts and atkInterval stays at or below zero, so the roll repeats on the next call.
  /// </summary>
  private void gorillaDice()
  {
    if (targetDist > 18f)
      jumpTowards(nearestEnemy.gameObject.transform.position);
    else
    {
      int decision = Random.Range(1, 3);

      if (decision == 1)
      {
        if (targetDist < atkRange)
        {
          myState.setAction("A");
          attacking = true;
          atkInterval = atkFreq;
        }
      }
      else if (decision == 2)
      {
        if (targetDist < atkRange)
        {
          myState.setAction("S");
          attacking = true;
          atkInterval = atkFreq;
        }
      }
    }
  }

  /// <summary>
  /// Places a brown explosion offset by facing; for example, facing "BR" from (10, 10) puts it at
  /// (13.3, 6, 0). Every living non-"Enemy", non-"Giant" CombatScript within atkRange of that point
  /// has gorSmash set before takeDmg, and is knocked in a direction from radialDirection.
  /// </summary>
  private void gorillaDust()
  {
    GameObject boomObj = new GameObject(gameObject.name + "Boom");
    Vector3 effectCoord = transform.position;
    if (gameObject.name == "E-G")
    {
      if (myState.getDir() == "BR")
        effectCoord = new Vector3(effectCoord.x + 3.3f, effectCoord.y - 4f, 0f);
      else if (myState.getDir() == "BL")
        effectCoord = new Vector3(effectCoord.x - 3.3f, effectCoord.y - 4f, 0f);
      else if (myState.getDir() == "TR")
        effectCoord = new Vector3(effectCoord.x + 6f, effectCoord.y, 0f);
      else if (myState.getDir() == "TL")
        effectCoord = new Vector3(effectCoord.x - 6f, effectCoord.y, 0f);
    }
    boomObj.AddComponent<BoomScript>();
    boomObj.GetComponent<BoomScript>().causeExplosion(effectCoord, "Brown");
    Collider2D[] hits = Physics2D.OverlapCircleAll(new Vector3(effectCoord.x, effectCoord.y, effectCoord.z), atkRange);
    foreach (Collider2D hit in hits)
    {
      if (hit.TryGetComponent(out CombatScript currChar) && currChar.getState().isAlive() && currChar.getState().getType() != "Enemy" && currChar.getState().getType() != "Giant")
      {
        currChar.gorSmash = true;
        currChar.takeDmg(myState.getDmg(), atkForce, radialDirection(currChar.gameObject.transform.position));
      }
    }
  }

  /// <summary>
  /// Stands in "I" facing its target and, when the countdown expires, jumps to a random point from
  /// setShadowTarget rather than at the target. For "E-P", determineNearestEnemy keeps the farthest
  /// target, not the closest.
  /// </summary>
  public void poisonScript()
  {
    if (!airborne)
    {
      findTargets();
      if (targets != 0)
      {
        myState.setAction("I");
        faceTowards(nearestEnemy.gameObject.transform.position);
        atkInterval -= Time.deltaTime;
        if (atkInterval <= 0f)
        {
          Vector3 finJump = setShadowTarget();
          faceTowards(finJump);
          jumpTowards(finJump);
        }
      }
      else
        idleAround();
    }
    else
      waitForLanding();
  }

  /// <summary>
  /// The apex is the midpoint raised by half the jump length for "E-P" and by a quarter for "E-G";
  /// for example, from (0, 0) to (8, 0) the apex is (4, 4) or (4, 2).
  /// </summary>
  private void jumpTowards(Vector3 jumpTo)
  {
    airborne = true;

    startJump = transform.position;
    endJump = jumpTo;
    
    if (gameObject.name == "E-P")
      midJump = new Vector3((startJump.x + endJump.x) / 2f, (startJump.y + endJump.y) / 2f + (Vector3.Distance(startJump, endJump) / 2f), 0f);
    else if (gameObject.name == "E-G")
      midJump = new Vector3((startJump.x + endJump.x) / 2f, (startJump.y + endJump.y) / 2f + (Vector3.Distance(startJump, endJump) / 4f), 0f);
        
    jumpTime = 0f;

    jumpDist = Vector3.Distance(startJump, midJump);
    startScale = new Vector3(1f, 1f, 1f);
    endScale = new Vector3(2f, 2f, 2f);

    // A trigger collider stops the body colliding while airborne, and sorting order 3 draws it
    // above ground sprites. A child named after this object plus "Shadow" must exist.
    GetComponent<CircleCollider2D>().isTrigger = true;
    GetComponent<SpriteRenderer>().sortingOrder = 3;
    transform.Find(gameObject.name + "Shadow").gameObject.SetActive(false);

    if (gameObject.name == "E-P")
      myState.setAction("A");
    else if (gameObject.name == "E-G")
      myState.setAction("J");
  }

  /// <summary>
  /// Moves one step per call along the current half with t = jumpTime / (jumpDist × 0.03); a half
  /// of length 10 therefore takes 0.3 s. The end check comes before the apex check because on the
  /// second half midJump equals endJump, and landing must win. Both checks use the position from
  /// the previous call's lerp.
  /// </summary>
  private void waitForLanding()
  {
    GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
    jumpTime += Time.deltaTime;
    //calculate distance between startJump - endJump, then find time it takes to start -> mid -> end

    if (Vector3.Distance(transform.position, endJump) < 0.08f)
    {
      GetComponent<CircleCollider2D>().isTrigger = false;
      GetComponent<SpriteRenderer>().sortingOrder = 2;
      transform.Find(gameObject.name + "Shadow").gameObject.SetActive(true);

      // The reset makes the next jump wait a full atkFreq after landing.
      atkInterval = atkFreq;
      airborne = false;
      transform.localScale = new Vector3(1f, 1f, 1f);
      if (gameObject.name == "E-P")
        myState.setAction("I");
      else if (gameObject.name == "E-G")
        myState.setAction("I");
      finalLanding();
    }
    else if (Vector3.Distance(transform.position, midJump) < 0.07f)
    {
      // Shifts to the second half: the apex becomes the start and endJump becomes the lerp target.
      startJump = midJump;
      midJump = endJump;
      jumpTime = 0f;

      jumpDist = Vector3.Distance(startJump, midJump);
      startScale = new Vector3(2f, 2f, 2f);
      endScale = new Vector3(1f, 1f, 1f);
    }

    // The factor is 0.03 for every name, so both jumping types use the same timing.
    float changeType = 0.03f;
    if (gameObject.name == "E-G")
      changeType = 0.03f;

    transform.position = Vector3.Lerp(startJump, midJump, jumpTime/(jumpDist*changeType));
    transform.localScale = Vector3.Lerp(startScale, endScale, jumpTime/(jumpDist*changeType));
  }

  /// <summary>
  /// Deals landing damage within 2 units of where it landed, then shows a brown explosion, offset
  /// by facing for "E-G" in the same way as gorillaDust.
  /// </summary>
  private void finalLanding()
  {
    Collider2D[] hits = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y, transform.position.z), 2f);
    foreach (Collider2D hit in hits)
    {
      if (hit.TryGetComponent(out CombatScript currChar) && currChar.getState().isAlive() && currChar.getState().getType() != "Enemy" && currChar.getState().getType() != "Giant")
      {
        currChar.takeDmg(myState.getDmg(), atkForce, radialDirection(currChar.gameObject.transform.position));
      }
    }

    GameObject boomObj = new GameObject(gameObject.name + "Boom");
    Vector3 effectCoord = transform.position;
    if (gameObject.name == "E-G")
    {
      if (myState.getDir() == "BR")
        effectCoord = new Vector3(effectCoord.x + 3.3f, effectCoord.y - 4f, 0f);
      else if (myState.getDir() == "BL")
        effectCoord = new Vector3(effectCoord.x - 3.3f, effectCoord.y - 4f, 0f);
      else if (myState.getDir() == "TR")
        effectCoord = new Vector3(effectCoord.x + 6f, effectCoord.y, 0f);
      else if (myState.getDir() == "TL")
        effectCoord = new Vector3(effectCoord.x - 6f, effectCoord.y, 0f);
    }
    boomObj.AddComponent<BoomScript>();
    boomObj.GetComponent<BoomScript>().causeExplosion(effectCoord, "Brown");
  }

  /// <summary>
  /// Within atkRange it stops, freezes its body and counts down, calling EnemyAI.explode at zero.
  /// Leaving range refills the countdown to the full atkFreq and unfreezes movement.
  /// </summary>
  public void exploderScript()
  {
      findTargets();

      if (targets != 0)
      {
        faceTowards(nearestEnemy.gameObject.transform.position);
        myState.setAction("W");
        if (targetDist < atkRange)
        {
          myState.setAction("A");
          GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
          GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
          atkInterval -= Time.deltaTime;
          if (atkInterval <= 0f)
          {
            GetComponent<EnemyAI>().explode();
          }
        }
        else
        {
          atkInterval = atkFreq;
          GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
          // This assignment replaces the previous one, so only rotation stays frozen.
          GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        }
      }
      else
        idleAround();
  }

  /// <summary>
  /// The countdown runs only while the target is within range and is not refilled on leaving it, so
  /// time already spent carries over to the next approach.
  /// </summary>
  private void defenderScript()
  {
    findTargets();

    if (targets != 0)
    {
      faceTowards(nearestEnemy.gameObject.transform.position);
      myState.setAction("W");
      if (targetDist < atkRange)
      {
        atkInterval -= Time.deltaTime;
        if (atkInterval <= 0f)
        {
          nearestEnemy.takeDmg(myState.getDmg(), atkForce, myState.getDir());
          atkInterval = atkFreq;
        }
      }
    }
    else
      idleAround();
  }

  /// <summary>
  /// Same melee pattern as defenderScript. The tint is red while a target is seen and white
  /// otherwise, keeping the current alpha, which cloakMe controls.
  /// </summary>
  private void ghostScript()
  {
    findTargets();

    if (targets != 0)
    {
      GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, GetComponent<SpriteRenderer>().color.a);
      faceTowards(nearestEnemy.gameObject.transform.position);
      myState.setAction("W");
      if (targetDist < atkRange)
      {
        atkInterval -= Time.deltaTime;
        if (atkInterval <= 0f)
        {
          nearestEnemy.takeDmg(myState.getDmg(), atkForce, myState.getDir());
          atkInterval = atkFreq;
        }
      }
    }
    else
    {
      idleAround();
      GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, GetComponent<SpriteRenderer>().color.a);
    }

    cloakMe();
  }

  /// <summary>
  /// Fades alpha at one unit per second, so a full fade takes about 1 s. It then holds for 1 to 2.8
  /// s and fades back. The flip checks read the alpha from before this call's step.
  /// </summary>
  private void cloakMe()
  {
    if (cloakTime > 0f)
      cloakTime -= Time.deltaTime;
    else
    {
      float alph = GetComponent<SpriteRenderer>().color.a;

      if (!cloaked)
      {
        alph -= Time.deltaTime;
        if (GetComponent<SpriteRenderer>().color.a <= 0f)
        {
          alph = 0f;
          cloaked = true;
          cloakTime = Random.Range(1f, 2.8f);
        }
      }
      else if (cloaked)
      {
        alph += Time.deltaTime;
        if (GetComponent<SpriteRenderer>().color.a >= 1f)
        {
          alph = 1f;
          cloaked = false;
          cloakTime = Random.Range(1f, 2.8f);
        }
      }

      GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r,
                                                       GetComponent<SpriteRenderer>().color.g,
                                                       GetComponent<SpriteRenderer>().color.b, alph);
    }
  }

  /// <summary>
  /// While a target is seen, it holds "Q" with audio on and keeps one fireball in play. When no one
  /// is seen, the audio pitch is re-rolled between 0.5 and 1 before the audio is disabled.
  /// </summary>
  public void shamanScript()
  {
    findTargets();

    if (targets != 0)
    {
      faceTowards(nearestEnemy.gameObject.transform.position);
      myState.setAction("Q");
      GetComponent<AudioSource>().enabled = true;
      if (fireBall == null)
        summonFireBall();
    }
    else
    {
      GetComponent<AudioSource>().pitch = Random.Range(0.5f, 1f);
      GetComponent<AudioSource>().enabled = false;
      idleAround();
    }
  }

  /// <summary>
  /// The shade is placed at a random point around the players, and the fireball 40 to 60.1 units
  /// above it. Both FireBall components, including the child "SecondFireBall", get shouldFall and
  /// the shade before the root fireball's Start is called directly.
  /// </summary>
  private void summonFireBall()
  {
    GameObject shade = Instantiate(Resources.Load("Effects/Fire/FireBallShade", typeof(GameObject)), setShadowTarget(), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
    
    shade.GetComponent<FireShadow>().Start();

    fireBall = Instantiate(Resources.Load("Effects/Fire/FireBall", typeof(GameObject)), getShadowTarget(shade), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
    fireBall.GetComponent<FireBall>().shouldFall = true;
    fireBall.GetComponent<FireBall>().myShadow = shade;
    
    fireBall.transform.Find("SecondFireBall").GetComponent<FireBall>().shouldFall = true;
    fireBall.transform.Find("SecondFireBall").GetComponent<FireBall>().myShadow = shade;

    fireBall.GetComponent<FireBall>().Start();
  }

  /// <summary>
  /// The circle's centre is the midpoint of the two player positions and its radius is half their
  /// distance. The result is a random point in the square around that circle, widened by 0.1, at
  /// this enemy's z. For P1 (0, 0) and P2 (10, 0), x falls in [0, 10.1] and y in [-5, 5.1].
  /// </summary>
  private Vector3 setShadowTarget()
  {
    float radius = Vector3.Distance(waveSpawner.gameObject.GetComponent<WorldState>().getP1Coords(), waveSpawner.gameObject.GetComponent<WorldState>().getP2Coords())/2f;
    float circleX = waveSpawner.gameObject.GetComponent<WorldState>().getP1Coords().x + (waveSpawner.gameObject.GetComponent<WorldState>().getP2Coords().x - waveSpawner.gameObject.GetComponent<WorldState>().getP1Coords().x)/2f;
    float circleY = waveSpawner.gameObject.GetComponent<WorldState>().getP1Coords().y + (waveSpawner.gameObject.GetComponent<WorldState>().getP2Coords().y - waveSpawner.gameObject.GetComponent<WorldState>().getP1Coords().y)/2f;
    Vector3 circleCenter = new Vector3(circleX, circleY, 0f);
    return new Vector3(circleCenter.x + Random.Range(-radius, radius+0.1f), circleCenter.y + Random.Range(-radius, radius+0.1f), transform.position.z);
  }

  private Vector3 getShadowTarget(GameObject shade)
  {
    float randDist = Random.Range(40f, 60.1f);

    return(new Vector3(shade.transform.position.x, shade.transform.position.y + randDist, shade.transform.position.z));
  }
    
  /// <summary>
  /// Each time the countdown expires, fires a dart at the target's position at that moment, passing
  /// this enemy's damage, facing and type to BulletScript, and plays the audio at a random pitch
  /// between 1.5 and 2.5.
  /// </summary>
  private void throwerScript()
  {
    findTargets();

    if (targets != 0)
    {
      faceTowards(nearestEnemy.gameObject.transform.position);
      myState.setAction("A");
      atkInterval -= Time.deltaTime;
      if (atkInterval <= 0f)
      {
        atkInterval = atkFreq;

        GameObject dart = new GameObject("Dart");
        dart.AddComponent<BulletScript>();
        dart.GetComponent<BulletScript>().createBullet(transform.position, nearestEnemy.gameObject.transform.position, myState.getDmg(), myState.getDir(), myState.getType());

        GetComponent<AudioSource>().pitch = Random.Range(1.5f, 2.5f);
        GetComponent<AudioSource>().Play();
      }
    }
    else
    {
      idleAround();
    }
  }

  /// <summary>
  /// When the countdown runs out, it stops and rolls: 1 stands still for 1 to 7 s, 2 turns to a
  /// random direction for 1 to 2 s, 3 walks for 1 to 2 s ("E-G" 0.3 to 0.7 s). "E-T" and "E-M" only
  /// roll 1 or 2, so they never wander. Walking is carried out by run through whereToWalk.
  /// </summary>
  public void idleAround()
  {
    if (idleTime >= 0f)
      idleTime -= Time.deltaTime;
    else
    {
      GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
      walking = false;
      myState.setAction("I");

      if (gameObject.name == "E-W" && aware)
        myState.setAction("R");
      
      int randState = Random.Range(1, 4);
      if (gameObject.name == "E-T" || gameObject.name == "E-M")
        randState = Random.Range(1, 3);

      if (randState == 1)
        idleTime = Random.Range(1f, 7f);

      else if (randState == 2)
      {
        myState.setDir(Random.Range(0, 4));
        idleTime = Random.Range(1f, 2f);
      }

      else if (randState == 3)
      {
        walking = true;
        myState.setAction("W");
        if (gameObject.name != "E-G")
          idleTime = Random.Range(1f, 2f);
        else
          idleTime = Random.Range(0.3f, 0.7f);
      }
      //1 -> idle pos
      //2 -> idle rot
      //3 -> idle mov
    }
  }

  /// <summary>
  /// Pushes toward a point 2 units sideways and 1 unit vertically in the facing direction. With
  /// moveSpeed 2, facing "BR": the distance is √5 ≈ 2.236, the vector is (2/2/2.236, −1/2/2.236) ≈
  /// (0.447, −0.224), and the impulse after × 0.025 is about (0.011, −0.006). A larger moveSpeed
  /// gives a smaller push. The push is applied on every call while walking.
  /// </summary>
  public void whereToWalk()
  {
    string dir = myState.getDir();
    Vector3 walkCoord = new Vector3(0f, 0f, 0f);

    if (dir == "BL")
      walkCoord = new Vector3(transform.position.x - 2f, transform.position.y - 1f, 0f);
    else if (dir == "BR")
      walkCoord = new Vector3(transform.position.x + 2f, transform.position.y - 1f, 0f);
    else if (dir == "TL")
      walkCoord = new Vector3(transform.position.x - 2f, transform.position.y + 1f, 0f);
    else if (dir == "TR")
      walkCoord = new Vector3(transform.position.x + 2f, transform.position.y + 1f, 0f);

    float distToTarget = Vector3.Distance(transform.position, walkCoord);
    float firstSlope = (walkCoord.x - transform.position.x)/moveSpeed;
    float secondSlope = (walkCoord.y - transform.position.y)/moveSpeed;
    Vector2 finalMov = new Vector2(firstSlope/distToTarget, secondSlope/distToTarget);

    GetComponent<Rigidbody2D>().AddForce(finalMov * 0.025f, ForceMode2D.Impulse);
  }

  /// <summary>
  /// Counts living CombatScripts whose type is neither "Enemy" nor "Giant" within viewRange. Except
  /// for "E-W" and "E-I", each counted target also stops wandering and zeroes idleTime, so
  /// idleAround picks afresh soon after the targets are gone.
  /// </summary>
  public void findTargets()
  {
    Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, viewRange);
    foreach (Collider2D hit in hits)
    {
      if (hit.TryGetComponent(out CombatScript currChar) && currChar.getState().getType() != "Enemy" && currChar.getState().getType() != "Giant" && currChar.getState().isAlive())
      {
        if (!aware)
          makeAllAware();
        else
        {
          determineNearestEnemy(currChar);
          targets++;
          if (gameObject.name != "E-W" && gameObject.name != "E-I")
          {
            walking = false;
            idleTime = 0f;
          }
        }
      }
    }
  }

  /// <summary>
  /// Marks every enemy in this room's batch aware and sets the view range to 50 on both its
  /// BatchScript and EnemyAI, so each batch member must carry both components.
  /// </summary>
  public void makeAllAware()
  {
    if (!aware)
    {
      foreach (GameObject eachEnemy in Camera.main.gameObject.GetComponent<WorldRooms>().getRoom(myRoom[0], myRoom[1]).myBatch)
      {
        eachEnemy.GetComponent<BatchScript>().aware = true;
        eachEnemy.GetComponent<BatchScript>().viewRange = 50f;
        eachEnemy.GetComponent<EnemyAI>().viewRange = 50f;
      }
    }
  }

  /// <summary>
  /// Keeps the closest candidate, or the farthest for "E-P". Because run clears nearestEnemy, the
  /// first candidate each frame is always taken.
  /// </summary>
  private void determineNearestEnemy(CombatScript target)
  {
    if (gameObject.name != "E-P")
    {
      if (nearestEnemy == null || Vector3.Distance(transform.position, target.gameObject.transform.position) < targetDist)
      {
        nearestEnemy = target;
        targetDist = Vector3.Distance(transform.position, nearestEnemy.getState().getObject().transform.position);
      }
    }
    else
    {
      if (nearestEnemy == null || Vector3.Distance(transform.position, target.gameObject.transform.position) > targetDist)
      {
        nearestEnemy = target;
        targetDist = Vector3.Distance(transform.position, nearestEnemy.getState().getObject().transform.position);
      }
    }
  }

  /// <summary>
  /// Chooses the facing quadrant: it starts at "BL", becomes "T" if the target is higher and "R" if
  /// it is further right, so a target up and to the right gives "TR" and ties go to bottom or left.
  /// "E-W" only turns when not walking. Velocity is zeroed, then the chasing types push toward the
  /// target with the same formula as whereToWalk.
  /// </summary>
  private void faceTowards(Vector3 lookAtCoords)
  {
    if (gameObject.name != "E-W" || (gameObject.name == "E-W" && !walking))
    {
      GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);

      string dir = "BL";

      if (transform.position.y < lookAtCoords.y)
        dir = "TL";
      if (transform.position.x < lookAtCoords.x)
        dir = dir[0] + "R";

      myState.setDir(dir);

      if (gameObject.name == "E-D" || gameObject.name == "E-E" || gameObject.name == "E-O" || gameObject.name == "E-G" || gameObject.name == "E-S")
      {
        float distToTarget = Vector3.Distance(transform.position, lookAtCoords);
        float firstSlope = (lookAtCoords.x - transform.position.x)/moveSpeed;
        float secondSlope = (lookAtCoords.y - transform.position.y)/moveSpeed;
        Vector2 finalMov = new Vector2(firstSlope/distToTarget, secondSlope/distToTarget);

        GetComponent<Rigidbody2D>().AddForce(finalMov * 0.025f, ForceMode2D.Impulse);
      }
    }
  }
  /// <summary>
  /// Uses the same quadrant rule as faceTowards for knockback, but first lowers the target by 1.26.
  /// A target up to 1.26 units above this enemy therefore still counts as below.
  /// </summary>
  private string radialDirection(Vector3 targPos)
  {
    targPos.y -= 1.26f;
    Vector3 myPos = transform.position;
    string dir = "BL";
    if (targPos.y > myPos.y)
    {
      dir = "TL";
    }
    if (targPos.x > myPos.x)
    {
      dir = dir[0] + "R";
    }
    return dir;
  }
}
