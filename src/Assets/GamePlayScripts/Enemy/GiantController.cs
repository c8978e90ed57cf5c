/*
 * Drives a slow, heavy patrolling enemy whose hp and melee damage come from the level record with
 * id 1 replaced by 3. moveGuard starts a patrol at ±0.3 that flips every 4 s. A findPlayer poll,
 * repeating every second, switches it to a 0.6-speed chase and starts the attack only on first
 * sight. FixedUpdate moves the transform, animates legs, flips facing and turns at platform edges
 * but performs no jump. Damage comes through triggers, with repeat hits from one remembered blade
 * ignored, and die plays a Die animation before removal.
 */
using UnityEngine;
using UnityEngine.Experimental.Director;


public class GiantController : MonoBehaviour {
	
	public GameObject gameControl;
	public GameObject player;
	
	public GameObject headSprite;
	public GameObject handSprite;
	public GameObject legSprite;
	
	public GameObject weapon;
	public GameObject sword;
	public GameObject hpBar;
	public GameObject myGround;
	
	private Animator animLeg;
	private Animator animHead;
	private Animator animHandSword;
	
	public float xDirection; // -1 left, +1 right
	
	// Check Ground
	private Transform groundCheck;
	private bool grounded;
	
	
	[HideInInspector] public bool jump;
	public int jumpTime;
	
	public Rigidbody2D	rigidBody;
	
	[HideInInspector] public bool facingRight = true;
    public float moveForce = 35f;
    public float maxSpeed = 4f;
	public float jumpForce = 520f;
	
	// Take Damage
	public int maxhp = 3;
	public int hp = 3;
	
	public bool takeDamageEnable;
	public bool isDead;
	
	// player detect
	public bool playerDetected;
	
	public float xMax;
	
	public GameObject meleeAttack;
	public GameObject bladeOne;
	
	public ObjectInfo myInfo;
	
	void Awake () {
		// setup
		groundCheck = transform.Find("groundCheck");
		animHandSword = handSprite.GetComponent<Animator>();
		animLeg = legSprite.GetComponent<Animator>();
		animHead = headSprite.GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody2D>();
		rigidBody.freezeRotation = true;
		// Legs animate at half speed while patrolling. attack raises this to 0.7 and stopattack
		// restores 0.5.
		animLeg.speed = 0.5f;
	}
	void Start () {
		isDead = false;
		gameControl = GameObject.FindGameObjectWithTag ("GameControl");
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		playerInitStat ();
		moveGuard ();
		startFindPlayer ();
	}
	public void playerInitStat(){
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		
		int currentLevel = gameControl.GetComponent<GameNinjaController> ().thisLevel;
		// Id 3 and the current level select the hp, damage, range and guard-time record.
		myInfo = gameControl.GetComponent<DataMangerController> ().getGameObjectById (3, currentLevel);
		maxhp = myInfo.hp;
		hp = maxhp;
		meleeAttack.GetComponent<MeleeAttackController> ().isPlayer = false;
		meleeAttack.GetComponent<MeleeAttackController>().damage = myInfo.damage;
		takeDamageEnable = true;
	}
	void Update () {
		// Ground check
		grounded = Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));
		checkGround();
	}
	public void moveAnim(bool isMoving){
		if(grounded){
			animLeg.SetBool ("IsRunning", isMoving);
		}
	}
	// Button Commands
	public void jumping(){
		if (isDead)
			return;
		jump = true;
	}
	public void shot(){
		if (isDead)
			return;
		WeaponController weaponController = weapon.GetComponent<WeaponController>();
		weaponController.shot (facingRight);
	}
	
	public void attack(){
		animHandSword.SetBool ("Attack", true);
		animLeg.speed = 0.7f;
	}
	public void stopattack(){
		animHandSword.SetBool ("Attack", false);
		animLeg.speed = 0.5f;
	}
	public void startFindPlayer(){
		playerDetected = false ;
		// The first poll comes after 0.5 s, then findPlayer repeats every 1 s.
		Invoke ("findPlayer", 0.5f);
	}
	public void findPlayer(){
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		
		if (player.GetComponent<NinjaController> ().isDead) {
			CancelInvoke();
			stopattack();
			xDirection = 0f;
			return;
		}
		
		Vector3 playerPosition = player.transform.position;
		if (player.GetComponent<NinjaController> ().isInvisible == false) {
			float tempDirection = 1f;
			if ( Mathf.Abs( playerPosition.y - gameObject.transform.position.y) < 0.3f) {
				if(Mathf.Abs( playerPosition.x - gameObject.transform.position.x) < myInfo.range){
					// direction
					tempDirection = 0.6f;
					if(Mathf.Abs( playerPosition.x - gameObject.transform.position.x) <= 2f){
						tempDirection = 0f;
					}
					if (playerPosition.x - gameObject.transform.position.x > 0  && facingRight) {
						CancelInvoke ("moveChangeDirection");
						xDirection = tempDirection;
						// attack and the faster leg speed start only on the change to detected.
						// Later polls just steer.
						if(!playerDetected){
							attack();
							playerDetected = true;
						}
					}else if (playerPosition.x - gameObject.transform.position.x < 0 && !facingRight){
						CancelInvoke ("moveChangeDirection");
						xDirection = -tempDirection;
						if(!playerDetected){
							attack();
							playerDetected = true;
						}
					}
				}else{
					if(playerDetected){
						playerDetected = false;
						moveGuard ();
						stopattack();
					}
				}
			}else{
				if(playerDetected){
					playerDetected = false;
					moveGuard ();
					stopattack();
				}
			}
		}else{
			if(playerDetected){
				playerDetected = false;
				moveGuard ();
				stopattack();
			}
		}
		Invoke ("findPlayer", 1f);
	}
	private void moveGuard(){
		if (facingRight) {
			xDirection = 0.3f;
		} else {
			xDirection = - 0.3f;
		}
		CancelInvoke ("moveChangeDirection");
		// Patrol flips use a fixed 4 s here and in moveChangeDirection, not the record's
		// guardTime.
		Invoke ("moveChangeDirection", 4);
	}
	private void moveChangeDirection(){
		xDirection *= -1;
		Invoke ("moveChangeDirection", 4);
	}
	public void checkGroundOut(){
		if (myGround == null) {
			return;
		}
		if (xMax == 0) {
			xMax = myGround.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}
		if (xDirection > 0) {
			Vector3 temp = gameObject.transform.position;
			if (temp.x > myGround.transform.position.x + xMax){
				CancelInvoke ("moveChangeDirection");
				xDirection *= -1;
				// This turn waits myInfo.guardTime before the next flip. That flip then
				// reschedules at 4 s.
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
		if (xDirection < 0) {
			Vector3 temp = gameObject.transform.position;
			if (temp.x < myGround.transform.position.x - xMax){
				CancelInvoke ("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
	}
	void FixedUpdate () {
		// Handle movement
		float move = xDirection;
		
		// Check died
		if (isDead) {
			return;
		}
		
		// Move position
		Vector3 stepMove =  new Vector3(move*2 *Time.deltaTime, 0f, 0f);
		if(grounded){
			transform.position += stepMove;
		}else{
			transform.position += stepMove*1.2f;
		}
        // Animation
        if(grounded){
			if(move == 0){
				// Not Run
				if(animLeg.GetBool("IsRunning")){
					animLeg.SetBool ("IsRunning", false);
				}
			}else{
				// Is running
				if(!animLeg.GetBool("IsRunning")){
					animLeg.SetBool ("IsRunning", true);
				}
			}
		}else{
			animLeg.SetBool ("IsRunning", false);
		}
		// Flip
        if (move > 0 && !facingRight) { Flip(); }
        else if (move < 0 && facingRight){ Flip(); }
		
		// Check Ground Out
		checkGroundOut ();
	}
	private void updateStat(){
		
	}
	
	private void checkGround(){
		// Only jumpTime resets here; no IsJumping flag is touched.
		if(grounded){
			jumpTime = 0;
		}
	}
	
	private void Flip () {
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		
		// Facing left negates the bar's scale x and puts it at local x 0.82. Facing right sets
		// scale x to 4.68 and x to -0.66.
		if (!facingRight) {
			Vector3 theScaleHp = hpBar.transform.localScale;
			theScaleHp.x *= -1;
			hpBar.transform.localScale = theScaleHp;
			
			Vector3 pos = hpBar.transform.localPosition;
			pos.x = 0.82f;
			hpBar.transform.localPosition = pos;
		}else{
			Vector3 theScaleHp = hpBar.transform.localScale;
			theScaleHp.x = 4.68f;
			hpBar.transform.localScale = theScaleHp;
			
			Vector3 pos = hpBar.transform.localPosition;
			pos.x = -0.66f;
			hpBar.transform.localPosition = pos;
		}
	}
	
	// Take damage
	public void takeDamage(int damage){
		
		if (!takeDamageEnable) {
			return;
		}
		
		if (isDead) {
			return;
		}
		animHead.SetTrigger ("TakeDamage");
		takeDamageEnable = false;
		// Hits during the following 0.2 s are dropped.
		Invoke ("takeDamageEnableReset", 0.2f);
		
		hp -= damage;
		if(hp <= 0){ hp = 0;}
		hpBar.GetComponent<EnemyHpController> ().updateHp (hp, maxhp);
		if (hp == 0){ 
			die();
		}
	}
	public void takeDamageEnableReset(){
		takeDamageEnable = true;
	}
	public void die(){
		Destroy (hpBar);
		// The collider shrinks to 60% radius. The root animator's Die trigger then plays, with no
		// tilt, before removal after 1 s.
		gameObject.GetComponent<CircleCollider2D>().radius *= 0.6f;
		animHandSword.SetBool("Attack", false);
		Destroy (sword);
		animLeg.Stop();
		isDead = true;
		CancelInvoke ();
		gameObject.GetComponent<Animator> ().SetTrigger ("Die");
		Invoke ("remove", 1f);
		
	}
	public void remove(){
		Destroy (gameObject);
	}
	void OnTriggerEnter2D(Collider2D other) {
		// Enemy Take Damage
		if (other.tag == "Shuriken") {
			takeDamage(other.GetComponent<ShurikenController> ().damage);
		}
		if (other.tag == "Player Blade") {
			// The first blade to hit is stored in bladeOne and deals damage once; later entries by
			// that same object are ignored. Other blades deal damage on every entry without being
			// stored. Once the stored blade is destroyed, Unity's null comparison treats bladeOne
			// as null again, so the next blade is stored.
			if (bladeOne == null){
				takeDamage (other.GetComponent<BladeController> ().damage);
				bladeOne = other.gameObject;
			}else if(bladeOne != other.gameObject){
			takeDamage(other.GetComponent<BladeController> ().damage);
			}
		}
	}
	
	// Check Collision
	void OnCollisionEnter2D(Collision2D coll) {
		// has just encountered a MyPlatform
		if (coll.gameObject.tag == "CanBeGround") {
			myGround = coll.gameObject; // this is my platform
			xMax = 0; // measured again on this ground
		}
	}
}
