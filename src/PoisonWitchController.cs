/*
 * Runs a boss enemy that patrols its platform, turns back at the edges, can jump, and attacks the
 * object tagged Player with two weapons when that player is near. Start loads stats, starts the
 * guard timer that reverses xDirection every guardTime seconds, and starts the findPlayer loop
 * that re-checks the player every second. On detection, both weapons get the current facing and
 * start an attack loop that runs until stopattack ends it, and Flip keeps their direction in step.
 * takeDamage counts accepted hits and raises a BossShieldController shield after five, whose
 * isShield flag then blocks damage while set.
 */
using UnityEngine;

public class PoisonWitchController : MonoBehaviour
{
	[HideInInspector]
	public bool facingRight = true;					
	[HideInInspector]
	public bool jump = false;					


	public float moveForce = 35f;		
	public float maxSpeed = 4f;					
	public float jumpForce = 520f;				
	/// <summary>
	/// Jumps since the boss last stood on ground: 0, 1 after the ground jump and 2 after the air
	/// jump. checkGround resets it.
	/// </summary>
	public int jumpTime = 0;				

	public int maxhp = 2;
	public int hp = 2;

	/// <summary>
	/// Hits accepted since the last shield; reset to 0 when the shield is raised or stats reload.
	/// </summary>
	public int damageStack;
	/// <summary>
	/// Found by name in Awake; the linecast to it decides grounded each Update.
	/// </summary>
	private Transform groundCheck;		

	private bool grounded = false;			

	public GameObject gameControl;
	public GameObject player;

	public GameObject headSprite;
	public GameObject handSprite;
	public GameObject handLeftSprite;

	public GameObject legSprite;

	public GameObject weapon1;
	public GameObject weapon2;

	public GameObject hpBar;
	public GameObject myGround;

	private Animator animLeg;
	private Animator animHead;
	private Animator animHandSword;
	private Animator animHandLeftSword;

	
	/// <summary>
	/// Speed read by FixedUpdate: its sign sets both direction and facing, and zero stands still.
	/// </summary>
	public float xDirection;
	public Rigidbody2D rigidBody;

	public bool takeDamageEnable;
	public bool isDead;
	public bool playerDetected;

	/// <summary>
	/// Half the ground's width minus this object's width, measured when 0; OnCollisionEnter2D
	/// zeroes it on each new ground.
	/// </summary>
	public float xMax;
	public ObjectInfo myInfo;


	void Awake()
	{
		groundCheck = transform.Find ("groundCheck");


		animHandSword = handSprite.GetComponent<Animator> ();
		animHandLeftSword = handLeftSprite.GetComponent<Animator> ();

		animLeg = legSprite.GetComponent<Animator>();
		animHead = headSprite.GetComponent<Animator>();

		rigidBody = GetComponent<Rigidbody2D> ();
		rigidBody.freezeRotation = true;
	}
	void Start()
	{
		isDead = false;
		gameControl = GameObject.FindGameObjectWithTag ("GameControl");
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;

		playerInitStat ();

		moveGuard ();
		startFindPlayer ();
	}

	public void playerInitStat()
	{
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;

		int level = gameControl.GetComponent<GameNinjaController> ().thisLevel;

		// Stats come from the data manager by a fixed id and the current level, so gameControl
		// must already be found.
		myInfo = gameControl.GetComponent<DataMangerController> ().getGameObjectById (103, level);
		maxhp = myInfo.hp;
		hp = maxhp;
		damageStack = 0;
		weapon1.GetComponent<BossWeaponController> ().damage = myInfo.damage;
		weapon2.GetComponent<BossWeaponController> ().damage = myInfo.damage;

		// Both weapons share the loaded damage and the same fixed damage type.
		weapon1.GetComponent<BossWeaponController> ().damageType = 4;
		weapon2.GetComponent<BossWeaponController> ().damageType = 4;

		takeDamageEnable = true;
	}
	
	void Update()
	{
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

		checkGround ();
	}

	public void moveAnim(bool isMoving)
	{
		if (grounded) {
			animLeg.SetBool ("IsRunning", isMoving);
		}
	}

	public void jumping()
	{
		if(isDead){return;}

		jump = true;
	}

	public void shot()
	{
		if(isDead){return;}

		animHandSword.SetBool ("Attack",true);
		animHandLeftSword.SetBool ("Attack",true);

		// Direction is set before the loops start, and Flip updates it afterwards if the boss
		// turns.
		weapon1.GetComponent<BossWeaponController> ().directionRight = facingRight;
		weapon2.GetComponent<BossWeaponController> ().directionRight = facingRight;

		// Starts a repeating attack on each weapon. It ends through stopattack, which runs when
		// the player is lost or dies.
		weapon1.GetComponent<BossWeaponController> ().startAttackLoop ();
		weapon2.GetComponent<BossWeaponController> ().startAttackLoop ();
	}

	public void attack()
	{
		shot ();
	}

	public void stopattack()
	{
		CancelInvoke ("shot");

		weapon1.GetComponent<BossWeaponController> ().endAttack ();
		weapon2.GetComponent<BossWeaponController> ().endAttack ();

		animHandSword.SetBool ("Attack",false);
		animHandLeftSword.SetBool ("Attack",false);
	}

	public void startFindPlayer()
	{
		playerDetected = false;
		Invoke ("findPlayer", 0.25f);
	}

	public void findPlayer()
	{
		GameObject tp = GameObject.FindGameObjectWithTag ("Player");

		if (tp.GetComponent<NinjaController> ().isDead)
		{
			// Cancels every pending invoke, ending both loops, so the boss stays still from here
			// on.
			CancelInvoke ();
			stopattack ();
			xDirection = 0;
			return;
		}

		Vector3 p = tp.transform.position;

		if (!tp.GetComponent<NinjaController> ().isInvisible)
		{
			// The boss counts the player as seen within 3 units vertically and closer than range
			// horizontally.
			if (Mathf.Abs(p.y - gameObject.transform.position.y) < 3.0f)
			{
				if (Mathf.Abs(p.x - gameObject.transform.position.x) < myInfo.range)
				{
						// Approach speed is 0.2, but 0 within 1.5 units and 0 once detected.
						// Example: a player 1 unit to the left on first sight gives xDirection 0,
						// so the boss does not turn and its weapons start facing its old way. At 4
						// units left, xDirection becomes -0.2 and the next FixedUpdate flips the
						// boss.
						float asp = 0.2f;
						if (Mathf.Abs (p.x - gameObject.transform.position.x) <= 1.5f) {
							asp = 0.0f;
						}

						if (playerDetected) {
							asp = 0f;
						}

						if (p.x - gameObject.transform.position.x > 0)
						{
							CancelInvoke ("moveChangeDirection");
							xDirection = asp;

							if (!playerDetected) {
								attack ();
								playerDetected = true;
							}
						}
						else if (p.x - gameObject.transform.position.x < 0)
						{
							CancelInvoke ("moveChangeDirection");
							xDirection = -asp;

							if (!playerDetected) {
								attack ();
								playerDetected = true;
							}
						}

						Invoke ("findPlayer", 1);
						return;
					}
			}
		}

		// Player lost after being seen: patrol resumes heading right, and both weapon loops end.
		if (playerDetected)
		{
			playerDetected = false;
			moveGuard ();
			stopattack ();
		}

		Invoke ("findPlayer", 1);
	}

	private void moveGuard()
	{
		// At a 0.02 s fixed step this moves 0.25 × 0.02 × 2 = 0.01 units per step, half a unit per
		// second on ground.
		xDirection = 0.25f;
		CancelInvoke ("moveChangeDirection");
		Invoke ("moveChangeDirection", myInfo.guardTime);
	}

	private void moveChangeDirection()
	{
		xDirection *= -1;
		Invoke ("moveChangeDirection", myInfo.guardTime);
	}

	public void checkGroundOut()
	{
		if(myGround == null){return;}

		if (xMax == 0) {
			// Example: ground 12 wide and boss 2 wide give xMax 4, so walking right turns back
			// past ground x + 4.
			xMax = myGround.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}

		if (xDirection > 0) {
			Vector3 v = gameObject.transform.position;
			if (v.x > myGround.transform.position.x + xMax) {
				// Restarting the guard timer gives a full guardTime before the next timed turn.
				CancelInvoke("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}

		if (xDirection < 0) {
			Vector3 v = gameObject.transform.position;
			if (v.x < myGround.transform.position.x - xMax) {
				CancelInvoke("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
	}

	void FixedUpdate ()
	{
		float v = xDirection;
		if(isDead){return;}

		// Moves the transform directly; airborne steps are 1.2 times longer.
		Vector3 movement = new Vector3 (v * Time.deltaTime * 2, 0 , 0);

		if (grounded) {
			transform.position += movement;
		} else {
			transform.position += movement * 1.2f;
		}
		
		if(grounded)
		{
			if (v == 0) 
			{
				if (animLeg.GetBool ("IsRunning")) 
				{
					animLeg.SetBool ("IsRunning", false);
				}

			}
			else
			{
				if (!animLeg.GetBool ("IsRunning")) 
				{
					animLeg.SetBool ("IsRunning", true);
				}
			}
		}
		else
		{
			animLeg.SetBool ("IsRunning", false);
		}

		// If the input is moving the player right and the player is facing left...
		if (v > 0 && !facingRight)
			Flip ();
		// Otherwise if the input is moving the player left and the player is facing right...
		else if (v < 0 && facingRight)
			Flip ();
		
		// If the player should jump...
		if (jump) {
			if(grounded){
				animLeg.SetBool ("IsJumping", true);
				GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0f, jumpForce));
				jump = false;
				jumpTime = 1;
			}else{
				// One air jump is allowed while jumpTime is below 2. Vertical velocity is zeroed
				// first so the 1.1× force does not depend on the current fall speed.
				if (jumpTime < 2) {
					animLeg.SetBool ("IsJumping", true);
					GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
					GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0f, jumpForce * 1.1f));
					jump = false;
					jumpTime = 2;
				} else {
					jump = false;
				}

			}
		}

		// Runs after the move, so an overshoot past an edge is answered by reversing.
		checkGroundOut ();

	}
	void updateStat()
	{
	}

	void checkGround()
	{
		if (grounded) {
			// Runs every Update, so landing re-enables both jumps.
			jumpTime = 0;
			animLeg.SetBool ("IsJumping", false);
		}
	}
	void Flip ()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;

		if (facingRight == false) 
		{
			// The left branch negates the current x scale, while the right branch writes a fixed
			// 6.48, so turning right restores the same width. Both branches also set a fixed local
			// x offset.
			Vector3 hpScale = hpBar.transform.localScale;
			hpScale.x *= -1;
			hpBar.transform.localScale = hpScale;

			Vector3 hpPos = hpBar.transform.localPosition;
			hpPos.x = 1.1f;
			hpBar.transform.localPosition = hpPos;
		}
		else
		{
			Vector3 hpScale = hpBar.transform.localScale;
			hpScale.x = 6.48f;
			hpBar.transform.localScale = hpScale;

			Vector3 hpPos = hpBar.transform.localPosition;
			hpPos.x = -0.8f;
			hpBar.transform.localPosition = hpPos;
		}

		// Keeps running weapon loops aimed the new way.
		weapon1.GetComponent<BossWeaponController> ().directionRight = facingRight;
		weapon2.GetComponent<BossWeaponController> ().directionRight = facingRight;
	}

	public void takeDamage(int damage)
	{
		if (!takeDamageEnable) {
			return;
		}

		if(isDead){return;}

		// Requires a BossShieldController on this object. While its shield is up, a hit is dropped
		// before it is counted or starts the 0.2 s lock.
		if(gameObject.GetComponent<BossShieldController>().isShield){return;}

		damageStack++;

		animHead.SetTrigger ("TakeDamage");

		takeDamageEnable = false;
		Invoke ("takeDamageEnableReset", 0.2f);

		// Example: hp 4 and damage 6 give -2, which is clamped to 0; the bar is updated and die
		// runs.
		hp -= damage;

		if (hp <= 0) {
			hp = 0;
		}

		hpBar.GetComponent<EnemyHpController> ().updateHp (hp, maxhp);

		// A fatal hit returns before the shield check, so no shield is raised on the killing blow.
		if (hp == 0) {
			die ();	
			return;
		}

		// Every fifth accepted hit that leaves the boss alive plays the AudioSource if there is
		// one, then raises the shield with the current facing.
		if (damageStack >= 5) {
			if (gameObject.GetComponent<AudioSource> ()) {
				gameObject.GetComponent<AudioSource> ().Play ();
			}

			gameObject.GetComponent<BossShieldController> ().activeShield (facingRight);
			damageStack = 0;
		}
	}

	public void takeDamageEnableReset()
	{
		takeDamageEnable = true;
	}

	public void die()
	{
		animHandSword.Stop ();
		animHandLeftSword.Stop ();

		Destroy (hpBar);

		animLeg.Stop ();

		isDead = true;

		// Cancels both loops and any pending reset; the death itself is handed to
		// BossDieController, and nothing here schedules remove.
		CancelInvoke ();
		gameObject.GetComponent<BossDieController> ().dieAnimation(4);
	}

	public void remove()
	{
		Destroy (gameObject);
	}

	void OnBecameInvisible() {
		Debug.Log ("Became invisible");
		// The sound stops while no camera sees this object's renderer and restarts when it is seen
		// again.
		if (gameObject.GetComponent<AudioSource> ()) {
			gameObject.GetComponent<AudioSource> ().Stop ();
		}
	}

	void OnBecameVisible() {
		if (gameObject.GetComponent<AudioSource> ()) {
			gameObject.GetComponent<AudioSource> ().Play ();
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		// Each hit source reads its damage from its own component, so an object with one of these
		// tags but without that component would throw.
		if(other.tag == "Shuriken")
		{
			takeDamage (other.GetComponent<ShurikenController> ().damage);
		}

		if (other.tag == "Player Blade") 
		{
			takeDamage (other.GetComponent<BladeController> ().damage);	
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "CanBeGround") {
			myGround = coll.gameObject;
			xMax = 0; // measured again on this ground
		}
	}
}
