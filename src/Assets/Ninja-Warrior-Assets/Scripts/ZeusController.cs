/*
 * Drives a boss enemy that patrols its ground, turns on the player when it is in range, attacks
 * through BossWeaponController, and raises a shield after repeated hits. Start loads stats from
 * DataMangerController, begins patrolling and schedules findPlayer, which then reschedules itself
 * every second. xDirection is the shared state: the patrol timers, player tracking and edge checks
 * write it, and FixedUpdate reads it to move, animate and flip. Damage arrives through the trigger
 * callbacks into takeDamage. At 0 hp, die cancels every pending Invoke and hands over to
 * BossDieController.
 */
using UnityEngine;

public class ZeusController : MonoBehaviour {

	[HideInInspector]
	public bool facingRight = true;
	[HideInInspector]
	public bool jump = false;                   // Condition for whether the player should jump.
	/// <summary>
	/// Reset to 0 in checkGround whenever grounded.
	/// </summary>
	public int jumpTime = 0;

	public float moveForce = 35f;              // Amount of force added to move the player left and right.
	public float maxSpeed = 4f;                // The fastest the player can travel in the x axis.
	public float jumpForce = 520f;             // Amount of force added when the player jumps.

	public int maxhp = 3;                 // The hp of enemy.
	public int hp = 3;                 // The hp of enemy.
	private Transform groundCheck;             // A position marking where to check if the player is grounded.
	private bool grounded = false;             // Whether or not the player is grounded.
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

	/// <summary>
	/// Patrol sets ±0.5, and tracking sets ±0.5 or 0 near the player; its sign also decides facing
	/// in FixedUpdate.
	/// </summary>
	public float xDirection = 0;

	public Rigidbody2D rigidBody;

	public bool takeDamageEnable = true;

	public bool isDead = false;
	public bool playerDetected = false;

	/// <summary>
	/// A value of 0 means not measured yet; checkGroundOut computes it on first use for the current
	/// ground.
	/// </summary>
	public float xMax = 0;

	public GameObject meleeAttack;

	public GameObject bladeOne;
	public ObjectInfo myInfo;

	/// <summary>
	/// Counts hits since the last shield; the fifth non-lethal hit triggers the shield and resets
	/// it.
	/// </summary>
	public int damageStack;

	void Awake()
	{
		// Setting up references.
		groundCheck = transform.Find("groundCheck");
		animHandSword = handSprite.GetComponent<Animator>();
		animLeg = legSprite.GetComponent<Animator>();
		animHead = headSprite.GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody2D>();
		rigidBody.freezeRotation = true;

	}


	// Use this for initialization
	void Start () 
	{
		isDead = false;
		gameControl = GameObject.FindGameObjectWithTag("GameControl");
		// These overwrite the inspector values; playerInitStat then sets the same numbers again.
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		playerInitStat();
		moveGuard();
		startFindPlayer();
	}
	
	public void playerInitStat()
	{
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		damageStack = 0;
		// hp is refilled to the loaded maximum, so calling this again fully heals the boss.
		myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(105, 1);
		maxhp = myInfo.hp;
		hp = maxhp;
		meleeAttack.GetComponent<MeleeAttackController>().isPlayer = false;
		meleeAttack.GetComponent<MeleeAttackController>().damage = myInfo.damage;
		gameObject.GetComponent<BossWeaponController>().damageType = 5;
		takeDamageEnable = true;
	}
	// Update is called once per frame
	void Update () {
		
		// The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		// Runs after grounded is refreshed, so jumpTime resets on this frame's ground state.
		checkGround();
	}

	public void moveAnim(bool isMoving)
	{
		if(grounded)
		{
			animLeg.SetBool("IsRunning", isMoving);
		}
	}
	
	public void jumping()
	{
		if(isDead)
		{
			return;
		}
		jump = true;
	}
	
	public void shot()
	{
		if(isDead)
		{
			return;
		}
		WeaponController weaponController = weapon.GetComponent<WeaponController>();
		weaponController.shot(facingRight);
	}
	
	public void airBlade()
	{
		animHandSword.SetTrigger("Attack");
		WeaponController weaponController = weapon.GetComponent<WeaponController>();
		weaponController.blade(facingRight);
	}

	public void attack()
	{
		animHandSword.SetBool("Attack",true);
		gameObject.GetComponent<BossWeaponController>().attackLoopRain();
	}

	public void stopattack()
	{
		animHandSword.SetBool("Attack",false);
		gameObject.GetComponent<BossWeaponController>().endAttack();
	}
	
	public void startFindPlayer()
	{
		playerDetected = false;
		// The first scan comes after 0.5 s; findPlayer then keeps a 1 s loop going.
		Invoke("findPlayer",0.5f);
	}

	public void findPlayer()
	{
		GameObject thisPlayer = GameObject.FindGameObjectWithTag("Player");
		if(thisPlayer.GetComponent<NinjaController>().isDead)
		{
			// CancelInvoke with no arguments stops every pending Invoke on this component,
			// including this loop and the patrol flips, so the boss stays idle after the player
			// dies.
			CancelInvoke();
			stopattack();
			xDirection = 0;
			return;
		}
		Vector3 playerPos = thisPlayer.transform.position;

		if(!thisPlayer.GetComponent<NinjaController>().isInvisible)
		{
			// The player counts as seen within 3 units vertically and within myInfo.range
			// horizontally; within 2.2 units the boss stands still (speed 0) but keeps facing and
			// attacking.
			if(Mathf.Abs(playerPos.y - gameObject.transform.position.y) < 3)
			{
				if(Mathf.Abs(playerPos.x - gameObject.transform.position.x) < myInfo.range)
				{
					float speedMove = 0.5f;
					if(Mathf.Abs( playerPos.x - gameObject.transform.position.x) <= 2.2f)
					{
						speedMove = 0;
					}

					// It only follows a player it is already facing; a player behind it within
					// range leaves xDirection and playerDetected unchanged, so the patrol
					// continues until a flip turns it around.
					if(playerPos.x - gameObject.transform.position.x > 0 && facingRight == true)
					{
						CancelInvoke("moveChangeDirection");
						xDirection = speedMove;
						// attack runs only on first detection, so attackLoopRain is not restarted
						// every second.
						if(!playerDetected)
						{
							attack();
							playerDetected = true;
						}
					}
					else if(playerPos.x - gameObject.transform.position.x < 0 && facingRight == false)
					{
						CancelInvoke("moveChangeDirection");
						xDirection = -speedMove;
						if(!playerDetected)
						{
							attack();
							playerDetected = true;
						}
					}
				}
				else
				{
					// On losing the player, it returns to patrol and stops attacking once.
					if(playerDetected)
					{
						playerDetected = false;
						moveGuard();
						stopattack();
					}
				}

			}
			else
			{
				if(playerDetected)
				{
					playerDetected = false;
					moveGuard();
					stopattack();
				}
			}
		}
		else
		{
			if(playerDetected)
			{
				playerDetected = false;
				moveGuard();
				stopattack();
			}
		}
		// Reached on every path except the dead-player exit, which keeps the scan running.
		Invoke("findPlayer",1);
	}

	private void moveGuard()
	{
		if(facingRight)
		{
			xDirection = 0.5f;
		}
		else
		{
			xDirection = -0.5f;
		}
		// Cancelling first keeps only one pending direction flip.
		CancelInvoke("moveChangeDirection");
		Invoke("moveChangeDirection",3);
	}

	private void moveChangeDirection()
	{
		xDirection = xDirection * -1;
		Invoke("moveChangeDirection",3);
	}

	public void checkGroundOut()
	{
		if(myGround == null)
		{
			return;
		}

		if(xMax == 0)
		{
			// xMax is half the ground's width minus the boss's full width; for example, ground 10
			// wide and a boss 1 wide give 4, so the boss turns beyond ground center ±4.
			xMax = myGround.GetComponent<Renderer>().bounds.size.x/2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}

		if(xDirection >0)
		{
			Vector3 pos = gameObject.transform.position;
			if(pos.x > myGround.transform.position.x + xMax)
			{
				CancelInvoke("moveChangeDirection");
				xDirection = xDirection * -1;
				// After an edge turn, the next scheduled flip waits myInfo.guardTime instead of 3
				// s.
				Invoke("moveChangeDirection",myInfo.guardTime);
			}
		}
		if(xDirection <0)
		{
			Vector3 pos = gameObject.transform.position;
			if(pos.x < myGround.transform.position.x - xMax)
			{
				CancelInvoke("moveChangeDirection");
				xDirection = xDirection * -1;
				Invoke("moveChangeDirection",myInfo.guardTime);
			}
		}
	}

	void FixedUpdate () 
	{
		float h = xDirection;
		if(isDead)
		{
			return;
		}
		// Moves by translating the transform; at xDirection 0.5 that is 1 unit per second on the
		// ground and 1.2 in the air.
		Vector3 moveDir = new Vector3(h * 2 * Time.deltaTime, 0, 0);
		if(grounded)
		{
			transform.position = transform.position + moveDir;
		}
		else
		{
			transform.position = transform.position + moveDir * 1.2f;
		}

		if(grounded)
		{
			if(h == 0)
			{
				if(animLeg.GetBool("IsRunning"))
				{
					animLeg.SetBool("IsRunning",false);
				}
			}
			else
			{
				if(!animLeg.GetBool("IsRunning"))
				{
					animLeg.SetBool("IsRunning",true);
				}
			}
		}
		else
		{
			animLeg.SetBool("IsRunning",false);
		}


		// Facing follows the sign of h; at 0, facing is left as it is.
		if(h > 0 && !facingRight)
		{
			Flip ();
		}
		else if (h < 0 && facingRight)
		{
			Flip();
		}
		checkGroundOut();
	}

	void updateStat()
	{

	}
	
	void checkGround(){
		if(grounded)
		{
			jumpTime = 0;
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
		if(!facingRight)
		{
			// The hp bar's x scale and position are rewritten on each turn: negated scale and x
			// 0.82 when facing left, scale 4.68 and x -0.66 when facing right.
			Vector3 hpScale = hpBar.transform.localScale;
			hpScale.x = hpScale.x * -1;
			hpBar.transform.localScale = hpScale;
			Vector3 hpPos = hpBar.transform.localPosition;
			hpPos.x = 0.82f;
			hpBar.transform.localPosition = hpPos;
		}
		else
		{
			Vector3 hpScale = hpBar.transform.localScale;
			hpScale.x = 4.68f;
			hpBar.transform.localScale = hpScale;
			Vector3 hpPos = hpBar.transform.localPosition;
			hpPos.x = -0.66f;
			hpBar.transform.localPosition = hpPos;
		}
	}

	public void takeDamage(int damage)
	{
		if (!takeDamageEnable)
		{
			return;
		}
		
		if(isDead)
		{
			return;
		}
		// Hits on the shield do no damage and do not count toward damageStack.
		if(gameObject.GetComponent<BossShieldController>().isShield)
		{
			return;
		}
		damageStack++;
		animHead.SetTrigger ("TakeDamage");
		// Gives 0.2 s of invulnerability after each hit.
		takeDamageEnable = false;
		Invoke("takeDamageEnableReset", 0.2f);
		hp = hp - damage;
		// Clamping to 0 gives the hp bar a non-negative value and makes the hp == 0 death check
		// match any overkill.
		if(hp <= 0)
		{
			hp = 0;
		}
		hpBar.GetComponent<EnemyHpController>().updateHp(hp, maxhp);
		if(hp == 0)
		{
			die();
			return;
		}

		// Every fifth hit that does not kill plays the sound, if present, and raises the shield
		// toward the current facing.
		if(damageStack >= 5)
		{
			if(gameObject.GetComponent<AudioSource>())
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
			gameObject.GetComponent<BossShieldController>().activeShield(facingRight);
			damageStack = 0;
		}
	}

	public void takeDamageEnableReset()
	{
		takeDamageEnable = true;
	}

	public void die()
	{
		Destroy(hpBar);
		animHandSword.SetBool("Attack",false);
		Destroy(sword);
		animLeg.Stop ();
		isDead = true;
		// Also cancels any pending takeDamageEnableReset, findPlayer and patrol flips.
		CancelInvoke();
		gameObject.GetComponent<BossDieController>().dieAnimation(5);
	}

	public void remove()
	{
		Destroy(gameObject);
	}

	void OnBecameInvisible() 
	{
		Debug.Log("Became invisible");
		// The sound plays only while the boss is on screen.
		if(gameObject.GetComponent<AudioSource>())
		{
			gameObject.GetComponent<AudioSource>().Stop();
		}
	}

	void OnBecameVisible() {
		
		if(gameObject.GetComponent<AudioSource>())
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
		
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.tag == "Shuriken")
		{
			takeDamage(other.GetComponent<ShurikenController>().damage);
		}

		if(other.tag == "Player Blade")
		{
			// bladeOne keeps the first blade that hit; that object never deals damage again, while
			// any other blade deals damage on each entry.
			if(bladeOne == null)
			{
				takeDamage(other.GetComponent<BladeController>().damage);
				bladeOne = other.gameObject;
			}
			else
			{
				if(bladeOne != other.gameObject)
				{
					takeDamage(other.GetComponent<BladeController>().damage);
				}
			}
		}
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if(coll.gameObject.tag == "CanBeGround")
		{
			// A surface tagged CanBeGround becomes the patrol surface used by checkGroundOut's
			// edge limits.
			myGround = coll.gameObject;
			xMax = 0; // measured again on this ground
		}
	}
}
