/*
 * Runs a ground-patrolling boss enemy that loads its stats from the game-control object, paces
 * back and forth on its platform, and stops to attack once the player comes into view. Once
 * started, two self-rescheduling timers drive it: findPlayer rechecks the player every second and
 * switches between chase and patrol, and moveChangeDirection reverses the patrol direction every
 * guardTime seconds. FixedUpdate moves the transform by xDirection each physics step and turns it
 * back at the platform edges through checkGroundOut. Damage passes through a short invulnerability
 * window and a shield that rises after repeated hits, and die cancels every pending timer.
 */
using UnityEngine;

public class DiabloController : MonoBehaviour {

	public float moveForce = 35f;
	public float maxSpeed = 4f;
	public float jumpForce = 520f;
	public bool facingRight = false;

	public bool jump = false;
	public int jumpTime = 0;

	private Transform groundCheck;
	private bool grounded = false;


	//sprite
	public GameObject gameControl;
	public GameObject player;
	public GameObject headSprite;
	public GameObject handSprite;
	public GameObject handLeftSprite;
	public GameObject legSprite;
	public GameObject weapon1;
	public GameObject weapon2;
	//hp
	public GameObject hpBar;
	public GameObject myGround;

	//animation
	private Animator animLeg;
	private Animator animHead;
	private Animator animHandSword;
	private Animator animHandLeftSword;

	/// <summary>
	/// Signed speed that FixedUpdate turns into movement: the sign gives the direction and 0 stands
	/// still.
	/// </summary>
	public float xDirection = 0f;
	public Rigidbody2D rigidBody;
	public int maxhp = 2;
	public int hp = 2;

	public bool takeDamageEnable = true;
	public bool isDead = false;
	public bool playerDetected = false;

	/// <summary>
	/// Distance the boss may stray from its platform's centre; 0 means it is not yet measured, so
	/// checkGroundOut measures it on its next call.
	/// </summary>
	public float xMax = 0f; 
	public ObjectInfo myInfo;

	/// <summary>
	/// Counts accepted hits since the shield last came up; takeDamage raises the shield and resets
	/// it at five.
	/// </summary>
	public int damageStack = 0;
	// Use this for initialization
	void Awake () {
		groundCheck = transform.Find("groundCheck");
		animHandSword = handSprite.GetComponent<Animator>();
		animHandLeftSword = handLeftSprite.GetComponent<Animator>();
		animLeg = legSprite.GetComponent<Animator>();
		animHead = headSprite.GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody2D>();
		rigidBody.freezeRotation = true;
	}

	void Start()
	{
		isDead=false;
		gameControl = GameObject.FindGameObjectWithTag("GameControl");
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		// gameControl is looked up first because playerInitStat reads it, and playerInitStat runs
		// before moveGuard because moveGuard reads myInfo.guardTime.
		playerInitStat();
		moveGuard();
		startFindPlayer();

	}
	public void playerInitStat()
	{
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		damageStack=0;
		int level = gameControl.GetComponent<GameNinjaController>().thisLevel;
		// Stats come from record 102 at the current level; hp starts full, and both weapons get
		// that damage, damage type 2 and a direction opposite to facingRight.
		myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(102,level);
		maxhp = myInfo.hp;
		hp = maxhp;	
		weapon1.GetComponent<BossWeaponController>().damage=myInfo.damage;
		weapon2.GetComponent<BossWeaponController>().damage=myInfo.damage;
		weapon1.GetComponent<BossWeaponController>().directionRight=!facingRight;
		weapon2.GetComponent<BossWeaponController>().directionRight=!facingRight;
		weapon1.GetComponent<BossWeaponController>().damageType=2;
		weapon2.GetComponent<BossWeaponController>().damageType=2;
		takeDamageEnable=true;
	}


	
	// Update is called once per frame
	void Update () {
		// Grounded when the line from the pivot to the groundCheck child touches the Ground layer;
		// checkGround then clears jumpTime.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		checkGround();

	}
	public void jumping()
	{
		if(isDead)
		{
			return;
		}
		jump=true;
	}

	public void shot(){
		

		if(isDead)
		{
			return;
		}
		animHandSword.SetBool("Attack",true);
		animHandLeftSword.SetBool("Attack",true);
		weapon1.GetComponent<BossWeaponController>().directionRight=!facingRight;
		weapon2.GetComponent<BossWeaponController>().directionRight=!facingRight;

	}

	public void attack(){
		 shot();
	}
	public void stopattack(){
		CancelInvoke("shot");
		animHandSword.SetBool("Attack",false);
		animHandLeftSword.SetBool("Attack",false);
	}
	public void startFindPlayer()
	{	
		playerDetected=false;
		// The first scan runs after 0.25 s; findPlayer schedules each later scan itself.
		Invoke("findPlayer",0.25f);
	}
	public void findPlayer()
	{
		GameObject play = GameObject.FindGameObjectWithTag("Player");
		// CancelInvoke with no arguments also drops the pending findPlayer and moveChangeDirection
		// calls, so once the player dies the boss stands still and stops scanning.
		if(play.GetComponent<NinjaController>().isDead)
		{
			CancelInvoke();
			stopattack();
			xDirection=0f;
			return;
		}
		Vector3 target = play.transform.position;
		if(!play.GetComponent<NinjaController>().isInvisible)
		{
			// The player must be less than 1 unit away vertically and closer than myInfo.range
			// horizontally.
			if(Mathf.Abs(target.y - gameObject.transform.position.y)<1 )
			{
				if(Mathf.Abs(target.x - gameObject.transform.position.x)<myInfo.range)
				{
					// Chase speed is 0.1, but 0 within 2 units or once already detected. Example:
					// undetected player 5 units to the right with range 8 gives xDirection 0.1, an
					// attack and playerDetected true; the next scan sets xDirection to 0.
					float clampX = 0.1f;
					if(Mathf.Abs(target.x - gameObject.transform.position.x)<=2)
					{
						clampX=0.0f;
					}
					if(playerDetected)
					{
						clampX=0.0f;
					}

					xDirection=clampX;
					if(target.x - transform.position.x >0)
					{
						// Stopping the patrol timer keeps a pending reversal from overriding the
						// direction just chosen toward the player.
						CancelInvoke("moveChangeDirection");
						xDirection =clampX;

							
							if(!playerDetected)
							{
								attack();
								playerDetected=true;
							}
					}
					else if(target.x - transform.position.x <0)
					{

						CancelInvoke("moveChangeDirection");
						xDirection =-clampX;
							
							if(!playerDetected)
							{
								attack();
								playerDetected=true;
							}
					}
				}
				else
				{
					// Losing the player resumes the patrol and lowers the swords, but only once
					// per loss because playerDetected is cleared.
					if(playerDetected)
					{
						playerDetected=false;
						moveGuard();
						stopattack();
					}
				}
			}
			else
			{
				if(playerDetected)
				{
					playerDetected=false;
					moveGuard();
					stopattack();
				}

			}

			
		}
		else
		{
			if(playerDetected)
			{
				playerDetected=false;
				moveGuard();
				stopattack();
			}
		}
		// Rescans every second until the player dies or die cancels all timers.
		Invoke("findPlayer",1);
	}


	private void moveGuard()
	{
		// The patrol starts rightward at 0.25 and reverses every guardTime seconds, because
		// moveChangeDirection schedules itself again.
		xDirection = 0.25f;
		CancelInvoke("moveChangeDirection");
		Invoke("moveChangeDirection",myInfo.guardTime);
	}
	private void moveChangeDirection()
	{
		xDirection = xDirection*-1;
		Invoke("moveChangeDirection",myInfo.guardTime);
	}

	public void checkGroundOut()
	{
		if(myGround==null)
		{
			return;
		}
		if(xMax==0f)
		{
			// Half the platform width minus the boss's full width. Example: platform 10 wide and
			// boss 1 wide give xMax 4, so on a platform centred at x 0 it turns at -4 and 4.
			xMax = myGround.GetComponent<Renderer>().bounds.size.x/2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}
		if(xDirection>0)
		{
			Vector3 temp = gameObject.transform.position;
			if(temp.x > myGround.transform.position.x + xMax)
			{

				// Restarting the timer gives the new direction a full guardTime before the next
				// timed reversal.
				CancelInvoke("moveChangeDirection");
				xDirection = xDirection*-1;
				Invoke("moveChangeDirection",myInfo.guardTime);
			}
		}
		if(xDirection<0)
		{
			Vector3 temp = gameObject.transform.position;
			if(temp.x < myGround.transform.position.x - xMax)
			{
				CancelInvoke("moveChangeDirection");
				xDirection = xDirection*-1;
				Invoke("moveChangeDirection",myInfo.guardTime);
			}
		}
	}

	void FixedUpdate()
	{


		float h = xDirection;
		if(isDead)
		{
			return;
		}
			// The transform is moved directly at 2 times xDirection units per second, 1.2 times
			// that while airborne: xDirection 0.25 gives 0.5 on the ground and 0.6 in the air.
			Vector3 temp = new Vector3(h*2*Time.deltaTime,0,0);
			if(grounded)
			{
				transform.position+= temp;
			}
			else
			{
				transform.position+= temp*1.2f;
			}

		// The leg animator is written, and the change logged, only when the running state actually
		// changes.
		if(h==0)
		{
			if(animLeg.GetBool("IsRunning"))
			{
				animLeg.SetBool("IsRunning",false);
				Debug.Log ("Idle");
			}
			
		}
		else if(!animLeg.GetBool("IsRunning"))
		{
				animLeg.SetBool("IsRunning",true);
				Debug.Log ("Running");
		}
	

		// Flips when moving right while facingRight is true, so facingRight ends up false while
		// the boss moves right; the weapons therefore get the negated value.
		if (h > 0 && facingRight)
			Flip();
		else if (h < 0 && !facingRight)
			Flip();
		// If the player should jump...
		if (jump)
		{
		}
		checkGroundOut();
	}

	void updateStat()
	{

	}
	

	private void checkGround()
	{
		if(grounded)
		{
			jumpTime=0;
		}
	}
	
	private void Flip()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		//hp flip
		if(!facingRight)
		{
			Vector3 tempScaleHp = hpBar.transform.localScale;
			tempScaleHp.x*=-1;
			hpBar.transform.localScale = tempScaleHp;
			Vector3 tempPosHp = hpBar.transform.localPosition;
			tempPosHp.x=2.2f;
			hpBar.transform.localPosition = tempPosHp; 
		}
		else
		{
			Vector3 tempScaleHp = hpBar.transform.localScale;
			tempScaleHp.x=8;
			hpBar.transform.localScale = tempScaleHp;
			Vector3 tempPosHp = hpBar.transform.localPosition;
			tempPosHp.x=-0.24f;
			hpBar.transform.localPosition = tempPosHp; 
		}
		weapon1.GetComponent<BossWeaponController>().directionRight=!facingRight;
		weapon2.GetComponent<BossWeaponController>().directionRight=!facingRight;
	}

	public void takeDamage(int damage)
	{
		// Hits are ignored during the invulnerability window, after death, and while the shield is
		// up.
		if(!takeDamageEnable)
		{
			return;
		}
		if(isDead)
		{
			return;
		}
		if(gameObject.GetComponent<BossShieldController>().isShield)
		{
			return;
		}
		damageStack++;
		animHead.SetTrigger("TakeDamage");

		// Opens a 0.2 s window in which further hits are ignored.
		takeDamageEnable=false;
		Invoke("takeDamageEnableReset",0.2f);
		// hp is clamped at 0 before the bar is updated, so the bar never receives a negative
		// value.
		hp-=damage;
		if(hp<=0)
		{
			hp=0;
		}
		//hp Bar
		hpBar.GetComponent<EnemyHpController>().updateHp(hp,maxhp);
		// A killing hit returns here, so it never raises the shield.
		if(hp==0)
		{
			die();
			return;
		}
		// Every fifth accepted hit that leaves the boss alive raises the shield: with hp 10 and
		// damage 1, the fifth hit takes hp to 5 and activates it.
		if(damageStack>=5)
		{
			gameObject.GetComponent<BossShieldController>().activeShield(facingRight);
			damageStack=0;
		}
	}
	public void takeDamageEnableReset()
	{
		takeDamageEnable=true;
	}

	public void die()
	{		

		Destroy(hpBar);
		//animation
		animLeg.Stop();
		animHandSword.Stop();
		animHandLeftSword.Stop();
		gameObject.GetComponent<Animator>().Stop();
		animHead.Stop();
		isDead = true;
		// This drops the findPlayer scan, the patrol reversal and any pending
		// takeDamageEnableReset, so takeDamageEnable stays false.
		CancelInvoke();
		gameObject.GetComponent<BossDieController>().dieAnimation(6);

	}
	public void remove()
	{
		Destroy(gameObject);
	}


	void OnBecameInvisible() {
        Debug.Log("Became invisible");
        // Sound plays only while a camera sees the renderer.
        if(gameObject.GetComponent<AudioSource>()){
        gameObject.GetComponent<AudioSource>().Stop();
        }
    }
    void OnBecameVisible() {
        if(gameObject.GetComponent<AudioSource>()){
        gameObject.GetComponent<AudioSource>().Play();
        }
    }
 


    void OnTriggerEnter2D(Collider2D other)
	{
		// Two separate checks, so a collider tagged as either kind deals its damage.
		if(other.tag == "Shuriken")
		{
			takeDamage(other.GetComponent<ShurikenController>().damage);
		}
		if(other.tag == "Player Blade")
		{
			takeDamage(other.GetComponent<BladeController>().damage);
		}
		
	}
	void OnCollisionEnter2D(Collision2D coll)
	{
		// Landing on a CanBeGround object makes it the platform that checkGroundOut bounds the
		// patrol to.
		if(coll.gameObject.tag=="CanBeGround")
		{
			myGround=coll.gameObject;
			xMax=0; // measured again on this ground
		}
	}

}
