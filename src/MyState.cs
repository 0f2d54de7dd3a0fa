/*
 * Holds and updates the per-object state of players, minions, spouses, enemies and giants. Start
 * sets stats from the tag and name and shortens the name. Update moves and animates living
 * objects, and keeps followers near their parent. The name, action, direction and two extra slots
 * are kept in a five-slot array. getState joins that array into the animation state that
 * playAnimation plays. Other components drive it through the setters, and setAlive and
 * setFollowing also change colliders, child objects, parenting and the parent's follower
 * bookkeeping.
 */
using UnityEngine;

public class MyState : MonoBehaviour {
	/// <summary>
	/// Slots are 0 name, 1 action, 2 direction, 3 and 4 extras; setStateArr copies exactly five
	/// entries, so its argument needs at least five.
	/// </summary>
	string[] state = new string[5] ;
	string type, naam, dir, action;
	bool alive, following, follower, withSpouses, attacked, attacking;
	public int hp, followerCount, lackOfArmour, lives, dmg;
	float moveSpeed, hopTime, respawnTime, regenTime;
	public Animator animator;
	public GameObject myParent;

	public void Start(){
		this.type = this.gameObject.tag;
		this.naam = this.gameObject.name;
		this.action = "I";
		this.dir = "BR";
		this.state[3] = ""; this.state[4] = "";

		this.hp = 12;
		this.setSpeed(0f);
		this.alive = true;
		this.attacked = this.attacking = this.withSpouses = this.following = this.follower =  false;
		this.followerCount = 0;
		this.hopTime = this.respawnTime = this.regenTime = 0f;

		this.dmg = 1;
		this.lackOfArmour = 3;
		this.lives = 1;
		switch(this.type){
			case "Player":
				this.regenTime = 0.5f;
				this.dmg = 2;
				this.lackOfArmour = 1;
				if(this.naam == "Z"){
					this.dmg = 2;
					this.lackOfArmour = 1;
				}
				// Players keep only the first character of their object name, so a name such as
				// "A" stays "A"; any suffix is dropped.
				this.naam = "" + this.gameObject.name[0];
				break;
			case "Spouse":
				this.follower = true;
				this.regenTime = 5f;
				this.naam = "Spouses";
				break;
			case "Minnion":
				this.follower = true;
				this.regenTime = 0.5f;
				if(this.naam[0] == 'Z'){
					this.dmg = 3;
					this.lackOfArmour = 1;
				}

				// Minions keep the first two characters and enemies keep the first three. A name
				// like "E-H(Clone)" becomes "E-H", which then gets dmg 2, lackOfArmour 2 is not
				// used here but 1, and 2 lives.
				this.naam = "" + this.naam[0] + this.naam[1];
				this.dir = "BL";
				break;
			default:
				this.naam = "" + this.naam[0] + this.naam[1] + this.naam[2];
				this.dmg = 1;
				this.lackOfArmour = 1;
				switch(this.naam){
					case "E-B": this.dmg = 1; this.lackOfArmour = 2; break;
					case "E-H": this.dmg = 2; this.lackOfArmour = 1; this.lives = 2; break;
					case "E-4": this.dmg = 2; this.lackOfArmour = 2; break;
					case "E-E": this.dmg = 3; this.lackOfArmour = 2; break;
					case "E-S": this.dmg = 3; this.lackOfArmour = 1; this.lives = 3; break;
					case "E-T": this.dmg = 1; this.lackOfArmour = 2; break;
					case "E-D": this.dmg = 1; this.lackOfArmour = 1; break;
					case "E-P": this.dmg = 1; this.lackOfArmour = 1; break;
					case "E-O": this.dmg = 1; this.lackOfArmour = 1; break;
					case "E-M": this.dmg = 0; this.lackOfArmour = 2; break;
					case "E-G": this.dmg = 4; this.lackOfArmour = 1; this.lives = 120; break;
					case "E-W": this.dmg = 4; this.lackOfArmour = 1; this.lives = 2; break;
					case "E-N": this.dmg = 1; this.lackOfArmour = 2; this.setAction("E"); break;
					// Any three-character prefix not listed gets no damage and 12 lives.
					default: this.dmg = 0; this.lackOfArmour = 1; this.lives = 12; break;
				}
				break;
		}

		// The object is renamed to the shortened name, so later lookups by gameObject.name, such
		// as the "HP" child in setAlive, use this short form.
		this.gameObject.name = this.naam;
		this.setState();
		this.playAnimation();
	}
	public void Update(){
		if(this.isAlive()){
			this.hop();
			if(this.isFollowing()){
				this.mimicParent();
			}
			this.playAnimation();
		}
		// A dead spouse that is waiting at the bath still gets its animation played each frame.
		if(this.type == "Spouse" && GetComponent<Respawning>().waitingAtBath){
			this.playAnimation();
		}
		if(this.type != "Enemy" && this.type != "Giant" && this.type != "Spouse"){
			if(this.getAction() == "W" || this.getAction() == "B-W" || this.getStateArr()[3] == "W" ){
				if(this.isAlive()){
					this.transform.Find("Steps").GetComponent<AudioSource>().enabled = true;
				}
				else{
					this.transform.Find("Steps").GetComponent<AudioSource>().enabled = false;
				}
			}
			else{
				this.transform.Find("Steps").GetComponent<AudioSource>().enabled = false;
			}
		}
		// A minion named "E-N" removes itself once its parent object is destroyed, and it drops to
		// 0 HP once the parent has both 0 HP and 0 lives.
		if(this.naam == "E-N"){ 
			if(this.myParent == null){
				Destroy(this.gameObject);
				return;
			}
			if(this.myParent.GetComponent<MyState>().getHP() == 0 && this.myParent.GetComponent<MyState>().getLives() == 0){
				this.setHP(0);
				return;
			}
		}
	}

	public bool isAttacked(){return this.attacked;}
	public bool isAttacking(){return this.attacking;}
	public GameObject getObject(){return this.gameObject;}
	public float getRegenTime(){return this.regenTime;}
	public float getRespawnTime(){return this.respawnTime;}
	public GameObject getParent(){return this.myParent;}
	public int totalFollowers(){return this.followerCount;}
	public bool hasSpouses(){return this.withSpouses;}
	public string getType(){return this.type;}
	public string getName(){return this.naam;}
	public string getAction(){return this.action;}
	public string getDir(){return this.dir;}
	public string[] getStateArr(){return this.state;}
	public void setStateArr(string[] stringArr){
		for(int i = 0; i < 5; i++){
			this.state[i] = stringArr[i];
		}
	}
	public string getState(){
		string val = "";
		// arrC is the same array as state, so the changes below are written back into the stored
		// state.
		string[] arrC = this.state;

		if(this.action[0] == 'T' || (this.naam == "A" && this.action[0] == 'A' && arrC[3] != "W")){
			arrC[2] = ""; 
		}
		// An extra of "1" or "2" forces the action slot to "A"; if the action was idle, "I" is
		// moved into slot 4. For example, with ["A","I","BR","1",""] the result is "A-A-BR1-I".
		if(arrC[3] == "1" || arrC[3] == "2"){
			if(arrC[1] == "I"){
				arrC[4] = "I";
			}
			arrC[1] = "A";
		}
		for(int i = 0; i < 5; i++){
			// A dash goes before every non-empty slot after the first, except slot 3, which is
			// appended directly. For example, ["Z","W","BR","",""] gives "Z-W-BR".
			if(i != 0 && arrC[i] != "" && i != 3){
				val += "-";
			}
			val += arrC[i];
		}
		return val;
	}

	public bool isFollowing(){return this.following;}
	public bool canFollow(){return this.follower;}
	public float getX(){return this.transform.position.x;}
	public float getY(){return this.transform.position.y;}
	public float getSpeed(){return this.moveSpeed;}

	public void setAttacking(bool val){this.attacking = val;}
	public void setAttacked(bool val){this.attacked = val;}
	public void setRespawnTime(float newTime){this.respawnTime = newTime;}
	public void setParent(GameObject newPar){this.myParent = newPar;}
	public void incFollowers(){this.followerCount++;}
	public void decFollowers(){this.followerCount--;}
	public void withSpouse(bool wSp){this.withSpouses = wSp;}
	public void setFollowing(bool fl){
		this.following = fl;
		// Stopping follow detaches the object from the parent transform and gives a minion a
		// resting action based on its first letter.
		if(!following){
			this.transform.parent = null;
			if(this.type == "Spouse"){
				this.setAction("I");
			}
			else if(this.type == "Minnion"){
				if(this.naam[0] == 'A'){
					this.setAction("A");
				}
				else if(this.naam[0] == 'Z'){
					this.setAction("G");
				}
			}
		}
		else{
			this.transform.parent = this.myParent.transform;
			// When following starts, a minion more than 2 units from the parent is placed next to
			// it at once.
			if(this.type != "Spouse" && following && Vector3.Distance(this.myParent.transform.position, this.transform.position) > 2f){
				this.comeClose(this.myParent);
			}
		}
		if(this.type == "Spouse"){
			this.gameObject.transform.Find("ZW").GetComponent<SpriteRenderer>().flipX = !following;
			Rigidbody2D theRB = this.GetComponent<Rigidbody2D>();
			if(!following){
		        // A spouse that is not following is frozen in place. When it follows, only
		        // rotation is frozen, because the second assignment replaces None.
		        theRB.constraints = RigidbodyConstraints2D.FreezeAll;
			}
			else{
				theRB.constraints = RigidbodyConstraints2D.None;
		        theRB.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
		}
	}
	public void setType(string tp){this.type = tp;}
	public void setName(string nm){this.naam = nm; state[0] = this.naam;}
	public void setAction(string act){this.action = act; state[1] = this.action;}
	public void setDir(string dr){this.dir = dr; state[2] = this.dir;}
	/// <summary>
	/// Choosing the direction the object already faces moves it on to another one. For example,
	/// dirPos 0 while facing "BR" gives "BL", and dirPos 1 while facing "BL" gives "TL".
	/// </summary>
	public void setDir(int dirPos){ // [0] = "BR", [1] = "BL", [2] = "TR", [3] = "TL"
		if(dirPos == 0){
			if(this.dir != "BR"){ this.setDir("BR"); }
			else{ this.setDir("BL");}
		}
		else if(dirPos == 1){
			if(this.dir != "BL"){ this.setDir("BL"); }
			else{ this.setDir("TL");}
		}
		else if(dirPos == 2){
			if(this.dir != "TR"){ this.setDir("TR");}
			else{ this.setDir("BR");}
		}
		else if(dirPos == 3){
			if(this.dir != "TL"){ this.setDir("TL");}
			else{ this.setDir("TR");}
		}
	}
	public void clearExtras(){
		this.state[3] = "";
		this.state[4] = "";
	}
	/// <summary>
	/// ext picks the slot in the five-slot state array, so it must be 0 to 4.
	/// </summary>
	public void setState(string extra, int ext){
		this.state[ext] = extra;
	}
	public void setState(){this.state[0] = this.naam; this.state[1] = this.action; this.state[2] = this.dir; this.state[3] = ""; this.state[4] = "";}
	/// <summary>
	/// Sets action and direction in both the fields and the state array, so getAction and getDir
	/// match the animation.
	/// </summary>
	public void setState(string at, string dr){this.state[1] = at; this.action = at; this.state[2] = dr; this.dir = dr;}
	public void setPos(float newX, float newY){this.transform.position = new Vector3(newX, newY, 0f);}
	public void setSpeed(float spd){this.moveSpeed = spd;}
	public void comeClose(GameObject target){
		float xBase = 1.5f, yBase = 1.5f;
		Vector3 pos = target.transform.position;
		// By default the object lands behind and above the target. For a target at (10, 5), x
		// falls in 7.5 to 8.5 and y in 6.5 to 7.5 before the +1 below.
		float x = UnityEngine.Random.Range(pos.x - xBase, pos.x - xBase - 1f);
		float y = UnityEngine.Random.Range(pos.y + yBase, pos.y + yBase + 1f);

		if(target == this.myParent){
			string parentDir = this.myParent.GetComponent<MyState>().getDir("Parent");
			// When the target is the parent, the offset is mirrored toward the side the parent
			// faces, using the parent's reported direction.
			if(parentDir[0] == 'T'){ // is top
				y = UnityEngine.Random.Range(pos.y - yBase, pos.y - yBase - 1f);
			}
			if(parentDir[1] == 'L'){ // is left
				x = UnityEngine.Random.Range(pos.x + xBase, pos.x + xBase + 1f);
			}
		}
		
		// Spawners override any earlier offset with a square of 3 units around them.
		if(target.tag == "Spawner"){
			xBase = 3f; yBase = 3f;
			x = UnityEngine.Random.Range(pos.x - xBase, pos.x + xBase);
			y = UnityEngine.Random.Range(pos.y - yBase, pos.y + yBase);
		}
		this.transform.position = new Vector3(x, y+1, 0);
		// The hop in Update then lowers the object by 0.1 per frame until this timer runs out.
		this.hopTime = 0.1f;
	}
	public void comeClose(Vector3 targetPos){
		float xBase = 3f, yBase = 3f;
		float x = UnityEngine.Random.Range(targetPos.x - xBase, targetPos.x + xBase);
		float y = UnityEngine.Random.Range(targetPos.y - yBase, targetPos.y + yBase);
		this.transform.position = new Vector3(x, y+1, 0);
		this.hopTime = 0.1f;
	}
	public string getDir(string par){
		// The attacking player "A" reports the third and fourth characters of its action as its
		// direction. For example, an action "A-TL" gives "TL".
		if(this.naam == "A" && this.action[0] == 'A'){ // action when attacking reflects
			return "" + this.action[2] + this.action[3];
		}
		return this.dir;
	}
	public void mimicParent(){
		MyState parentState = this.myParent.GetComponent<MyState>();
		if(parentState.isAlive()){
			// A follower that is not attacking is kept within 7 units of the parent; while
			// attacking it is detached and allowed up to 14 units.
			float distanceTolerance = 7f;
			if(!this.isAttacking()){
				this.transform.parent = this.myParent.transform;
				string parAction = parentState.getAction();
				if(parAction != "W"){
					// The parent's blocking action keeps only its third character, so "B-W"
					// becomes "W". An "A" parent that is attacking while walking maps to "W", and
					// every other action maps to "I".
					if(parAction[0] == 'B'){
						parAction = "" + parAction[2];
					}
					else if(parentState.getName() == "A" && parAction[0] == 'A' && parentState.getStateArr()[3] == "W"){
						parAction = "W";
					}
					else{
						parAction = "I";
					}
				}
				this.setState(parAction, parentState.getDir());
			}
			else{
				distanceTolerance = 14f;
				this.transform.parent = null;
			}
			
			if(Vector3.Distance(this.myParent.transform.position, this.transform.position) > distanceTolerance){
				this.transform.parent = this.myParent.transform;
				this.comeClose(this.myParent);
				return;
			}
		}
		else{
			// When the parent is dead, the follower leaves it and the parent's minion count or
			// spouse flag is updated.
			this.setFollowing(false);
			if(this.type == "Minnion"){
				parentState.decFollowers();
			}
			else if(this.type == "Spouse"){
				parentState.withSpouse(false);
			}
			return;
		}
	}
	public void playAnimation(){
		if(this.type == "Spouse"){
			// A spouse drives two animators: "AW" is played first, then the name is switched to
			// "ZW", so naam ends as "ZW" and the final Play below targets the "ZW" animator.
			this.animator = this.gameObject.transform.Find("AW").GetComponent<Animator>();
			this.setName("AW");
			this.animator.Play(this.getState());
			this.animator = this.gameObject.transform.Find("ZW").GetComponent<Animator>();
			this.setName("ZW");
		}
		// "E-N" never shows idle and plays walking instead.
		if(this.naam == "E-N" && this.getAction() == "I"){
			this.setAction("W");
		}
		this.animator.Play(this.getState());
	}
	public void hop(){
		if(this.hopTime > 0f){
			this.hopTime -= Time.deltaTime;
			// The upward offset from comeClose is taken back over several frames. How many frames
			// that takes depends on frame time.
			this.transform.position += new Vector3(0f, -0.1f, 0f);
		}
	}
	public void respawn(GameObject target){
		this.setLives(1);
		this.setHP(12);
		this.comeClose(target);
	}
	public void respawn(Vector3 coords){
		this.setLives(1);
		this.setHP(12);
		this.comeClose(coords);
	}
	public void semiRespawn(GameObject target){
		this.setLives(1);
		// A semi-respawn restores 4 HP instead of the full 12.
		this.setHP(4);
		this.comeClose(target);
	}
	public void semiRespawn(Vector3 coords){
		this.setLives(1);
		this.setHP(4);
		this.comeClose(coords);
	}
	public void restoreHP(){
		this.setLives(1);
		this.setHP(12);
	}

	public int getLives(){return this.lives;}
	public void decLives(){this.lives--;}
	public void incLives(){this.lives++;}
	public void setLives(int newL){this.lives = newL;}
	public int getDmg(){return this.dmg;}
	public void setDmg(int val){this.dmg = val;}
	public int getHP(){return this.hp;}
	public void setHP(int h){
		this.hp = h;
		// HP is clamped to the range 0 to 12.
		if(this.hp > 12){ this.hp = 12; }
		if(this.hp < 0){ this.hp = 0; }
	}
	public void incHpWith(int num){ // Only for Spouse
		this.hp += num;
		if(this.hp > 12){
			this.hp = 12;
		}
	}
	public void decHpWith(int num){ // For everyone
		// Damage is multiplied by lackOfArmour. For example, 2 damage against lackOfArmour 3
		// removes 6 HP, never going below 0.
		this.hp -= num * this.lackOfArmour;
		if(this.hp < 0){ this.hp = 0; }
	}
	public bool isAlive(){return this.alive;}
	public void setAlive(bool al){
		// A dead spouse with a pending respawn time stays dead, and the collider, follow and
		// child-object updates are skipped.
		if(this.type == "Spouse" && !this.isAlive() && this.respawnTime > 0f){
			this.alive = false;
		}
		else{
			this.alive = al;
			this.GetComponent<CircleCollider2D>().enabled = this.alive;
			if(!this.alive){
				this.attacked = false;
				if(this.isFollowing() && this.canFollow()){
					MyState myParentState = this.myParent.GetComponent<MyState>();
					if(this.type == "Minnion"){
						myParentState.decFollowers();
					}
					else if(this.type == "Spouse"){
						myParentState.withSpouse(false);
					}
					this.setFollowing(false);
				}
			}
			// The shadow child is looked up as name plus "Shadow". The HP child uses the object
			// name plus "HP".
			string shadowStr = (this.naam + "Shadow");
			if(this.naam != "E-O" && this.type != "Spouse"){
				this.transform.Find(shadowStr).gameObject.SetActive(this.alive);
			}
			if(this.type != "Enemy" && this.type != "Giant"){
				this.transform.Find(this.gameObject.name+"HP").gameObject.SetActive(this.alive);
			}
		}

		if(this.type == "Spouse"){
			bool canFlip = this.alive;
			// A dead spouse waiting at the bath keeps its animators running and its sprite
			// flipped, like a living one.
			if(!this.alive && GetComponent<Respawning>().waitingAtBath){
				canFlip = !this.alive;
			}
			this.gameObject.transform.Find("ZW").GetComponent<SpriteRenderer>().flipX = canFlip;
			this.animator = this.gameObject.transform.Find("AW").GetComponent<Animator>();
			this.animator.enabled = canFlip;
			this.animator = this.gameObject.transform.Find("ZW").GetComponent<Animator>();
			this.animator.enabled = canFlip;
		}
		else{
			this.animator.enabled = this.alive;
			if(this.type == "Minnion" && this.transform.Find("Attack").GetComponent<AudioSource>().enabled){
				this.transform.Find("Attack").GetComponent<AudioSource>().enabled = this.alive;
			}
		}
		
		// A giant's animator is always re-enabled, even after death.
		if(this.type == "Giant"){ this.animator.enabled = true; }
	}
}
