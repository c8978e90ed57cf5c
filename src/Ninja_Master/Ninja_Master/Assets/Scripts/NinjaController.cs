/*
 * Drives the player character: public calls such as jumping, attack, shot and the spells set
 * movement intent (xDirection, jump) and timed flags, and FixedUpdate turns these into movement,
 * facing and jumps each physics step. Awake caches references and must run before Start, which
 * calls playerInitStat to load hp, mana and damage values from the DataMangerController's player
 * info. Every change to hp, mana, shurikens, keys or stars is passed to the GameNinjaController so
 * it can refresh its stats. Timed effects (invisibility, shield, freeze, frog, poison, hit
 * cooldown) are flags switched on by one method and off by another scheduled with Invoke, so they
 * share state with movement and the damage paths. Damage arrives through trigger and collision
 * callbacks keyed by tag; most of it goes through takeDamage, while freeze, poison and frog hits
 * change hp directly.
 */
using UnityEngine;

public class NinjaController : MonoBehaviour
{

	/// <summary>
	/// Flip toggles this together with the sign of the x scale, so it should only change through
	/// Flip or the flag and the sprite stop matching.
	/// </summary>
	[HideInInspector] public bool facingRight = true;			// For determining which way the player is currently facing.
	[HideInInspector] public bool jump;		// Condition for whether the player should jump.


	public float moveForce = 35;			// Amount of force added to move the player left and right.
	public float maxSpeed = 4f;				// The fastest the player can travel in the x axis.
	/// <summary>
	/// 0 on the ground (reset by checkGround), 1 after a ground jump, 2 after the air jump;
	/// FixedUpdate allows a jump in the air only while this is below 2.
	/// </summary>
	public int jumpTime;
	public float jumpForce = 530;

	/// <summary>
	/// The child named "groundCheck"; Update casts a line from the player's position to it against
	/// the Ground layer.
	/// </summary>
	private Transform groundCheck;			// A position marking where to check if the player is grounded.
	private bool grounded = false;			// Whether or not the player is grounded.

	public int maxhp = 10;
	public int hp = 10;
	public int maxMana = 10;
	public int mana = 10;
	public int shurikenLast = 10;

	public GameObject meleeAttack;
	public GameObject gameControl;
	public GameObject headSprite;
	public GameObject handSwordSprite, handShurikenSprite;
	public GameObject legSprite, bodySprite;
	public GameObject weapon;
	public GameObject sword;
	public GameObject shield;
	public GameObject frog;
	public GameObject iceIcon;
	public GameObject poisonIcon;
	private Animator animHandSword, animHandShuriken, animLeg, animHead;
	/// <summary>
	/// Horizontal intent set by callers and by attack (±0.5); FixedUpdate scales it by moveUnit and
	/// deltaTime, and enemy contact zeroes it when it points into the enemy.
	/// </summary>
	public float xDirection;
	public Rigidbody2D rigidBody;
	/// <summary>
	/// Speed in units per second; poisonEffect sets it to 2 while poisoned and back to 4 once the
	/// poison runs out.
	/// </summary>
	public float moveUnit;
	public int keyget;

	/// <summary>
	/// Cleared for 0.25 seconds after each hit, so takeDamage ignores further hits in that window.
	/// </summary>
	public bool takeDamageEnable;
	public bool isDead;
	public bool isAttacking;
	public bool isInvisible;
	public bool isShield;
	/// <summary>
	/// Blocks actions and horizontal movement; set by both frog and freeze, and each end method
	/// recomputes it from the other effect so one ending does not lift the other.
	/// </summary>
	public bool beCameFrog;
	public bool isFreezze;
	public bool isPoisoning;
	/// <summary>
	/// poisonStack is the number of one-second ticks left; poisonLevel is the hp lost per tick,
	/// raised when poison lands while the player is still poisoned.
	/// </summary>
	public int poisonStack, poisonLevel;
	public int starCollect;

	/// <summary>
	/// Last dragon ball that hit, so the same ball entering the trigger again does no second
	/// damage.
	/// </summary>
	public GameObject dragonBallTake;
	public PlayerInfo myInfo;

	/// <summary>
	/// Caches animators and the rigidbody before Start runs playerInitStat, which depends on them.
	/// </summary>
	void Awake(){
		// Setting up references.
		groundCheck = transform.Find("groundCheck");
		animHandSword = handSwordSprite.GetComponent<Animator>();
		animHandShuriken = handShurikenSprite.GetComponent<Animator>();
		animLeg = legSprite.GetComponent<Animator>();
		animHead = headSprite.GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody2D>();
		// Keeps physics from tipping the body; die sets the rotation directly instead.
		rigidBody.freezeRotation = true;
		shield.SetActive (false);
	}
	// Use this for initialization
	void Start () {
		isDead = false;
		moveUnit = 4f;
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		playerInitStat ();
		frog.SetActive (false);
	}
	/// <summary>
	/// Resets every stat and flag from the player info and starts the poison tick chain; it can be
	/// called again to restart the player with full hp and mana.
	/// </summary>
	public void playerInitStat(){
		myInfo = gameControl.GetComponent<DataMangerController>().getPlayerInfo();
		moveForce = 50f;
		maxSpeed = 4f;
		jumpForce = 520f;
		shurikenLast = 10;
		maxhp = myInfo.hp;
		hp = maxhp;
		maxMana = myInfo.mana;
		mana = maxMana;
		takeDamageEnable = true;
		isAttacking = false;
		beCameFrog = false;
		isFreezze = false;
		isPoisoning = false;
		poisonStack = 0;
		poisonLevel = 1;
		starCollect = gameControl.GetComponent<GameNinjaController> ().mystar;
		iceIcon.SetActive (false);
		poisonIcon.SetActive (false);
		// With poisonStack at 0 this hides the poison icon and reschedules itself one second
		// later, starting the repeating poison tick.
		poisonEffect ();
		meleeAttack.GetComponent<MeleeAttackController> ().isPlayer = true;
		meleeAttack.GetComponent<MeleeAttackController> ().damage = myInfo.damageMelee;
		// Shuriken damage is a third of melee damage rounded down: damageMelee 10 gives 3.
		weapon.GetComponent<WeaponController>().shurikenDamage = Mathf.FloorToInt(myInfo.damageMelee/3f);
		weapon.GetComponent<WeaponController>().blastDamage = myInfo.damageBlast;
		gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
	}
	// Update is called once per frame
	void Update () {
		// 1 shifted left by the Ground layer index builds a mask that hits only that layer.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
		checkGround ();
	}
	/// <summary>
	/// Leg animation only changes on the ground; in the air FixedUpdate holds IsRunning false.
	/// </summary>
	public void moveAnim(bool isMoving){
		if (grounded)
			animLeg.SetBool ("IsRunning", isMoving);
	}
	/// <summary>
	/// Only records the request; FixedUpdate consumes it and decides between ground jump, air jump
	/// or discarding it.
	/// </summary>
	public void jumping(){
		if (beCameFrog)
			return;
		if (isDead)
			return;
		jump = true;
	}
	/// <summary>
	/// One poison tick per second: example, poisonStack 5 and poisonLevel 2 take 2 hp on each of
	/// five ticks (10 hp) at half speed, then the level resets to 1 and speed returns to 4. On
	/// death it returns before rescheduling, so the chain stops.
	/// </summary>
	public void poisonEffect(){
		if (isDead)
			return;
		if (poisonStack > 0) {
			poisonStack--;
			hp = hp - poisonLevel;
			gameControl.GetComponent<GameNinjaController> ().showMautruPlayer (poisonLevel);
			if(hp <= 0){
				hp = 0;
				die(facingRight);
			}
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			poisonIcon.SetActive (true);
			moveUnit = 2f;
		} 
		else {
			poisonLevel = 1;
			poisonIcon.SetActive (false);
			moveUnit = 4f;
		}
		Invoke ("poisonEffect", 1.0f);
	}
	/// <summary>
	/// Sets beCameFrog so every action and horizontal movement are blocked for 1.5 seconds while
	/// the ice icon shows.
	/// </summary>
	public void beFreezze(){
		beCameFrog = true;
		isFreezze = true;
		iceIcon.SetActive (true);
		Invoke ("freezzeEnd", 1.5f);
	}
	public void freezzeEnd(){
		isFreezze = false;
		// If the frog effect is still running the player stays blocked until beFrogEnd.
		beCameFrog = frog.activeSelf; // still a frog
		iceIcon.SetActive (false);
	}
	/// <summary>
	/// Hides the ninja's sprites with alpha 0 and shows the frog object for 2.5 seconds, blocking
	/// actions through beCameFrog.
	/// </summary>
	public void beFrog(){
		beCameFrog = true;
		Color invisibleColor = new Color(1,1,1,0);
		headSprite.GetComponent<Renderer> ().material.color = invisibleColor;
		legSprite.GetComponent<Renderer> ().material.color = invisibleColor;
		animHandShuriken.GetComponent <Renderer>().material.color = invisibleColor;
		animHandSword.GetComponent <Renderer>().material.color = invisibleColor;
		bodySprite.GetComponent <Renderer>().material.color = invisibleColor;
		sword.GetComponent <Renderer>().material.color = invisibleColor;
		frog.SetActive (true);
		Invoke ("beFrogEnd", 2.5f);
	}
	public void beFrogEnd(){
		// If a freeze is still running the player stays blocked until freezzeEnd.
		beCameFrog = isFreezze; // still frozen
		Color normalColor = new Color (1, 1, 1, 1);
		headSprite.GetComponent<Renderer> ().material.color = normalColor;
		legSprite.GetComponent<Renderer> ().material.color = normalColor;
		animHandShuriken.GetComponent <Renderer>().material.color = normalColor;
		animHandSword.GetComponent <Renderer>().material.color = normalColor;
		bodySprite.GetComponent <Renderer>().material.color = normalColor;
		sword.GetComponent <Renderer>().material.color = normalColor;
		frog.SetActive (false);
	}
	/// <summary>
	/// Costs 3 mana and needs at least 3; CancelInvoke before Invoke makes a recast restart the
	/// timer instead of ending early on the previous cast's schedule.
	/// </summary>
	public void goInvisible(){
		if (beCameFrog)
			return;
		if (mana < 3)
			return;
		if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
			GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playMagicSound();
		}
		isInvisible = true;
		Debug.Log ("Go invisible");
		// Alpha 0.3 makes the sprites translucent rather than fully hidden as in beFrog.
		Color invisibleColor = new Color(1,1,1,0.3f);
		headSprite.GetComponent<Renderer> ().material.color = invisibleColor;
		legSprite.GetComponent<Renderer> ().material.color = invisibleColor;
		animHandShuriken.GetComponent <Renderer>().material.color = invisibleColor;
		animHandSword.GetComponent <Renderer>().material.color = invisibleColor;
		bodySprite.GetComponent <Renderer>().material.color = invisibleColor;
		sword.GetComponent <Renderer>().material.color = invisibleColor;
		CancelInvoke ("endInvisible");
		// Lasts myInfo.invisibleTime seconds.
		Invoke ("endInvisible", myInfo.invisibleTime);
		mana = mana -3;
		gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
	}
	public void endInvisible(){
		isInvisible = false;
		Color normalColor = new Color (1, 1, 1, 1);
		headSprite.GetComponent<Renderer> ().material.color = normalColor;
		legSprite.GetComponent<Renderer> ().material.color = normalColor;
		animHandShuriken.GetComponent <Renderer>().material.color = normalColor;
		animHandSword.GetComponent <Renderer>().material.color = normalColor;
		bodySprite.GetComponent <Renderer>().material.color = normalColor;
		sword.GetComponent <Renderer>().material.color = normalColor;
	}
	/// <summary>
	/// Costs 3 mana; while isShield is true takeDamage returns at once and most trigger hits are
	/// skipped.
	/// </summary>
	public void goShield(){
		if (beCameFrog)
			return;
		if (mana < 3)
			return;
		if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
			GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playMagicSound();
		}
		// With the stack at 0 the next poison tick resets the level to 1, hides the icon and
		// restores speed.
		poisonStack = 0; //clear poison
		isShield = true;
		shield.SetActive (true);
		CancelInvoke ("endShield");
		Invoke ("endShield", myInfo.shieldTime);
		mana = mana -3;
		gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
		gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (1, gameObject.transform.position);
	}
	public void endShield(){
		isShield = false;
		shield.SetActive (false);
	}

	/// <summary>
	/// Costs 5 mana and needs at least 5; the sword animation, blast effect and projectile fire in
	/// the facing direction.
	/// </summary>
	public void airBlade(){
		if (beCameFrog)
			return;
		if (isDead)
			return;
		if (mana < 5)
			return;
		if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
			GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playMagicSound();
		}
		animHandSword.SetTrigger ("Attack");
		sword.GetComponent<SwordController> ().goBlast ();
		WeaponController weaponController = weapon.GetComponent<WeaponController> ();
		weaponController.blade (facingRight);
		mana = mana - 5;
		gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
	}
	/// <summary>
	/// Uses the shuriken count instead of mana and refuses at 0.
	/// </summary>
	public void shot(){
		if (beCameFrog)
			return;
		if (isDead)
			return;
		if (shurikenLast <= 0)
			return;
		animHandShuriken.SetTrigger ("Attack");
		WeaponController weaponController = weapon.GetComponent<WeaponController> ();
		weaponController.shot (facingRight);
		shurikenLast--;
		gameControl.GetComponent<GameNinjaController> ().updateShuriken ();
		if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
			GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playShurkikenSound();
		}
	}
	/// <summary>
	/// Melee swing; xDirection is read before it is overwritten, so only a swing started while
	/// standing still schedules stopAttack after 0.4 seconds. The swing then sets xDirection to
	/// ±0.5, a forward step at 2 units per second with moveUnit 4.
	/// </summary>
	public void attack(){
		if (beCameFrog)
			return;
		animHandSword.SetTrigger ("Attack");
		if (xDirection == 0) {
			Invoke ("stopAttack", 0.4f);
		}
		isAttacking = true;
		meleeAttack.GetComponent<MeleeAttackController> ().startAttact ();
		if (facingRight) {
			// A small push of 0.2 × moveForce: 10 with moveForce 50.
			GetComponent<Rigidbody2D>().AddForce (Vector2.right * moveForce * 0.2f);
			xDirection = 0.5f;
		} else {
			GetComponent<Rigidbody2D>().AddForce (Vector2.left * moveForce * 0.2f);
			xDirection = -0.5f;
		}
		if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
			GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playChemSound();
		}
	}
	/// <summary>
	/// Zeroing xDirection also stops the forward step that attack started.
	/// </summary>
	public void stopAttack(){
		isAttacking = false;
		sword.GetComponent<SwordController> ().endAttack ();
		xDirection = 0;
	}
	/// <summary>
	/// Moves by shifting the transform rather than through velocity; example, direction 1, moveUnit
	/// 4 and a 0.02 second step give 0.08 units on the ground and 0.096 in the air (×1.2).
	/// </summary>
	void FixedUpdate ()
	{
		float direction = xDirection;
		// Frog or freeze stops horizontal movement but not a jump already requested.
		if (beCameFrog)
			direction = 0;
		// Returning here also skips facing and jump handling once dead.
		if (isDead)
			return;
		Vector3 move = new Vector3 (direction * moveUnit * Time.deltaTime,0 , 0);
		if (grounded) {
			transform.position = transform. position + move;
		} else {
			transform.position = transform. position + (move * 1.2f);
		}
		// Set animation
		if (grounded) {
			// Sets the IsRunning parameter only when its value needs to change.
			if (direction == 0) {
				if (animLeg.GetBool ("IsRunning")) {
					animLeg.SetBool ("IsRunning", false);
				}
			} else {
				if (!animLeg.GetBool ("IsRunning")) {
					animLeg.SetBool ("IsRunning", true);
				}
			}
		} else {
			animLeg.SetBool ("IsRunning", false);
		}
		// Flip if the player is moving in the opposite direction.
		if (direction > 0 && !facingRight)
			// ... Call the Flip function.
			Flip ();
		else if (direction < 0 && facingRight)
			// ... Call the Flip function.
			Flip ();
		// If the player should jump...
		if (jump) {
			// Ground jump: a 520 upward force with the default jumpForce, and jumpTime becomes 1
			// so one air jump remains.
			if (grounded) {
				animLeg.SetBool ("IsJumping", true);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,jumpForce));
				if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
					GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playJumpSound ();
				}
				jump = false;
				jumpTime = 1;
			} else if (jumpTime < 2) {
				animLeg.SetBool ("IsJumping", true);
				// Zeroing vertical velocity first makes the air jump the same height whether
				// rising or falling; its force is 1.1 × 520 = 572.
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,0);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce * 1.1f));
				if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
					GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playJumpSound ();
				}
				jump = false;
				jumpTime = 2;
			} else {
				// A third press is dropped so it is not kept and fired on landing.
				jump = false;
			}
		}
	}
	void updateStat(){
	}
	/// <summary>
	/// Runs each Update right after the linecast, restoring the air jump and ending the jump
	/// animation on contact.
	/// </summary>
	void checkGround(){
		if (grounded) {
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
		// Negating x scale mirrors the whole body, children included.
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	/// <summary>
	/// Ignored during the hit cooldown, after death or under the shield; toRight true means the
	/// source is to the right, so the push goes left.
	/// </summary>
	public void takeDamage(int damage, bool toRight){
		if (!takeDamageEnable)
			return;
		if (isDead)
			return;
		if (isShield)
			return;
		// Push strength is 10 plus damage, capped at 5, then scaled by moveForce: with moveForce
		// 50 the push is 250.
		float pushForce = 10f + damage;
		if (pushForce > 5f)
			pushForce = 5f;
		takeDamageEnable = false;
		Invoke ("takeDamageEnableReset", 0.25f);
		if (toRight) {
			GetComponent<Rigidbody2D>().AddForce(Vector2.left * pushForce * moveForce);
		} else {
			GetComponent<Rigidbody2D>().AddForce(Vector2.left * (-1 * pushForce) * moveForce);
		}

		animHead.SetTrigger ("TakeDamage");
		hp = hp - damage;
		if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
			GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playTakeDamageSound ();
		}
		// hp is clamped to 0 first, so the exact check below triggers death.
		if (hp <= 0)
			hp = 0;
		GameNinjaController g = gameControl.GetComponent<GameNinjaController> ();
		g.showMautruPlayer (damage);
		g.updatePlayerStat ();
		if (hp == 0) {
			die(toRight);
		}
	}
	/// <summary>
	/// Ends the 0.25 second cooldown started in takeDamage and returns the head to idle.
	/// </summary>
	public void takeDamageEnableReset(){
		takeDamageEnable = true;
		animHead.SetBool ("Idle", true);
	}
	/// <summary>
	/// Sets isDead first so the action, movement and damage methods stop; frog and freeze are ended
	/// at once so sprites reappear and flags clear.
	/// </summary>
	public void die(bool direction){
		isDead = true;
		if (beCameFrog) {
			CancelInvoke ("beFrogEnd");
			beFrogEnd ();
		}
		if (isFreezze) {
			freezzeEnd();
		}
		// Knockback away from the source at 3 × moveForce (150 with moveForce 50), then the body
		// is rotated 90 degrees toward its facing.
		if (direction) {
			GetComponent<Rigidbody2D>().AddForce (Vector2.left * 3f * moveForce);
		} else {
			GetComponent<Rigidbody2D>().AddForce (Vector2.left * (-3f) * moveForce);
		}
		if (facingRight) {
			transform.localEulerAngles = new Vector3 (0, 0, 90);
		} else {
			transform.localEulerAngles = new Vector3 (0, 0, -90);
		}
		// Dead animation
		animHead.SetBool ("Dead", true);
		animLeg.Stop ();
		// The game controller is told of the loss two seconds later, leaving time for the death
		// animation.
		Invoke ("gameOver", 2.0f);

	}
	public void gameOver(){
		GameNinjaController gameController = gameControl.GetComponent<GameNinjaController> ();
		gameController.gameOver (false);
	}
	/// <summary>
	/// Each tag check is independent; pickups are skipped once their hasEat flag is set so one item
	/// is not counted twice.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Coin" && !other.GetComponent<CoinController>().hasEat) {
			gameControl.GetComponent<GameNinjaController> ().takeCoin ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playcoinSound ();
			}
		}
		if (other.tag == "StarItem" && !other.GetComponent<StarItemController>().hasEat) {
			// starCollect starts from the controller's mystar in playerInitStat and the new total
			// is sent back.
			starCollect++;
			gameControl.GetComponent<GameNinjaController> ().updateStar (starCollect);
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playWinSound ();
			}
			gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (1, gameObject.transform.position);
		}
		if (other.tag == "ItemKey" && !other.GetComponent<KeyItemController>().hasEat) {
			keyget++;
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playWinSound ();
			}
			gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (1, gameObject.transform.position);
		}
		if (other.tag == "ShurikenPack" && !other.GetComponent<ShurikenPackController>().hasEat) {
			// Adds 3 shurikens with no upper limit.
			shurikenLast += 3;
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playHealingSound ();
			}
		}
		if (other.tag == "HealingPotion" && !other.GetComponent<HealingPotionController>().hasEat) {
			hp = maxhp;
			gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (2, gameObject.transform.position);
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playHealingSound ();
			}
		}
		if (other.tag == "ManaPotion" && !other.GetComponent<ManaPotionController>().hasEat) {
			mana = maxMana;
			gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (3, gameObject.transform.position);
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playHealingSound ();
			}
		}
		if (other.tag == "Dont_touch" && !isShield) {
			// Damage grows with level: 3 + floor(level / 5), so level 12 deals 5.
			int damage = 3 + Mathf.FloorToInt(gameControl.GetComponent<GameNinjaController> ().thisLevel / 5f);
			Vector3 p = other.transform.position;
			// A source left of the player passes false, pushing the player right.
			if (p.x < gameObject.transform.position.x) {
				takeDamage (damage, false);
			} else {
				takeDamage (damage, true);
			}
		}
		// Single collider
		if(other.tag == "EnemyArrow" && !isShield && !isDead){
			int d = other.GetComponent<ArrowController>().damage;
			int level = gameControl.GetComponent<GameNinjaController> ().thisLevel;
			// Level decides the projectile's effect: above 40 random extra damage, 31 to 40
			// freeze, 21 to 30 poison, otherwise normal damage. The integer Random.Range excludes
			// its maximum, so d 4 gives 4 to 7.
			if(level > 40){
				// Arrow explore at base 
				int extraDamage = Random.Range(d, 2 * d);
				if (other.transform.position.x < gameObject.transform.position.x) {
					takeDamage (extraDamage, false);
				} else {
					takeDamage (extraDamage, true);
				}
			} else if(level > 30){
				// Arrow freeze damage direct
				hp = hp - d;
				gameControl.GetComponent<GameNinjaController> ().showMautruPlayer(d);
				if (hp > 0) {
					beFreezze ();
					gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
				} else {
					hp = 0;
					gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
					die(facingRight);
				}
			} else if(level > 20){
				// Arrow poison damage stack
				if(poisonStack > 0){
					poisonLevel++;
					if(poisonLevel > 5){
						poisonLevel = 5;
					}
				}
				poisonStack = d;
			} else {
				// Arrow normal damage
				if (other.transform.position.x < gameObject.transform.position.x) {
					takeDamage (d, false);
				} else {
					takeDamage (d, true);
				}
			}
		}
		if(other.tag == "EnemyFireBall" && !isShield && !isDead){
			int d = other.GetComponent<FireBoldController>().damage;
			int level = gameControl.GetComponent<GameNinjaController> ().thisLevel;
			if(level > 40){
				// Fire ball explore at base 
				int extraDamage = Random.Range(d, 2 * d);
				if (other.transform.position.x < gameObject.transform.position.x) {
					takeDamage (extraDamage, false);
				} else {
					takeDamage (extraDamage, true);
				}
			} else if(level > 30){
				// Fire ball freeze damage direct
				hp = hp - d;
				gameControl.GetComponent<GameNinjaController> ().showMautruPlayer(d);
				if (hp > 0) {
					beFreezze ();
					gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
				} else {
					hp = 0;
					gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
					die(facingRight);
				}
			} else if(level > 20){
				// Fire ball poison damage stack
				if(poisonStack > 0){
					poisonLevel++;
					if(poisonLevel > 5){
						poisonLevel = 5;
					}
				}
				// Fireball poison lasts twice as many ticks as arrow poison: d 3 gives 6.
				poisonStack = d * 2;
			} else {
				// Fire ball normal damage
				if (other.transform.position.x < gameObject.transform.position.x) {
					takeDamage (d, false);
				} else {
					takeDamage (d, true);
				}
			}
		}
		// Fixed 5 damage, not scaled by level.
		if(other.tag == "Enemy_Blade" && !isShield){
			int damage = 5;
			if (other.transform.position.x < gameObject.transform.position.x) {
				takeDamage (damage, false);
			} else {
				takeDamage (damage, true);
			}
		}
		// Poisons for 5 ticks at any level, with the same level rules as arrow poison.
		if(other.tag == "PoisonArrow" && !isShield){
			int d = 5;
			if(poisonStack > 0){
				poisonLevel++;
				if(poisonLevel > 5){
					poisonLevel = 5;
				}
			}
			poisonStack = d;
		}
		if(other.tag == "DragonBall" && !isShield && !isDead && other.gameObject != dragonBallTake){
			dragonBallTake = other.gameObject;
			// Ball damage plus floor(level / 5); damageType picks the effect: 1, 2 and 3 normal, 5
			// random extra, 7 freeze, 4 poison capped at level 3, any other value nothing.
			int d = other.GetComponent<DragonBallController>().damage + Mathf.FloorToInt(gameControl.GetComponent<GameNinjaController> ().thisLevel / 5f);
			Debug.Log ("Take damage " + d);
			int tpDamage = other.GetComponent<DragonBallController>().damageType;
			if (tpDamage == 2 || tpDamage == 1 || tpDamage == 3) {
				if (other.transform.position.x < gameObject.transform.position.x) {
					takeDamage (d, false);
				} else {
					takeDamage (d, true);
				}
			}
			if (tpDamage == 5 ) {
				int extraDamage = Random.Range (d, 2 * d);
				if (other.transform.position.x < gameObject.transform.position.x) {
					takeDamage (extraDamage, false);
				} else {
					takeDamage (extraDamage, true);
				}
					
			}
			// Receive freeze damage direct
			else if (tpDamage == 7) {
				hp = hp - d;
				gameControl.GetComponent<GameNinjaController> ().showMautruPlayer (d);
				if (hp > 0) {
					beFreezze ();
					gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
				} else {
					hp = 0;
					gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
					die (facingRight);
				}
			} else if(tpDamage == 4){
				// Poison damage stack
				if(poisonStack > 0){
					poisonLevel++;
					if(poisonLevel > 3){
						poisonLevel = 3;
					}
				}
				poisonStack = d;
			}
		}
		// Deals 2 hp directly and turns the player into a frog if still alive; a player already a
		// frog is not hit again.
		if(other.tag == "WitchBold" && !isShield && !beCameFrog && !isDead && !isShield){
			int d = 2;
			hp = hp - d;
			if (hp <= 0)
				hp = 0;
			gameControl.GetComponent<GameNinjaController> ().showMautruPlayer(d);
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (hp > 0) {
				beFrog ();
				gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (6, gameObject.transform.position);
			} else {
				die(facingRight);
			}
		}
		if(other.tag == "EnemyStone" && !isShield){
			int d = other.GetComponent<StoneController>().damage;
			if (other.transform.position.x < gameObject.transform.position.x) {
				takeDamage (d, false);
			} else {
				takeDamage (d, true);
			}
		}
	}
	/// <summary>
	/// Contact with any listed enemy cancels movement toward it so the player cannot push into it;
	/// OnCollisionStay2D repeats this while contact lasts.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Enemy" || 
			coll.gameObject.tag == "Enemy_Archer" || 
			coll.gameObject.tag == "Enemy_Golem" || 
			coll.gameObject.tag == "Enemy_Golem_Mini" || 
			coll.gameObject.tag == "Enemy_Giant" ||
			coll.gameObject.tag == "Enemy_Mage" ||
			coll.gameObject.tag == "Enemy_Witch" ||
			coll.gameObject.tag == "Enemy_Dragon_Fire" ||
			coll.gameObject.tag == "Enemy_Dragon_Ice" ||
			coll.gameObject.tag == "Enemy_Dragon_Poison" ||
			coll.gameObject.tag == "Enemy_Dragon_Earth" ||
			coll.gameObject.tag == "Enemy_Dragon_Lightning" ||
			coll.gameObject.tag == "Enemy_Boss_Samurai" ||
			coll.gameObject.tag == "Enemy_Boss_Diablo" ||
			coll.gameObject.tag == "Enemy_Boss_IceQueen" ||
			coll.gameObject.tag == "Enemy_Boss_PoisonWitch" ||
			coll.gameObject.tag == "Enemy_Boss_Zeus") {
			if (coll.gameObject.transform.position.x < gameObject.transform.position.x) {
				if (xDirection < 0) {
					xDirection = 0;
				}
			} else {
				if (xDirection > 0) {
					xDirection = 0;
				}
			}
		}
		if (coll.gameObject.tag == "FlowerJump") {
			Debug.Log ("Flower Jump collider");
			// Check direct
			if (gameObject.transform.position.y > coll.gameObject.transform.position.y) {
				// Bounces only when landing from above: within 0.5 horizontally and more than 0.1
				// higher, with force 1.6 × 520 = 832.
				if (Mathf.Abs (gameObject.transform.position.x - coll.gameObject.transform.position.x) < 0.5f) {
					if (Mathf.Abs (gameObject.transform.position.y - coll.gameObject.transform.position.y) > 0.1f) {
						gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0, 1.6f * jumpForce));
					}
				}
			}
		}
		if(coll.gameObject.tag == "EnemyStone" && !isShield){
			// A stone touching the body deals 4 + floor(level / 5), one more than a Dont_touch
			// trigger at the same level.
			int damage = 4 + Mathf.FloorToInt(gameControl.GetComponent<GameNinjaController> ().thisLevel / 5f);
			if (coll.gameObject.transform.position.x < gameObject.transform.position.x) {
				takeDamage (damage, false);
			} else {
				takeDamage (damage, true);
			}
		}
		if(coll.gameObject.tag == "HealingStone" && coll.gameObject.GetComponent<HealingStoneController>().healingEnable){
			hp = maxhp;
			gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (2, gameObject.transform.position);
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playHealingSound ();
			}
		}
		// The mana stone is checked through the same HealingStoneController flag as the healing
		// stone.
		if(coll.gameObject.tag == "ManaStone" && coll.gameObject.GetComponent<HealingStoneController>().healingEnable){
			mana = maxMana;
			gameControl.GetComponent<GameNinjaController> ().effectManager.GetComponent<EffectController> ().createEffectInPosition (3, gameObject.transform.position);
			gameControl.GetComponent<GameNinjaController> ().updatePlayerStat ();
			if (GameObject.FindGameObjectWithTag ("SoundManager") != null) {
				GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundEffectController> ().playHealingSound ();
			}
		}
	}
	/// <summary>
	/// Repeats the enemy contact check every physics step, so movement pressed into an enemy stays
	/// cancelled.
	/// </summary>
	void OnCollisionStay2D(Collision2D coll){
		if (coll.gameObject.tag == "Enemy" || 
			coll.gameObject.tag == "Enemy_Archer" || 
			coll.gameObject.tag == "Enemy_Golem" || 
			coll.gameObject.tag == "Enemy_Golem_Mini" || 
			coll.gameObject.tag == "Enemy_Giant" ||
			coll.gameObject.tag == "Enemy_Mage" ||
			coll.gameObject.tag == "Enemy_Witch" ||
			coll.gameObject.tag == "Enemy_Dragon_Fire" ||
			coll.gameObject.tag == "Enemy_Dragon_Ice" ||
			coll.gameObject.tag == "Enemy_Dragon_Poison" ||
			coll.gameObject.tag == "Enemy_Dragon_Earth" ||
			coll.gameObject.tag == "Enemy_Dragon_Lightning" ||
			coll.gameObject.tag == "Enemy_Boss_Samurai" ||
			coll.gameObject.tag == "Enemy_Boss_Diablo" ||
			coll.gameObject.tag == "Enemy_Boss_IceQueen" ||
			coll.gameObject.tag == "Enemy_Boss_PoisonWitch" ||
			coll.gameObject.tag == "Enemy_Boss_Zeus") {
			if (coll.gameObject.transform.position.x < gameObject.transform.position.x) {
				if (xDirection < 0) {
					xDirection = 0;
				}
			} else {
				if (xDirection > 0) {
					xDirection = 0;
				}
			}
		}
	}
}
