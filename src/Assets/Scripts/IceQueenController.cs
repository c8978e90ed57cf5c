/*
 * Drives a boss that patrols its platform slowly and polls for the player once a second. When the
 * player is within one unit vertically and within range on either side, it sets its walking way
 * toward them and starts both hand weapons' attack loops. Stats come from data entry 104 for the
 * current level. Both weapons get the same damage, damage type 7 and the current facing, which
 * shot and Flip keep in step. Hits that get through are counted, and every fifth one raises a
 * BossShieldController shield that blocks damage while it is up. Death stops everything and hands
 * the final animation to BossDieController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IceQueenController : MonoBehaviour
{

    public float moveForce = 35f;
    public float maxSpeed = 4f;
    public float jumpForce = 520f;
    public int maxhp = 2;
    public int hp = 2;

    /// <summary>
    /// Request flag set by jumping and consumed by the next FixedUpdate, which clears it whether or
    /// not a jump happens.
    /// </summary>
    public bool jump;
    /// <summary>
    /// Jumps used since last grounded: 0 on ground, 1 after the ground jump, 2 after the air jump;
    /// further requests are dropped.
    /// </summary>
    public int jumpTime;
    public bool facingRight = true;

    /// <summary>
    /// Child named groundCheck; the line cast to it in Update decides grounded, which gates the
    /// running animation and the ground jump.
    /// </summary>
    private Transform groundCheck;
    private bool grounded;


    public GameObject gameControl;
    public GameObject player;
    public GameObject headSprite;
    public GameObject handSprite;
    public GameObject handLeftSprite;
    public GameObject legSprite;
    /// <summary>
    /// Both need a BossWeaponController; each receives the same damage, damage type and facing.
    /// </summary>
    public GameObject weapon1;
    public GameObject weapon2;
    public GameObject hpBar;
    public GameObject myGround;
    private Animator animLeg;
    private Animator animHead;
    private Animator animHandSword, animHandLeftSword;
    

    

    /// <summary>
    /// Signed walking speed. FixedUpdate scales it by 2, so the 0.25 patrol covers 0.5 units a
    /// second.
    /// </summary>
    public float xDirection;

    public Rigidbody2D rigidBody;

    public bool takeDamageEnable;
    public bool isDead;
    public bool playerDetected;

    /// <summary>
    /// Patrol half-span from the platform's centre; 0 asks checkGroundOut to measure it again.
    /// </summary>
    public float xMax;
    
    public ObjectInfo myInfo;
    /// <summary>
    /// Hits counted since the shield last went up; the fifth raises it and resets this to 0.
    /// </summary>
    public int damageStack;

    void Awake()
    {
        groundCheck = transform.Find("groundCheck");
        animHandSword = handSprite.GetComponent<Animator>();
        animHandLeftSword = handLeftSprite.GetComponent<Animator>();
        animLeg = legSprite.GetComponent<Animator>();
        animHead = headSprite.GetComponent<Animator>();

        rigidBody = GetComponent<Rigidbody2D>();
        rigidBody.freezeRotation = true;
    }

    // Use this for initialization
    void Start()
    {
        //declare
        isDead = false;

        gameControl = GameObject.FindGameObjectWithTag("GameControl");
        moveForce = 50f;
        maxSpeed = 4f;
        jumpForce = 520f;
        // playerInitStat needs the gameControl found above, and moveGuard needs the myInfo it
        // loads, so this order must hold.
        playerInitStat();
        moveGuard();
        startFindPlayer();
    }

    public void playerInitStat()
    {
        moveForce = 50f;
        maxSpeed = 4f;
        jumpForce = 520f;

        //get object info
        int levelNo = gameControl.GetComponent<GameNinjaController>().thisLevel;
        // Entry 104 for the current level supplies hp, damage, range and guardTime.
        myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(104, levelNo);

        maxhp = myInfo.hp;
        hp = maxhp;

        damageStack = 0;
        weapon1.GetComponent<BossWeaponController>().damage = myInfo.damage;
        weapon2.GetComponent<BossWeaponController>().damage = myInfo.damage;
        // The weapons start with the current facing; shot and Flip refresh it whenever it can
        // change.
        weapon1.GetComponent<BossWeaponController>().directionRight = facingRight;
        weapon2.GetComponent<BossWeaponController>().directionRight = facingRight;

        //damageType
        weapon1.GetComponent<BossWeaponController>().damageType = 7;
        weapon2.GetComponent<BossWeaponController>().damageType = 7;


        takeDamageEnable = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the Ground layer is in the mask.
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        checkGround();
    }

    public void moveAnim(bool isMoving)
    {
        if (grounded)
        {
            animLeg.SetBool("IsRunning", isMoving);
        }
    }

    public void jumping()
    {
        if (isDead) { return; }

        jump = true;
    }

    /// <summary>
    /// Runs once per sighting. It sets both arms' Attack flags and starts each weapon's
    /// startAttackLoop, leaving repetition to the weapons; stopattack ends it with endAttack.
    /// </summary>
    public void shot()
    {
        if (isDead) { return; }

        animHandSword.SetBool("Attack", true);
        animHandLeftSword.SetBool("Attack", true);

        // Facing is pushed again just before the loops start.
        weapon1.GetComponent<BossWeaponController>().directionRight = facingRight;
        weapon2.GetComponent<BossWeaponController>().directionRight = facingRight;
        weapon1.GetComponent<BossWeaponController>().startAttackLoop();
        weapon2.GetComponent<BossWeaponController>().startAttackLoop();

    }

    public void attack()
    {
        shot();
    }
    public void stopattack()
    {
        // Stops both weapon loops and takes the arms out of their attack pose.
        CancelInvoke("shot");
        weapon1.GetComponent<BossWeaponController>().endAttack();
        weapon2.GetComponent<BossWeaponController>().endAttack();

        animHandSword.SetBool("Attack", false);
        animHandLeftSword.SetBool("Attack", false);
    }

    //===ai section
    public void startFindPlayer()
    {
        playerDetected = false;
        Invoke("findPlayer", 0.25f);
    }

    public void findPlayer()
    {
        // Expects an object tagged Player with a NinjaController. A dead player makes CancelInvoke
        // drop every pending call, this poll included, so the boss halts and polling ends.
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        //no attack if player was died
        if (playerObj.GetComponent<NinjaController>().isDead == true) { CancelInvoke(); stopattack(); xDirection = 0; return; }

        Vector3 playerPosition = playerObj.transform.position;

        if (playerObj.GetComponent<NinjaController>().isInvisible == false)
        {
            // Facing is not checked, so a player behind the boss is also seen.
            if (Mathf.Abs(playerPosition.y - gameObject.transform.position.y) < 1f)
            {
                if (Mathf.Abs(playerPosition.x - gameObject.transform.position.x) < myInfo.range)
                {
                    // Example: a player 4 units to the left on first sighting gives xDirection
                    // -0.2, FixedUpdate flips the boss left and the attack starts; later polls set
                    // 0, and it stands firing. Within 1.5 units it takes no step and so doesn't
                    // turn, and the weapons keep the current facing.
                    float ratio = 0.2f;
                    if (Mathf.Abs(playerPosition.x - gameObject.transform.position.x) <= 1.5f) { ratio = 0; }
                    if (playerDetected == true) { ratio = 0; } //so script don't get attack or stopattack funktion

                    // A gap of exactly 0 matches neither branch and leaves xDirection as it was.
                    if (playerPosition.x - gameObject.transform.position.x > 0 )
                    {
                        CancelInvoke("moveChangeDirection");
                        xDirection = ratio;
                        if (playerDetected == false)
                        {
                            attack();
                            playerDetected = true;
                        }
                    }
                    else if (playerPosition.x - gameObject.transform.position.x < 0 ) {

                        CancelInvoke("moveChangeDirection");
                        xDirection = -ratio;
                        if (playerDetected == false)
                        {
                            attack();
                            playerDetected = true;

                        }
                    }

                    //keep looking, but don't go back to guard while we see player
                    Invoke("findPlayer", 1);
                    return;
                }
            }
        }

        // Player lost: a boss that was attacking returns to patrol and ends its weapon loops.
        if (playerDetected == true)
        {
            playerDetected = false;

            moveGuard();
            stopattack();
        }

        Invoke("findPlayer", 1);

    }

    private void moveGuard()
    {
        // Patrol always restarts rightward at 0.25; cancelling first keeps a single flip timer
        // alive.
        xDirection = 0.25f;
        //move change direction every changeTime
        CancelInvoke("moveChangeDirection");
        Invoke("moveChangeDirection", myInfo.guardTime);

    }

    /// <summary>
    /// Self-rescheduling flip every guardTime seconds until cancelled.
    /// </summary>
    private void moveChangeDirection()
    {
        xDirection = xDirection * -1;
        Invoke("moveChangeDirection", myInfo.guardTime);
    }

    public void checkGroundOut()
    {
        if (myGround == null) { return; }

        if (xMax == 0)
        {
            // For a platform 12 wide and a boss 2 wide, xMax is 12 / 2 - 2 = 4 units either side
            // of the platform's centre.
            xMax = myGround.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
        }

        //go right
        if (xDirection > 0)
        {
            if (gameObject.transform.position.x > myGround.transform.position.x + xMax)
            {
                // An edge turn restarts the patrol timer, so the next automatic flip is a full
                // guardTime away.
                CancelInvoke("moveChangeDirection");
                xDirection = xDirection * -1;
                Invoke("moveChangeDirection", myInfo.guardTime);
            }
            
        }

        //go left
        if (xDirection < 0)
        {
            if (gameObject.transform.position.x < myGround.transform.position.x - xMax)
            {
                CancelInvoke("moveChangeDirection");
                xDirection = xDirection * -1;
                Invoke("moveChangeDirection", myInfo.guardTime);
            }

        }
    }
    //====


    // FixedUpdate is called on phsic time
    void FixedUpdate()
    {
        float h = xDirection;

        if (isDead) { return; }

        // Direct transform move scaled by 2: chasing at 0.2 with a 0.02 s fixed step moves 0.008
        // units per step (0.4 a second), 20% more while airborne.
        Vector3 movement = new Vector3(h * 2f * Time.deltaTime, 0, 0);

        //control moving
        if (grounded)
        {
            transform.position += movement;
        }
        else
        {
            transform.position += movement * 1.2f;
        }

        //movement anim
        if (grounded)
        {
            if (h == 0f)
            {
                if (animLeg.GetBool("IsRunning") == true) { animLeg.SetBool("IsRunning", false); }

            }
            else
            {
                if (animLeg.GetBool("IsRunning") == false) { animLeg.SetBool("IsRunning", true); }

            }
        }
        else
        {
            animLeg.SetBool("IsRunning", false);

        }

        //flip direction
        if (h > 0 && !facingRight)
        {
            Flip();

        }
        else if (h < 0 && facingRight)
        {
            Flip();
        }

        //control jumping
        if (jump == true)
        {
            // A grounded jump pushes up with jumpForce, 520 after Start.
            if (grounded)
            {
                animLeg.SetBool("IsJumping", true);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
                jump = false;
                jumpTime = 1;
            }
            else
            {
                //double jump
                if (jumpTime < 2)
                {
                    animLeg.SetBool("IsJumping", true);
                    // Vertical speed is zeroed first, so the air jump gives the same lift, 1.1 ×
                    // 520 = 572, whether the boss is rising or falling.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce * 1.1f));
                    jump = false;
                    jumpTime = 2;
                }
                else
                {
                    //cancel jump, triple cant be done
                    jump = false;
                }

            }

        }//end if jump==true

        // Runs after the move, so an overshoot is caught in the same step.
        checkGroundOut();

    }//=========


    private void updateStat()
    {

    }


    void checkGround()
    {
        if (grounded)
        {
            jumpTime = 0;
            // Clears the jump pose on landing; runs every frame while grounded.
            animLeg.SetBool("IsJumping", false);
        }
    }


    void Flip()
    {
        // Switch the way the player is labelled as facing.
        facingRight = !facingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

        if (!facingRight)
        {
            // The hp bar's x scale is negated and its local x set to 1.1 when turning left;
            // turning right resets it to 6.48 at -0.8.
            Vector3 theScale2 = hpBar.transform.localScale;
            theScale2.x *= -1;
            hpBar.transform.localScale = theScale2;
            Vector3 currentPos2 = hpBar.transform.localPosition;
            currentPos2.x = 1.1f;
            hpBar.transform.localPosition = currentPos2;
        }
        else
        {
            Vector3 theScale2 = hpBar.transform.localScale;
            theScale2.x = 6.48f;
            hpBar.transform.localScale = theScale2;
            Vector3 currentPos2 = hpBar.transform.localPosition;
            currentPos2.x = -0.8f;
            hpBar.transform.localPosition = currentPos2;
        }

        // Keeps both weapons' directionRight equal to the new facing.
        weapon1.GetComponent<BossWeaponController>().directionRight = facingRight;
        weapon2.GetComponent<BossWeaponController>().directionRight = facingRight;

    }


    public void takeDamage(int damage)
    {
        // Gates in order: immunity window, death, then the BossShieldController flag. A hit
        // stopped by any of them changes nothing, not even damageStack, and the object must carry
        // a BossShieldController.
        if (takeDamageEnable == false) { return; }
        if (isDead == true) { return; }

        //if shield is ON
        if (gameObject.GetComponent<BossShieldController>().isShield == true)
        {
            //if sheild is on, then ignore all damage
            return;
        }

        //count for ON sheild
        damageStack++;

        //head anim
        animHead.SetTrigger("TakeDamage");

        takeDamageEnable = false;
        // 0.2 s immunity. Blade hits are not filtered by object here, so this window alone limits
        // repeat hits.
        Invoke("takeDamageEnableReset", 0.2f);

        // Clamp at 0: with 2 hp a hit of 3 gives -1, stored as 0, and die runs after the bar shows
        // 0.
        hp = hp - damage;
        if (hp <= 0)
        {
            hp = 0;
        }

        hpBar.GetComponent<EnemyHpController>().updateHp(hp, maxhp);

        if (hp == 0)
        {
            die();
            // A killing hit returns before the shield step, so no siren plays on death.
            return;
        }

        //ON shield
        if (damageStack >= 5)
        {
            //play siren sound
            if (gameObject.GetComponent<AudioSource>())
            {
                // Plays the clip on the object's AudioSource, the same source the visibility
                // handlers stop and start.
                gameObject.GetComponent<AudioSource>().Play();
            }

            // Example: five hits that get through, none fatal, raise the shield on the fifth,
            // facing the boss's current way, and the count restarts at 0.
            gameObject.GetComponent<BossShieldController>().activeShield(facingRight);

            //reset count
            damageStack = 0;
        }

    }

    public void takeDamageEnableReset()
    {
        takeDamageEnable = true;
    }

    public void die()
    {

        // Stops both arm animators, the legs and every pending Invoke (patrol, polling), then
        // passes 7 to BossDieController.
        animHandSword.Stop();
        animHandLeftSword.Stop();
        Destroy(hpBar);

        animLeg.Stop();

        isDead = true;
        CancelInvoke();

        //play die animation
        gameObject.GetComponent<BossDieController>().dieAnimation(7);

    }

    public void remove()
    {
        Destroy(gameObject);

        
    }

    //to fix when boss is too far away when attack, game still has a sound of boss attack when player die
    //now we have put code to check if boss is too away then stop sound
    void OnBecameInvisible()
    {
        // Called when no camera renders the boss any more; its AudioSource is stopped.
        Debug.Log("Became invisible");
        if (gameObject.GetComponent<AudioSource>())
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
    }

    void OnBecameVisible()
    {
        // Play restarts the AudioSource each time the boss comes back into view.
        if (gameObject.GetComponent<AudioSource>())
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Shuriken")
        {
            takeDamage(other.GetComponent<ShurikenController>().damage);

        }

        if (other.tag == "Player Blade")
        {
            // Every blade contact calls takeDamage; only the immunity window and the shield limit
            // repeats.
            takeDamage(other.GetComponent<BladeController>().damage);
        }

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Touching any object tagged CanBeGround makes it the patrol platform.
        if (coll.gameObject.tag == "CanBeGround")
        {
            myGround = coll.gameObject;
            xMax = 0; // measured again on this ground
        }

    }

}//==class
