/*
 * Drives a patrolling enemy that walks back and forth on the platform it stands on, turns toward
 * and shoots at the object tagged Player when that player is close and level with it, and can be
 * damaged and killed. Start loads stats and then starts two timed loops through Invoke.
 * moveChangeDirection reverses xDirection every guardTime seconds, and findPlayer re-checks the
 * player every second. FixedUpdate turns xDirection into movement, facing and run animation, and
 * through checkGroundOut keeps the patrol on the current platform. isDead is shared by all of
 * these and halts them once die has run.
 */
using UnityEngine;

public class MageController : MonoBehaviour
{
	[HideInInspector]
	public bool facingRight = true;					// For determining which way the player is currently facing.
	[HideInInspector]
	public bool jump = false;					// Condition for whether the player should jump.
	

	public float moveForce = 35f;			// Amount of force added to move the player left and right.
	public float maxSpeed = 4f;					// The fastest the player can travel in the x axis.
	public float jumpForce = 520f;				// Amount of force added when the player jumps.
	/// <summary>
	/// Counts jumps since the enemy last stood on ground: 0 on ground, 1 after the ground jump and
	/// 2 after the air jump. checkGround resets it.
	/// </summary>
	public int jumpTime = 0;

	public int maxhp = 2;
	public int hp = 2;
	/// <summary>
	/// Found by name in Awake; the linecast from this object to it decides grounded, so a prefab
	/// without a child named groundCheck fails in Update.
	/// </summary>
	private Transform groundCheck;			// A position marking where to check if the player is grounded. 

	private bool grounded = false;			// Whether or not the player is grounded. 

	public GameObject gameControl;
	public GameObject player;
	public GameObject headSprite;
	public GameObject handSprite;
	public GameObject legSprite;
	public GameObject weapon;
	public GameObject hpBar;
	public GameObject myGround;
	private Animator animLeg;
	private Animator animHead;
	private Animator animWeapon;

	
	/// <summary>
	/// Speed read by FixedUpdate each step: positive moves right, negative moves left and zero
	/// stands still. Its sign also decides facing.
	/// </summary>
	public float xDirection;
	public Rigidbody2D rigidBody;

	public bool takeDamageEnable;
	public bool isDead;
	public bool playerDetected;

	/// <summary>
	/// Farthest offset from the ground's centre before the patrol turns back, equal to half the
	/// ground's width minus this object's width. A value of 0 means not yet measured.
	/// </summary>
	public float xMax;
	public ObjectInfo myInfo;

	void Awake()
	{
		groundCheck = transform.Find ("groundCheck");

		animLeg = legSprite.GetComponent<Animator>();
		animHead = headSprite.GetComponent<Animator>();
		animWeapon = weapon.GetComponent<Animator> ();

		rigidBody = GetComponent<Rigidbody2D> ();
		// Keeps physics from tipping the body over; only die rotates it, by setting the angles
		// directly.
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

		// Stats come from the data manager by a fixed id and the current level, so gameControl
		// must already be found, which Start does first.
		int level = gameControl.GetComponent<GameNinjaController> ().thisLevel;

		myInfo = gameControl.GetComponent<DataMangerController> ().getGameObjectById (4, level);
		maxhp = myInfo.hp;
		hp = maxhp;
		weapon.GetComponent<MageWeaponController> ().damage = myInfo.damage;

		takeDamageEnable = true;
	}
	
	void Update()
	{
		
		// Casts only against the Ground layer; the result feeds checkGround here and the movement,
		// animation and jump rules in FixedUpdate.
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

		animWeapon.SetBool ("Attack",true);

		MageWeaponController m = weapon.GetComponent<MageWeaponController>();

		// Passes the current facing. On first detection findPlayer calls this before FixedUpdate
		// has had a step to flip toward the player.
		m.shot (facingRight);
	}

	public void attack()
	{
		shot ();
	}

	public void stopattack()
	{
		CancelInvoke ("shot");

		MageWeaponController m = weapon.GetComponent<MageWeaponController>();

		m.archerDefault.SetActive (true);

		animWeapon.SetBool ("Attack", false);
	}

	public void startFindPlayer()
	{
		playerDetected = false;
		// Starts the detection loop; findPlayer then re-arms itself every second until the player
		// is dead or die cancels all invokes.
		Invoke ("findPlayer", 0.25f);
	}

	public void findPlayer()
	{
		GameObject tp = GameObject.FindGameObjectWithTag ("Player");

		if (tp.GetComponent<NinjaController> ().isDead)
		{
			// Cancels every pending invoke on this component, ending both loops, so the enemy
			// stays still from here on.
			CancelInvoke ();
			stopattack ();
			xDirection = 0;
			return;
		}

		Vector3 p = tp.transform.position;

		if (!tp.GetComponent<NinjaController> ().isInvisible)
		{
			// Only a player within 1 unit vertically and closer than range horizontally counts as
			// seen.
			if (Mathf.Abs(p.y - gameObject.transform.position.y) < 1.0f)
			{
					if (Mathf.Abs(p.x - gameObject.transform.position.x) < myInfo.range)
					{
						// Step speed is 0.1, or 0.05 within 1.5 units, and 0 once the player is
						// already detected. Example: a player 3 units to the right on first sight
						// gives xDirection 0.1, which is enough for FixedUpdate to flip toward it.
						// One second later xDirection becomes 0, and the enemy holds still.
						float asp = 0.1f;
						if (Mathf.Abs (p.x - gameObject.transform.position.x) <= 1.5f) {
							asp = 0.05f;
						}

						if (playerDetected) {
							asp = 0f;
						}

						if (p.x - gameObject.transform.position.x > 0)
						{
							// Stops the patrol timer so it cannot reverse the approach direction.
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

		// Player lost after being seen: patrol resumes, always heading right first, and the attack
		// ends.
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
		// At a 0.02 s fixed step, FixedUpdate moves 0.5 × 0.02 × 2 = 0.02 units per step, which is
		// 1 unit per second on ground.
		xDirection = 0.5f;
		// Cancelling first keeps only one reversal timer running.
		CancelInvoke ("moveChangeDirection");
		Invoke ("moveChangeDirection", myInfo.guardTime);
	}

	private void moveChangeDirection()
	{
		// Reverses and re-arms itself, so the patrol turns every guardTime seconds until
		// cancelled.
		xDirection *= -1;
		Invoke ("moveChangeDirection", myInfo.guardTime);
	}

	public void checkGroundOut()
	{
		if(myGround == null){return;}

		// Measured on first use after touching a new ground. Example: ground 10 wide and this
		// object 1 wide give xMax 4, so walking right turns back past ground x + 4.
		if (xMax == 0) {
			xMax = myGround.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}
			
		if (xDirection > 0) {
			Vector3 v = gameObject.transform.position;
			if (v.x > myGround.transform.position.x + xMax) {
				// Reversing here restarts the guard timer, so a full guardTime passes before the
				// next timed turn.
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

		// Moves the transform directly rather than through the rigidbody; airborne steps are 1.2
		// times longer.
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
				// In the air, one more jump is allowed while jumpTime is below 2, including after
				// walking off a ledge with jumpTime 0. Vertical velocity is zeroed first so the
				// 1.1× force does not depend on the current fall speed. Later requests are
				// dropped.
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
			// The left branch negates the bar's current x scale, while the right branch writes a
			// fixed positive 3.14, so turning right restores the same width each time. Both
			// branches also set a fixed local x offset.
			Vector3 hpScale = hpBar.transform.localScale;
			hpScale.x *= -1;
			hpBar.transform.localScale = hpScale;

			Vector3 hpPos = hpBar.transform.localPosition;
			hpPos.x = 0.58f;
			hpBar.transform.localPosition = hpPos;
		}
		else
		{
			Vector3 hpScale = hpBar.transform.localScale;
			hpScale.x = 3.14f;
			hpBar.transform.localScale = hpScale;

			Vector3 hpPos = hpBar.transform.localPosition;
			hpPos.x = -0.38f;
			hpBar.transform.localPosition = hpPos;
		}
	}

	public void takeDamage(int damage)
	{
		// Hits within 0.2 s of the last accepted one are ignored until takeDamageEnableReset
		// clears the lock.
		if (!takeDamageEnable) {
			return;
		}

		if(isDead){return;}

		animHead.SetTrigger ("TakeDamage");

		takeDamageEnable = false;
		Invoke ("takeDamageEnableReset", 0.2f);

		// Example: hp 3 and damage 5 give -2, which is clamped to 0; the bar is updated and then
		// die runs.
		hp -= damage;

		if (hp <= 0) {
			hp = 0;
		}

		hpBar.GetComponent<EnemyHpController> ().updateHp (hp, maxhp);

		if (hp == 0) {
			die ();	
		}
	}

	public void takeDamageEnableReset()
	{
		takeDamageEnable = true;
	}

	public void die()
	{
		Destroy (hpBar);

		animLeg.Stop ();

		isDead = true;

		// Lays the body down on the side it faces.
		if (facingRight == true) 
		{
			transform.localEulerAngles = new Vector3 (0f, 0f, 90f);
		} 
		else 
		{
			transform.localEulerAngles = new Vector3 (0f, 0f, -90f);
		}

		// Drops all pending invokes, including both loops and any invulnerability reset, and then
		// removes the object after one second.
		CancelInvoke ();
		Invoke ("remove", 1f);
	}

	public void remove()
	{
		Destroy (gameObject);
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
