using UnityEngine;

public class PlayerInput : MonoBehaviour {
	KeyCode tl, tr, br, bl, atk, special, stance, pickUP, dropOF, recall;
	string naam;
	bool available, recalling;
	public MyState myState;
	public Movement mover;
	public ManageCompany commander;
	public Abilities attacker;
	

	public void Start(){
		this.available = true;
		this.recalling = false;
		this.naam = this.gameObject.name;
		// Only "A" and "Z" get bindings; any other name leaves all keys at None.
		switch(this.naam){
			case "A":
				this.tl = KeyCode.A;
				this.tr = KeyCode.W;
				this.br = KeyCode.D;
				this.bl = KeyCode.S;
				this.atk = KeyCode.J;
				this.special = KeyCode.K;
				this.stance = KeyCode.L;
				this.pickUP = KeyCode.Space;
				this.dropOF = KeyCode.U;
				this.recall = KeyCode.I;
				break;
			case "Z":
				this.tl = KeyCode.LeftArrow;
				this.tr = KeyCode.UpArrow;
				this.br = KeyCode.RightArrow;
				this.bl = KeyCode.DownArrow;
				this.atk = KeyCode.Keypad4;
				this.special = KeyCode.Keypad5;
				this.stance = KeyCode.Keypad6;
				this.pickUP = KeyCode.Keypad0;
				this.dropOF = KeyCode.Keypad7;
				this.recall = KeyCode.Keypad8;
				break;
		}
	}
	
	private void Update(){
		if (this.myState.isAlive()) { // only updates if player is alive
			this.attacks();
			this.commands();
			this.moves();
		}
	}

	private void moves(){
		// Facing and walking are locked while recalling or dashing. When several direction keys
		// are held, the last check wins.
		if (!this.recalling && !this.attacker.isDashing()){
			if(Input.GetKey(this.tl)){
				this.myState.setDir("TL");
			}
			if(Input.GetKey(this.tr)){
				this.myState.setDir("TR");
			}
			if(Input.GetKey(this.br)){
				this.myState.setDir("BR");
			}
			if(Input.GetKey(this.bl)){
				this.myState.setDir("BL");
			}

			if(Input.GetKey(this.tl) || Input.GetKey(this.tr) || Input.GetKey(this.br) || Input.GetKey(this.bl)){ // If moving
				if(this.available){ // is able to move
					this.myState.setSpeed(1f);
					// Walking animation waits for the attack cooldown to end so the attack clip is
					// not cut off.
					if(this.attacker.attackInterval <= 0f){
						if(this.attacker.isAiming()){
							this.myState.setState("W",3);
						}
						else{
							this.myState.setAction("W");
							this.myState.clearExtras(); // Regular Walking animation
						}
					}
					if(!this.recalling){ // if not in recall mode, then move
						this.mover.move();
					}
				}// end of available if
			}
			else{ // if NOT moving
				
				if(this.available && attacker.attackInterval <= 0f){
					if(!this.attacker.isAiming()){
						this.myState.setAction("I"); // Idle animation
					}
					else{
						this.myState.clearExtras(); // Aim animation
					}
				}
			}

			// BLOCKING
			if(this.available && this.attacker.isBlocking()){ // BLOCKING
				// A blocking plain attack shows as blocking idle; any other action is prefixed,
				// such as "B-W".
				if(this.myState.getAction() == "A"){
					this.myState.setAction("B-I");
				}
				else{
					this.myState.setAction("B-" + this.myState.getAction());
				}
			}
		}
	}

	private void attacks(){
		// Blocking is cleared each frame and set again only while the stance is held for Z, so it
		// never sticks.
		this.attacker.setBlocking(false);
		if (!this.recalling) { // can only attack of not recalling
			// STANCE
			if (this.naam == "Z" && Input.GetKeyDown(this.stance)) {
				this.transform.Find("Block").GetComponent<AudioSource>().Play(0);
			}
			// A toggles its stance per press, while Z's shield holds only while the key stays
			// down.
			if (this.naam == "A" && Input.GetKeyDown(this.stance) || this.naam == "Z" && Input.GetKey(this.stance)) {
				this.attacker.stance(this.naam);
			}
			// BASIC
			if (Input.GetKeyDown(this.atk)) {
				this.attacker.attack(this.naam);
				this.available = false;
				if(this.naam == "A"){ // all minions DE-atack
					this.commander.dropAllMinnions();
				}
			}
			// SPECIAL
			if (Input.GetKeyDown(this.special)) {
				this.attacker.special(this.naam);
				this.available = false;
				if(this.naam == "Z"){ // all minions DE-atack
					this.commander.dropAllMinnions();
				}
			}

			// Availability comes from the abilities script after the attacks, overriding the false
			// set above once the attack ends.
			this.available = this.attacker.isAvailable();
		}
	}

	private void commands(){
		if (!this.recalling) { // can only pick up or drop off if not recalling
			if(Input.GetKeyDown(this.pickUP)){ // picking up
				this.commander.pickUp();
			}
			else if(Input.GetKeyDown(this.dropOF)){ // Dropping off
				this.commander.dropOff();
			}

			if(Input.GetKeyDown(this.recall)){ // controlling spouses
				this.commander.manageSpouse();
			}
		}

		if(Input.GetKeyUp(this.recall)){
			this.transform.Find("Drink").GetComponent<AudioSource>().enabled = false;
		}

		// RECALL
		if(Input.GetKey(this.recall)){ // holding down for recall
			this.commander.retreat();
			this.recalling = this.commander.isRecalling();
		}
		else if(!Input.GetKey(this.recall)){ // releases button to reset player again to default speed
			this.commander.resetTimer();
			this.recalling = false;
		}
	}
}
