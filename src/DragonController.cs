/*
 * Runs a flying enemy that bobs up and down, patrols sideways, and fires its weapon on a repeating
 * timer while the player is near. Its stats, and the weapon type it passes to its weapon, depend
 * on the object's tag. Self-rescheduling Invoke timers do the work: flyUp flips the vertical speed
 * every 2 s, moveChangeDirection flips the patrol every 5 s, findPlayer rechecks the player every
 * second, and shot fires every 1.5 s once attack starts it. Update moves the transform at these
 * speeds each frame, and on death die notifies bossGround, spawns an explosion and, 0.1 s later,
 * scatters debris as remove destroys the object.
 */
using UnityEngine;

public class DragonController : MonoBehaviour {
	//hp
	public GameObject hpBar;
	public GameObject gameControl;
	public bool facingRight = false;
	/// <summary>
	/// Vertical speed in units per second; flyUp negates it every 2 s.
	/// </summary>
	public float ySpeed;
	public float xDirection = 0f;

	public int maxhp = 2;
	public int hp = 2;
	public float xMax = 0f;
	public bool takeDamageEnable = true;
	public bool isDead = false;
	public bool playerDetected = false;

	public GameObject myGround;
	public GameObject bladeOne;

	public GameObject destroyPrefab;
	public GameObject explosePrefab;

	public GameObject weapon;
	public ObjectInfo myInfo;

	public GameObject player;
	public int dragonType;
	public bool nearPlayer;
	/// <summary>
	/// Counts every call to takeDamage, including hits the guards then ignore.
	/// </summary>
	public int takeDamageStack=0;
	public GameObject bossGround;
	// Use this for initialization
	void Start () {
		nearPlayer = false;
		gameControl = GameObject.FindGameObjectWithTag("GameControl");
		xDirection=0;
		ySpeed=0.3f;
		// Bobbing: at 0.3 units per second for 2 s, the dragon rises 0.6 units, then sinks 0.6.
		Invoke("flyUp",2);
		isDead = false;
		playerInitStat();
		moveGuard();
		startFindPlayer();
		takeDamageStack = 0;
		
	}
	public void playerInitStat()
	{
		facingRight = false;
		int level  = gameControl.GetComponent<GameNinjaController>().thisLevel;

		// The tag picks both the stats record id and the type code handed to the weapon.
		if(gameObject.tag=="Enemy_Dragon_Fire")
		{
			myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(201,level);
			dragonType = 2;
		}
		else if(gameObject.tag=="Enemy_Dragon_Poison")
		{
			myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(202,level);
			dragonType = 4;
		}
		else if(gameObject.tag=="Enemy_Dragon_Ice")
		{
			myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(203,level);
			dragonType = 7;
		}
		else if(gameObject.tag=="Enemy_Dragon_Earth")
		{
			myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(200,level);
			dragonType = 1;
		}
		else if(gameObject.tag=="Enemy_Dragon_Lightning")
		{
			myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(204,level);
			dragonType = 5;
		}

		maxhp = myInfo.hp;
		hp = maxhp;	
		takeDamageEnable = true;
		weapon.GetComponent<DragonWeaponController>().type = dragonType;
		weapon.GetComponent<DragonWeaponController>().damage=myInfo.damage;
	}

	public void flyUp()
	{
		ySpeed=ySpeed*-1;
		Invoke("flyUp",2);
	}

	void OnBecameInvisible() {
        Debug.Log("Became invisible");
        if(gameObject.GetComponent<AudioSource>()){
        gameObject.GetComponent<AudioSource>().Stop();
        }
    }
    void OnBecameVisible() {
        if(gameObject.GetComponent<AudioSource>()){
        gameObject.GetComponent<AudioSource>().Play();
        }
    }

	// Update is called once per frame
	void Update () {
		// The object moves every frame at xDirection horizontally and ySpeed vertically, in units
		// per second.
		Vector3 temp = new Vector3(xDirection*Time.deltaTime,ySpeed*Time.deltaTime,0);
		transform.position += temp;
		// Here facingRight follows the direction of movement, since a flip happens when the dragon
		// moves against the way it faces.
		float h = xDirection;
		// If the input is moving the player right and the player is facing left...
		if (h > 0 && !facingRight)
			// ... flip the player.
			Flip();
		// Otherwise if the input is moving the player left and the player is facing right...
		else if (h < 0 && facingRight)
			// ... flip the player.
			Flip();
		
		transform.Rotate(0,0,0);

		checkGroundOut();
	}
	private void Flip()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;

		// Besides adjusting the hp bar, each flip shifts the whole dragon 1.2 units toward its new
		// facing side: +1.2 when it turns right, -1.2 when it turns left.
		if(facingRight)
		{
			Vector3 tempScaleHp = hpBar.transform.localScale;
			tempScaleHp.x*=-1;
			hpBar.transform.localScale = tempScaleHp;
			Vector3 tempPosHp = hpBar.transform.localPosition;
			tempPosHp.x=1.4f;
			hpBar.transform.localPosition = tempPosHp; 
			Vector3 tempGamePos = gameObject.transform.position;
			tempGamePos.x +=1.2f;
			gameObject.transform.position = tempGamePos;
		}
		else
		{
			Vector3 tempScaleHp = hpBar.transform.localScale;
			tempScaleHp.x=5.6f;
			hpBar.transform.localScale = tempScaleHp;
			Vector3 tempPosHp = hpBar.transform.localPosition;
			tempPosHp.x=-0.25f;
			hpBar.transform.localPosition = tempPosHp; 
			Vector3 tempGamePos = gameObject.transform.position;
			tempGamePos.x -=1.2f;
			gameObject.transform.position = tempGamePos;
		}

	}

	public void shot(){
		//not shot when death
		if(isDead)
		{
			return;
		}

		// Fires once, then schedules the next shot in 1.5 s; the loop runs until stopattack, a
		// full CancelInvoke or death ends it.
		weapon.GetComponent<DragonWeaponController>().shot(facingRight);
		Invoke("shot",1.5f);
	}
	public void attack(){
		// The first shot comes after 0.1 s; findPlayer calls this only when the player is first
		// detected, so one shot loop runs at a time.
		Invoke("shot",0.1f);
	}
	
	public void attackUltimate()
	{
		if(isDead)
		{
			return;
		}
	}
	public void stopattack(){
		CancelInvoke("shot");
	}
	public void startFindPlayer()
	{
		playerDetected=false;
		Invoke("findPlayer",0.25f);
	}
	public void findPlayer()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		if(player.GetComponent<NinjaController>().isDead)
		{
			// CancelInvoke also stops flyUp, and ySpeed 0.1 stays positive, so after the player
			// dies the dragon drifts upward at 0.1 units per second.
			CancelInvoke();
			stopattack();
			xDirection=0f;
			ySpeed=0.1f;
			return;
		}
		Vector3 target = player.transform.position;
		if(!player.GetComponent<NinjaController>().isInvisible)
		{
			// Fixed detection window: less than 3.5 units vertically and 7 horizontally, whatever
			// the record's range.
			if(Mathf.Abs(target.y - gameObject.transform.position.y) < 3.5f)
			{
				if(Mathf.Abs(target.x - gameObject.transform.position.x) < 7)
				{
					// Chase speed is 0.2, but 0 within 1.5 units or once already detected; a
					// detected dragon also turns to face the player, so it hovers in place and
					// shoots toward them.
					float clampX = 0.2f;
					if(Mathf.Abs(target.x - gameObject.transform.position.x)<=1.5f)
					{
						clampX=0.0f;
					}
					if(playerDetected)
					{
						clampX=0.0f;
						
						if(target.x - transform.position.x >0&&!facingRight)
						{
							Flip();
						}
						if(target.x - transform.position.x <0&&facingRight)
						{
							Flip();
						}
					

				}
					if(target.x - transform.position.x >0)
					{
						CancelInvoke("moveChangeDirection");
						xDirection = clampX;
						
							if(!playerDetected)
							{
								attack();
								playerDetected=true;
							}
					}
					else if(target.x - transform.position.x <0)
					{
						
						CancelInvoke("moveChangeDirection");
						xDirection = -clampX;

							if(!playerDetected)
							{
								attack();
								playerDetected=true;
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

	public void checkGroundOut()
	{
		if(myGround==null)
		{
			return;
		}
		if(xMax==0f)
		{
			// Edge turning only happens once myGround is set; the bound is half the platform width
			// minus the dragon's full width.
			xMax = myGround.GetComponent<Renderer>().bounds.size.x/2 - gameObject.GetComponent<Renderer>().bounds.size.x;
		}
		if(xDirection>0)
		{
			Vector3 temp = gameObject.transform.position;
			if(temp.x > myGround.transform.position.x + xMax)
			{
				
				CancelInvoke("moveChangeDirection");
				xDirection = xDirection*-1;
				// The edge turn reschedules with myInfo.guardTime, so the next reversal comes
				// after guardTime and later ones every 5 s.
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
	private void moveGuard()
	{
		// The patrol starts rightward at 0.5 units per second and reverses on a fixed 5 s timer.
		xDirection = 0.5f;
		CancelInvoke("moveChangeDirection");
		Invoke("moveChangeDirection",5);
	}
	private void moveChangeDirection()
	{
		xDirection = xDirection*-1;
		Invoke("moveChangeDirection",5);
	}

	public void takeDamage(int damage)
	{
		takeDamageStack++;
		Debug.Log("Take Damage");
		if(!takeDamageEnable)
		{
			return;
		}
		if(isDead)
		{
			return;
		}
		takeDamageEnable=false;
		// Opens a 0.1 s window in which further hits are ignored.
		Invoke("takeDamageEnableReset",0.1f);
		hp-=damage;
		if(hp<=0)
		{
			hp=0;
		}
		//hp Bar
		hpBar.GetComponent<EnemyHpController>().updateHp(hp,maxhp);
		if(hp==0)
		{
			die();
		}
	}
	public void takeDamageEnableReset()
	{
		takeDamageEnable=true;
	}

	public void die()
	{
		// bossGround must be assigned; it is told to enable its next block before the dragon is
		// destroyed.
		bossGround.GetComponent<BossGroundController>().enableNextBlock();

		GameObject expCore = (GameObject)Instantiate(explosePrefab,gameObject.transform.position,Quaternion.identity);
		expCore.GetComponent<ExploseLightController>().getTypeAndAnim(1);
		
		Destroy(hpBar);
		//animation
		isDead = true;
		// Stops the scan, bobbing, patrol and shot timers; the remove call scheduled just after is
		// the only timer left.
		CancelInvoke();
		Invoke("remove",0.1f);
	}
	public void remove()
	{
		// Unity destroys the object only at the end of the frame, so the loop below can still read
		// its position.
		Destroy(gameObject);
		// Runs 11 times (j from 0 to 10), spawning 11 debris pieces.
		for(int j=0;j<=10;j++)
		{
			// One random offset is added to both x and y, so each piece lands on the diagonal
			// through the centre.
			float tempRandomXY = UnityEngine.Random.Range(-0.8f,0.8f);
			Vector3 temp = new Vector3(gameObject.transform.position.x+tempRandomXY,gameObject.transform.position.y+tempRandomXY,gameObject.transform.position.z);
			GameObject destroyIns = (GameObject)Instantiate(destroyPrefab,temp,Quaternion.identity);
			//random scale
			float tempRandomSize = UnityEngine.Random.Range(0.2f,0.66f);
			destroyIns.transform.localScale = new Vector3(tempRandomSize,tempRandomSize,destroyIns.transform.localScale.z);
			// Each piece is pushed upward by 80 to 120 with a sideways push of -20 to 20.
			destroyIns.GetComponent<Rigidbody2D>().AddForce ( new Vector2 ( UnityEngine.Random.Range(-20f,20f),UnityEngine.Random.Range(80f,120f)) );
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
			//different blade object
			if(bladeOne==null)
			{
				takeDamage(other.GetComponent<BladeController>().damage);
				bladeOne=other.gameObject;
			}
			else if(bladeOne!=other.gameObject)
			{
				takeDamage(other.GetComponent<BladeController>().damage);
			}
			
		}
		
	}

}
