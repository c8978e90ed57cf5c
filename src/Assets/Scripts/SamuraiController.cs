/*
 * Drives a boss enemy that patrols its current platform, watches for the player and fights with a
 * sword blade. Start loads its stats, starts a back-and-forth patrol and starts a findPlayer loop
 * that reschedules itself with Invoke once a second. Patrol and chase only write xDirection, which
 * FixedUpdate turns into direct position changes, sprite flips and platform-edge turns. Trigger
 * hits feed takeDamage, which counts hits to raise a shield and passes death on to
 * BossDieController.
 */
using UnityEngine;

public class SamuraiController : MonoBehaviour {

	[HideInInspector] public bool facingRight = true;
	[HideInInspector] public bool jump;

	public float moveForce = 35f;
	public float maxSpeed = 4f;
	public float jumpForce = 520f;
	public int jumpTime = 0;

	public int maxhp = 3;
	public int hp = 3;

	private Transform groundCheck;
	private bool grounded;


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

	public float xDirection = 0;


	public Rigidbody2D rigidBody;
	public bool takeDamageEnable;
	public bool isDead;
	public bool playerDetected = false;

	public float xMax = 0f;
    public GameObject meleeAttack;

    public GameObject bladeOne;

    public ObjectInfo myInfo;

    //Shield
    public int damageStack = 0;

    void Awake () {
		groundCheck = transform.Find ("groundCheck");
		animHandSword = handSprite.GetComponent<Animator> ();
		animLeg = legSprite.GetComponent<Animator> ();
		animHead = headSprite.GetComponent<Animator> ();
		rigidBody = GetComponent<Rigidbody2D> ();

		rigidBody.freezeRotation = true;

	}

	/// <summary>
	/// gameControl must be found before playerInitStat, which reads the data manager from it; the
	/// force and speed values set here are written again there, so Inspector values for them are
	/// replaced.
	/// </summary>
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
        damageStack = 0;

        // Fixed id 101 at level 1, so these stats do not change with the current level; range,
        // damage, hp and guardTime from this record are read later by findPlayer, checkGroundOut
        // and the patrol.
        myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(101, 1);


        maxhp = myInfo.hp;
        hp = maxhp;

        meleeAttack.GetComponent<MeleeAttackController>().isPlayer = false;
        meleeAttack.GetComponent<MeleeAttackController>().damage = myInfo.damage;
        takeDamageEnable = true;
	}

	void Update () {

        //check Samurai on ground
        grounded = Physics2D.Linecast (transform.position, groundCheck.position, (1 << LayerMask.NameToLayer ("Ground")));
		// grounded comes from a line cast from the pivot to the groundCheck child against the
		// Ground layer only; while grounded, jumpTime resets every frame.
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
		WeaponController defaultWeapon = weapon.GetComponent<WeaponController>();
		defaultWeapon.shot (facingRight);
	}

    public void airBlade()
    {
        animHandSword.SetTrigger("Attack");
        WeaponController defaultWeapon = weapon.GetComponent<WeaponController>();
        defaultWeapon.blade(facingRight);
    }


    /// <summary>
    /// findPlayer calls this only on the first tick that sees the player, so one blade is fired per
    /// detection; stopattack clears the bool.
    /// </summary>
    public void attack(){
        airBlade();
        animHandSword.SetBool("Attack", true);
	}

	public void stopattack() {
		animHandSword.SetBool ("Attack", false);
	}

	public void startFindPlayer () {
		playerDetected = false;
		Invoke("findPlayer", 0.5f);
	}

	/// <summary>
	/// Runs once a second. A dead player ends the loop: CancelInvoke with no argument also stops
	/// the patrol timer, and no new findPlayer is scheduled.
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

		// The player counts as seen only when not invisible, less than 1 unit away vertically and
		// closer than myInfo.range horizontally.
		if (!player.GetComponent<NinjaController> ().isInvisible && Mathf.Abs (playerPosition.y - gameObject.transform.position.y) < 1) {
			if (Mathf.Abs (playerPosition.x - gameObject.transform.position.x) < myInfo.range ) {
                float speed = 1;
                // Within 2.2 units the boss stands still but keeps attacking; a gap of 2 gives
                // speed 0, a gap of 3 gives speed 1.
                if (Mathf.Abs (playerPosition.x - gameObject.transform.position.x) <= 2.2f) {
                    speed = 0f;
                }

				// Only a player in front is engaged. A player behind leaves xDirection and the
				// patrol timer alone, and playerDetected keeps its value.
				if (playerPosition.x - gameObject.transform.position.x > 0 && facingRight) {
					CancelInvoke ("moveChangeDirection");
					xDirection = speed;
					if (!playerDetected) {
						attack ();
						playerDetected = true;
					}
				}
				else if (playerPosition.x - gameObject.transform.position.x < 0 && !facingRight) {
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

	private void moveGuard () {
		if (facingRight)
			xDirection = 0.5f;
		else
			xDirection = -0.5f;
		CancelInvoke ("moveChangeDirection");
		Invoke ("moveChangeDirection", 3f);
	}

	private void moveChangeDirection () {
		xDirection = xDirection * -1;
		Invoke ("moveChangeDirection", 3f);
	}

    /// <summary>
    /// xMax is half the platform width minus the boss's own width, measured once per platform. For
    /// a platform 10 wide and a boss 1 wide it is 4, so moving right past the platform centre + 4
    /// reverses direction and restarts the reversal timer with myInfo.guardTime.
    /// </summary>
    public void checkGroundOut () {
        if (myGround == null)
        {
            return;
        }
        if (xMax == 0f) {
			xMax = myGround.GetComponent<Renderer> ().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}
		if (xDirection > 0) {
			Vector3 samuraiPosition = gameObject.transform.position;
			if (samuraiPosition.x > myGround.transform.position.x + xMax) {
				CancelInvoke ("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
		if (xDirection < 0) {
			Vector3 samuraiPosition = gameObject.transform.position;
			if (samuraiPosition.x < myGround.transform.position.x - xMax) {
				CancelInvoke ("moveChangeDirection");
				xDirection *= -1;
				Invoke ("moveChangeDirection", myInfo.guardTime);
			}
		}
	}

	/// <summary>
	/// Position is set on the transform directly, not through the rigidbody. Inside FixedUpdate,
	/// Time.deltaTime is the fixed step, so with a 0.02 s step and xDirection 0.5 the boss moves
	/// 0.02 units per step, and 20% more while airborne.
	/// </summary>
	void FixedUpdate () {
		float h = xDirection;

        if (isDead) {
            return;
        }
        //move samurai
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
			} 
			if ((h > 0 || h < 0) && animLeg.GetBool ("IsRunning") == false) {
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
			
		checkGroundOut ();
	}

	void updateStat () {
	}


	void checkGround() {
		if (grounded) {
			jumpTime = 0;
		}
	}

	/// <summary>
	/// Mirrors the whole object, then rewrites the hp bar. Facing left negates the bar's current x
	/// scale; facing right sets an absolute scale, so turning right always restores the same bar
	/// width and offset.
	/// </summary>
	void Flip() {
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		if (!facingRight) {
			Vector3 theScaleStat = hpBar.transform.localScale;
			theScaleStat.x *= -1;
			hpBar.transform.localScale = theScaleStat;
			Vector3 thePosition = hpBar.transform.localPosition;
			thePosition.x = 0.82f;
			hpBar.transform.localPosition = thePosition;
		} else {
			Vector3 theScaleStat = hpBar.transform.localScale;
			theScaleStat.x = 4.68f;
			hpBar.transform.localScale = theScaleStat;
			Vector3 thePosition = hpBar.transform.localPosition;
			thePosition.x = -0.66f;
			hpBar.transform.localPosition = thePosition;
		}
	}


	/// <summary>
	/// Hits are ignored during the 0.2 s window after a hit, after death, or while the shield is
	/// up; this object must carry a BossShieldController.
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
		BossShieldController shield = gameObject.GetComponent<BossShieldController>();
		if (shield.isShield) {
			return;
		}

        //damageStack
        damageStack += 1;

        animHead.SetTrigger("TakeDamage");
		takeDamageEnable = false;
		Invoke ("takeDamageEnableReset", 0.2f);
		this.hp -= damage;
		if (this.hp <= 0)
        {
            this.hp = 0;
        }

		hpBar.GetComponent<EnemyHpController> ().updateHp (this.hp, this.maxhp);

		// hp is clamped to 0 above, so an overkill such as hp 1 against damage 3 still ends here,
		// before the shield check.
		if (this.hp == 0) {
			die ();
			return;
		}


        //check empower shield
        if (damageStack >= 5)
        {
            // Every fifth counted hit that does not kill raises the shield and restarts the count.
            shield.activeShield(facingRight);
            damageStack = 0;
        }
    }

	public void takeDamageEnableReset () {
		takeDamageEnable = true;
	}



	/// <summary>
	/// CancelInvoke with no argument stops findPlayer, the patrol turns and the pending damage
	/// reset together; isDead then stops FixedUpdate and takeDamage.
	/// </summary>
	public void die () {
		Destroy(hpBar);
		animHandSword.SetBool ("Attack", false);
		Destroy (sword);
		animLeg.Stop ();
		isDead = true;
		CancelInvoke ();

		gameObject.GetComponent<BossDieController> ().dieAnimation (1);

	}

	public void remove () {
		Destroy (gameObject);
	}

	void OnBecameInvisible () {
		Debug.Log ("Became invisible");
		if (gameObject.GetComponent<AudioSource>())
			gameObject.GetComponent<AudioSource>().Stop ();

	}

	void OnBecameVisible () {
		if (gameObject.GetComponent<AudioSource>())
			gameObject.GetComponent<AudioSource>().Play ();
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Shuriken") {
			int damage = other.GetComponent<ShurikenController> ().damage;
			takeDamage (damage);
		} 
        if (other.tag == "Player Blade")
        {
            // bladeOne keeps only the first player blade that hit. Later entries by that same
            // object do no damage, while any other blade deals damage without replacing bladeOne;
            // once the kept blade is destroyed, Unity's null check treats it as null and the next
            // blade is kept.
            if (bladeOne == null)
            {
                int damage = other.GetComponent<BladeController>().damage;
                takeDamage(damage);
                bladeOne = other.gameObject;
            } else if (bladeOne != other.gameObject)
            {
                int damage = other.GetComponent<BladeController>().damage;
                takeDamage(damage);
            }
        }
		
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "CanBeGround")
		{
            // Clearing xMax makes checkGroundOut measure the new platform's width on its next run.
            myGround = coll.gameObject;
            xMax = 0; // measured again on this ground
        }
	}

}
