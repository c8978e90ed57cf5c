/*
 * Drives a ranged enemy that patrols its platform, turns toward the player when it sees them and
 * holds its attack animation on. Start loads level-scaled stats, starts a guard patrol and starts
 * a findPlayer loop that reschedules itself with Invoke. FixedUpdate turns xDirection into direct
 * transform moves, flips, platform-edge turns and jumps, with one extra jump in the air. Shuriken
 * and blade hits go through takeDamage with a short immune window, and on death the body tips over
 * and is destroyed one second later.
 */
using UnityEngine;

public class WitchController : MonoBehaviour {

	[HideInInspector] public bool facingRight = true;
	[HideInInspector] public bool jump;

	public float moveForce = 35f;
	public float maxSpeed = 4f;
	public float jumpForce = 520f;
	public int jumpTime = 0;

	public int maxhp = 2;
	public int hp = 2;

	private Transform groundCheck;
	private bool grounded;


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
	private Animator animHandSword;

	public float xDirection = 0;


	public Rigidbody2D rigidBody;
	public bool takeDamageEnable;
	public bool isDead;
	public bool playerDetected = false;

	public float xMax = 0f;
    public ObjectInfo myInfo;


	void Awake () {
		groundCheck = transform.Find ("groundCheck");
		animHandSword = handSprite.GetComponent<Animator> ();
		animLeg = legSprite.GetComponent<Animator> ();
		animHead = headSprite.GetComponent<Animator> ();
		rigidBody = GetComponent<Rigidbody2D> ();

		rigidBody.freezeRotation = true;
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

	public void playerInitStat () {
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;

        // Stats come from record 6 at the level that GameNinjaController reports, so hp, damage,
        // range and guardTime depend on the current level.
        int appLevel = gameControl.GetComponent<GameNinjaController>().thisLevel;
        myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(6, appLevel);

        maxhp = myInfo.hp;
        hp = maxhp;
        weapon.GetComponent<WitchWeaponController>().damage = myInfo.damage;
        takeDamageEnable = true;
    }

	void Update () {

		//check witch on ground
		grounded = Physics2D.Linecast (transform.position, groundCheck.position, (1 << LayerMask.NameToLayer ("Ground")));
		checkGround ();

	}

	public void moveAnim (bool isMoving){
		if (grounded)
			animLeg.SetBool ("IsRunning", isMoving);
	}

	public void jumping () {
		if (isDead)
			return;
		jump = true;
	}

	public void shot () {
		if (isDead)
			return;
		// Only sets the Attack animation bool; this method itself spawns no projectile.
		animHandSword.SetBool ("Attack", true);
	}


	public void attack(){
		shot ();
	}

	public void stopattack() {
		// Cancels any pending shot Invoke and shows the weapon's archerDefault object again before
		// the attack bool drops.
		CancelInvoke ("shot");
		WitchWeaponController weaponController = weapon.GetComponent<WitchWeaponController> ();
		weaponController.archerDefault.SetActive (true);

		animHandSword.SetBool ("Attack", false);
	}

	public void startFindPlayer () {
		playerDetected = false;
		Invoke("findPlayer", 0.25f);
	}

	/// <summary>
	/// Same loop as startFindPlayer begins: each run schedules the next after 1 s, except when the
	/// player is dead, which cancels every Invoke and stops the loop.
	/// </summary>
	public void findPlayer () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player.GetComponent<NinjaController>().isDead)
        {
            CancelInvoke();
            stopattack();
            xDirection = 0;
            return;
        }

		Vector3 playerPosition = player.transform.position;

		if (!player.GetComponent<NinjaController> ().isInvisible && Mathf.Abs (playerPosition.y - gameObject.transform.position.y) < 1) {
			if (Mathf.Abs (playerPosition.x - gameObject.transform.position.x) < myInfo.range) {
				// The witch turns to face the player on either side. On the detecting tick she
				// steps forward at 0.2, or 0.05 within 1.5 units. Later ticks set ±0, which
				// FixedUpdate treats as neither sign, so she holds her facing and stands still.
				float speed = 0.2f;
                if (Mathf.Abs (playerPosition.x - gameObject.transform.position.x) <= 1.5f) {
                    speed = 0.05f;
                }
                if (playerDetected) {
                    speed = 0;
                }
				if (playerPosition.x - gameObject.transform.position.x > 0) {
					CancelInvoke ("moveChangeDirection");
					xDirection = speed;
					if (!playerDetected) {
						attack ();
						playerDetected = true;
					}
				}
				else if (playerPosition.x - gameObject.transform.position.x < 0) {
					CancelInvoke ("moveChangeDirection");
					xDirection = -speed;
					if (!playerDetected) {
						attack ();
						playerDetected = true;
					}
				}
				Invoke ("findPlayer", 1f);
				return;
			}
		}

		if (playerDetected) {
			playerDetected = false;
			moveGuard ();
			stopattack ();
		}
		Invoke ("findPlayer", 1f);
	}

	/// <summary>
	/// Patrol always starts rightward at 0.25 and flips every myInfo.guardTime seconds; cancelling
	/// first keeps a single reversal timer.
	/// </summary>
	private void moveGuard () {
		xDirection = 0.25f;
		CancelInvoke ("moveChangeDirection");
		Invoke ("moveChangeDirection", myInfo.guardTime);
	}

	private void moveChangeDirection () {
		xDirection = xDirection * -1;
		Invoke ("moveChangeDirection", myInfo.guardTime);
	}

	public void checkGroundOut () {
		if (myGround == null)
			return;
		
		// xMax is half the platform width minus the witch's width, measured once per platform, and
		// passing the centre ± xMax reverses her.
		if (xMax == 0f) {
			xMax = myGround.GetComponent<Renderer> ().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}
		if (xDirection > 0) {
			Vector3 witchPosition = gameObject.transform.position;
			if (witchPosition.x > myGround.transform.position.x + xMax) {
				CancelInvoke ("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
		if (xDirection < 0) {
			Vector3 witchPosition = gameObject.transform.position;
			if (witchPosition.x < myGround.transform.position.x - xMax) {
				CancelInvoke ("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
	}

	void FixedUpdate () {
		float h = xDirection;

		if (isDead) {
			return;
		}
		//move witch
		Vector3 movement = new Vector3(h * 2 * Time.deltaTime, 0f, 0f);

		if (grounded) {
			// update position
			transform.position = transform.position + movement;

		} else {
			// update position
			transform.position = transform.position + (movement * 1.2f);

		}
		if (grounded) {
			if (h == 0) {
				 if (animLeg.GetBool ("IsRunning") == true)
					 animLeg.SetBool ("IsRunning", false);
			} else if ((h > 0 || h < 0) && animLeg.GetBool ("IsRunning") == false) {
				animLeg.SetBool ("IsRunning", true);
			} 
		} else {
			animLeg.SetBool ("IsRunning", false);
		}


		//if direction right and facing left flip
		if (h > 0 && !facingRight) {
			Flip ();
		}
		//if derection left and facing right flip
		else if (h < 0 && facingRight) {
			Flip ();
		}


		// A jump on the ground applies jumpForce and sets jumpTime to 1. In the air with jumpTime
		// below 2, vertical speed is zeroed and 1.1 × jumpForce is applied. A third request is
		// dropped, so after a walk off an edge one air jump remains.
		if (jump) {
			if (grounded) {
				animLeg.SetBool ("IsJumping", true);
				GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0f, jumpForce));

				jump = false;
				jumpTime = 1;
			} else {
				if (jumpTime < 2) {
					animLeg.SetBool ("IsJumping", true);
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (GetComponent<Rigidbody2D> ().velocity.x, 0f);
					GetComponent<Rigidbody2D> ().AddForce (new Vector2(0f, jumpForce*1.1f));

					jump = false;
					jumpTime = 2;

				} else {
					jump = false;
				}

			}
		}

		checkGroundOut ();
	}

	void updateStat () {
	}


	/// <summary>
	/// Runs each Update, so landing restores both jumps and clears the jump animation.
	/// </summary>
	void checkGround() {
		if (grounded) {
			jumpTime = 0;
			animLeg.SetBool ("IsJumping", false);
		}
	}

	void Flip() {
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		// Facing left negates the bar's current x scale; facing right writes an absolute scale, so
		// turning right always restores the same bar size and offset.
		if (!facingRight) {
			Vector3 theScaleStat = hpBar.transform.localScale;
			theScaleStat.x *= -1;
			hpBar.transform.localScale = theScaleStat;
			Vector3 thePosition = hpBar.transform.localPosition;
			thePosition.x = 0.58f;
			hpBar.transform.localPosition = thePosition;
		} else {
			
			Vector3 theScaleStat = hpBar.transform.localScale;
			theScaleStat.x = 3.14f;
			hpBar.transform.localScale = theScaleStat;
			Vector3 thePosition = hpBar.transform.localPosition;
			thePosition.x = -0.38f;
			hpBar.transform.localPosition = thePosition;
		}
	}


	/// <summary>
	/// After an accepted hit, further hits are ignored for 0.2 s; hp is clamped so that any
	/// overkill lands on 0 and triggers die.
	/// </summary>
	public void takeDamage (int damage) {
        if (!takeDamageEnable)
        {
            return;
        }
        else if (isDead)
        {
            return;
        }
		animHead.SetTrigger ("TakeDamage");
		takeDamageEnable = false;
		Invoke ("takeDamageEnableReset", 0.2f);
		this.hp -= damage;
		if (this.hp <= 0) {
			this.hp = 0;
		}

		hpBar.GetComponent<EnemyHpController> ().updateHp (this.hp, this.maxhp);

		if (this.hp == 0) {
			die ();
		}
	}

	public void takeDamageEnableReset () {
		takeDamageEnable = true;
	}

	/// <summary>
	/// Rotates the body 90 degrees about z, with the sign taken from the facing, cancels all
	/// pending Invokes and leaves remove as the only one scheduled.
	/// </summary>
	public void die () {
		Destroy(hpBar);
		animLeg.Stop ();
		isDead = true;

        if (facingRight)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        else
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, -90);
        }
		CancelInvoke ();
		Invoke ("remove", 1f);
	}

	public void remove () {
		Destroy (gameObject);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Shuriken") {
			int damage = other.GetComponent<ShurikenController> ().damage;
			takeDamage (damage);
		} 
		// Each blade entry deals damage; only the 0.2 s window in takeDamage limits repeat hits
		// from the same blade.
		if (other.tag == "Player Blade")
		{
			int damage = other.GetComponent<BladeController> ().damage;
			takeDamage (damage);
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "CanBeGround")
		{
            myGround = coll.gameObject;
            xMax = 0; // measured again on this ground
        }
	}
}
