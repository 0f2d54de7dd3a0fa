/*
 * Moves a pillar tied to a giant in random diagonal steps, each about one second long, and
 * repeatedly damages nearby non-enemy combatants. Once the giant is gone, or has 0 HP and 0 lives,
 * FlyAway stops the pillar's audio and a coroutine lifts it for a second before destroying it.
 */
using UnityEngine;

public class PillarCode: MonoBehaviour{
	public GameObject myGiant;
	private float intervals, mover;
	private bool moving;
	private Vector3 oldPos, newPos;
	public bool allowed;

	void Start(){
		mover = 0f;
		// The first damage tick comes after 0.5 seconds; later ticks repeat every 0.3 seconds.
		this.intervals = 0.5f;
		this.moving = false;
		this.allowed = true;

		this.oldPos = new Vector3(0,0,0);
		this.newPos = new Vector3(0,0,0);
	}

	void Update(){
		if (this.myGiant == null || (this.myGiant.GetComponent<MyState>().getHP() == 0 && this.myGiant.GetComponent<MyState>().getLives() == 0)) {
			// Only the first frame starts the rise; FlyAway clears allowed.
			if (this.allowed) { FlyAway(); }
			return;
		}

		if(this.allowed){
			this.Move();
			this.Hurt();
		}
	}

	private void Move(){
		if(!moving){
			mover = 0f;
			moving = true;
			float moveX = 6f;
			float moveY = 3f;
			this.oldPos = this.transform.position;
			// Each step is 6 units sideways and 3 up or down, chosen at random among the four
			// diagonals.
			int randomMovement = UnityEngine.Random.Range(0,4);
			if(randomMovement == 0){
				this.newPos = new Vector3(this.transform.position.x+moveX, this.transform.position.y+moveY, 0);
			}
			else if(randomMovement == 1){
				this.newPos = new Vector3(this.transform.position.x-moveX, this.transform.position.y+moveY, 0);
			}
			else if(randomMovement == 2){
				this.newPos = new Vector3(this.transform.position.x+moveX, this.transform.position.y-moveY, 0);
			}
			else if(randomMovement == 3){
				this.newPos = new Vector3(this.transform.position.x-moveX, this.transform.position.y-moveY, 0);
			}
		}

		mover += Time.deltaTime;
		// mover grows by frame time, so the step is covered in about one second and then a new one
		// starts.
		this.transform.position = Vector3.Lerp(oldPos, newPos, mover);
		if(mover >= 1){
			moving = false;
			mover = 0;
		}
	}


	private void Hurt(){
		intervals -= Time.deltaTime;
		Collider2D[] hitBy = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 2f);
		foreach (Collider2D emAttacking in hitBy){
			if(emAttacking.TryGetComponent(out CombatScript emObj)){
				// Every combatant in the 2-unit circle that is alive and is not an enemy or giant
				// takes 1 damage when the timer has run out.
				if(emObj.getState().isAlive() && emObj.getState().getType() != "Enemy" && emObj.getState().getType() != "Giant" && intervals < 0){
					emObj.takeDmg(1, 0f, radialDirection(emObj.gameObject.transform.position));
				}

			}
		}
		if(intervals < 0){
			intervals = 0.3f;
		}
	}

	private string radialDirection(Vector3 targPos){
		// The target point is lowered by 1.26 before comparing. For example, a target at y 2 with
		// the pillar at y 1 counts as below, giving "BL" or "BR".
		targPos.y -= 1.26f;
		Vector3 myPos = this.transform.position;
		string direction = "BL";
		if(targPos.y > myPos.y){
			direction = "TL";
		}
		if(targPos.x > myPos.x){
			direction = direction[0] + "R";
		}
		return direction;
	}


	public void FlyAway(){
		this.allowed = false;
		this.GetComponent<AudioSource>().enabled = false;
		StartCoroutine(RiseUp());
		return;
	}
	private System.Collections.IEnumerator RiseUp(){
		float upTimer = 0f;
		while(upTimer < 1f){
			upTimer += Time.deltaTime;
			// Rises 0.5 units per frame for one second, so the total height depends on frame rate.
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.5f, 0f);
			yield return null;
		}
		Destroy(this.gameObject);
	}
}
