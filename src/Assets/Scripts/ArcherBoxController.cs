/*
 * Drives one archer enemy. It walks back and forth on the platform it last touched and checks for
 * the player. When the player is at about the same height and within range, it turns toward them
 * and fires on a repeating timer. Start loads the archer's stats from the level data and then
 * starts the patrol timer and the player search, so myInfo must be set before either timer fires.
 * All behaviour runs on Invoke timers: findPlayer, shot and moveChangeDirection each schedule
 * themselves again and change xDirection, which FixedUpdate turns into movement, facing and leg
 * animation. Hits from shurikens and blades lower hp until die cancels every timer and removes the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class ArcherBoxController : MonoBehaviour
{

    /// <summary>
    /// Found by tag in Start; it supplies the current level and the stat lookup that playerInitStat
    /// uses.
    /// </summary>
    public GameObject gameControl;

    public GameObject player;
    public GameObject headSprite;
    public GameObject handSprite;
    public GameObject legSprite;

    public GameObject weapon;

    [HideInInspector]
    public bool jump;
    public float moveForce = 35f;
    public float maxSpeed = 4f;
    public float jumpForce = 520f;

    /// <summary>
    /// Counts jumps since the archer last stood on ground: 0 on ground, 1 after a ground jump, 2
    /// after the air jump; checkGround sets it back to 0.
    /// </summary>
    public int jumpTime;

    private Transform groundCheck;
    private bool grounded;
    private Animator animLeg;
    private Animator animHead;
    private Animator animHandSword;
    /// <summary>
    /// Read by FixedUpdate as the horizontal speed factor: positive moves right, negative moves
    /// left, 0 stands still. Patrol uses ±0.5 and chasing uses ±0.1 or ±0.05.
    /// </summary>
    public float xDirection;
    public Rigidbody2D rigidBody;

    public GameObject hpBar;

    public int maxhp = 2;
    public int hp = 2;

    public bool takeDamageEnable;
    [HideInInspector]
    public bool facingRight = true;

    public bool isDead;

    public GameObject myGround;

    /// <summary>
    /// Makes attack start only once per detection, and makes patrol resume only once when the
    /// player is lost.
    /// </summary>
    public bool playerDetected;


    /// <summary>
    /// Farthest the archer may walk from the centre of its ground; 0 means it has not been measured
    /// yet for the current ground.
    /// </summary>
    public float xMax;

    public ObjectInfo myInfo;

    void Awake()
    {
        // Setting up references.
        groundCheck = transform.Find("groundCheck");
        animHandSword = handSprite.GetComponent<Animator>();
        animLeg = legSprite.GetComponent<Animator>();
        animHead = headSprite.GetComponent<Animator>();

        rigidBody = GetComponent<Rigidbody2D>();
        // Keeps the physics body upright; die sets the rotation directly instead.
        rigidBody.freezeRotation = true;
    }

    void Start()
    {
        gameControl = GameObject.FindGameObjectWithTag("GameControl");
        isDead = false;

        moveForce = 50f;
        maxSpeed = 4f;
        jumpForce = 520f;
        // Must run before moveGuard and findPlayer, because they read guardTime and range from
        // myInfo.
        playerInitStat();
        moveGuard();

        startFindPlayer();

    }

    public void playerInitStat()
    {
        moveForce = 50f;
        maxSpeed = 4f;
        jumpForce = 520f;


        int cur = gameControl.GetComponent<GameNinjaController>().thisLevel;

        // Stats come from object id 2, scaled by the current level.
        myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(2, cur);

        maxhp = myInfo.hp;
        hp = maxhp;

        // Sets the weapon's damage to match this level's stats.
        weapon.GetComponent<WeaponArcherController>().damage = myInfo.damage;
        takeDamageEnable = true;


    }

    // Update is called once per frame
    void Update()
    {
        // The archer counts as grounded when a line from its centre to the groundCheck child hits
        // a collider on the Ground layer.
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        checkGround();
    }

    public void moveAnim(bool isMoving)
    {
        // The run flag is only changed on ground, so it does not override the airborne state.
        if (grounded)
        {
            animLeg.SetBool("IsRunning", isMoving);
        }
    }


    public void jumping()
    {
        if (isDead)
        {
            return;
        }

        // Only records a request; FixedUpdate uses it up, or drops it if no jump is left.
        jump = true;
    }

    public void shot()
    {
        if (isDead)
        {
            return;
        }

        animHandSword.SetTrigger("Shot");

        WeaponArcherController wpcontroller = weapon.GetComponent<WeaponArcherController>();

        // Fires once in the current facing, then schedules itself 1 s later, so shots repeat every
        // second until stopattack or die cancels them; the isDead return also ends the chain.
        wpcontroller.shot(facingRight);
        Invoke("shot", 1f);
    }

    public void attack()
    {
        // The first shot comes 0.1 s after detection; the later ones come from shot itself.
        Invoke("shot", 0.1f);
    }

    public void stopattack()
    {
        CancelInvoke("shot");
        WeaponArcherController wpcontroller = weapon.GetComponent<WeaponArcherController>();

        // Shows archerDefault on the weapon again once shooting stops.
        wpcontroller.archerDefault.SetActive(true);
    }

    public void startFindPlayer()
    {
        playerDetected = false;

        // The first check comes 0.25 s after start; findPlayer then repeats every second.
        Invoke("findPlayer", 0.25f);
    }

    /// <summary>
    /// The player is tracked only when not invisible, within 1 unit vertically and closer than
    /// myInfo.range horizontally. For example, with range 9, a player 3 units to the right and 0.5
    /// below counts. Failing any test while tracking clears detection, restarts the patrol and
    /// stops shooting.
    /// </summary>
    public void findPlayer()
    {
        GameObject playerGameObj = GameObject.FindGameObjectWithTag("Player");
        if (playerGameObj.GetComponent<NinjaController>().isDead)
        {
            // CancelInvoke with no name stops every timer on this component, including the patrol
            // and this check. The return skips scheduling the next check, so the archer stays
            // still from then on.
            CancelInvoke();
            stopattack();
            xDirection = 0;
            return;
        }
        Vector3 playerPos = playerGameObj.transform.position;

        //check Ninja Invi.
        if (!playerGameObj.GetComponent<NinjaController>().isInvisible)
        {
            if (Mathf.Abs(playerPos.y - this.gameObject.transform.position.y) < 1f)
            {
                if (Mathf.Abs(playerPos.x - this.gameObject.transform.position.x) < myInfo.range)
                {
                    // Speed toward the player is 0.1, or 0.05 within 1.5 units, and 0 once the
                    // player is already detected. So only the first check takes a step; after that
                    // the archer holds still and keeps its facing.
                    float speed = 0.1f;
                    if (Mathf.Abs(playerPos.x - this.gameObject.transform.position.x) <= 1.5f)
                    {
                        speed = 0.05f;
                    }
                    if (playerDetected)
                    {
                        speed = 0.0f;
                    }
                    if (playerPos.x - this.gameObject.transform.position.x > 0)
                    {
                        // Chasing replaces the patrol, so the patrol's turn timer is stopped.
                        CancelInvoke("moveChangeDirection");
                        xDirection = speed;
                        if (!playerDetected)
                        {
                            attack();
                            playerDetected = true;
                        }

                    }
                    // When both x positions are exactly equal, neither branch runs and xDirection
                    // keeps its value.
                    if (playerPos.x - this.gameObject.transform.position.x < 0)
                    {
                        CancelInvoke("moveChangeDirection");
                        xDirection = -speed;
                        if (!playerDetected)
                        {
                            attack();
                            playerDetected = true;
                        }
                    }
                }
                else
                {
                    if (playerDetected)
                    {
                        playerDetected = false;
                        moveGuard();
                        stopattack();
                    }
                }
            }
            else
            {
                if (playerDetected)
                {
                    playerDetected = false;
                    moveGuard();
                    stopattack();
                }
            }
        }
        else
        {
            if (playerDetected)
            {
                playerDetected = false;
                moveGuard();
                stopattack();
            }
        }

        // Scheduled again on every path except the player-dead return.
        Invoke("findPlayer", 1f);
    }

    void moveGuard()
    {
        // Patrol starts walking right at 0.5. Cancelling before the new Invoke keeps only one turn
        // timer alive.
        xDirection = 0.5f;
        CancelInvoke("moveChangeDirection");
        Invoke("moveChangeDirection", myInfo.guardTime);
    }

    void moveChangeDirection()
    {
        xDirection = -xDirection;
        // Schedules itself again, so the patrol keeps turning around until the timer is cancelled.
        Invoke("moveChangeDirection", myInfo.guardTime);
    }

    public void checkGroundOut()
    {
        if (myGround == null)
        {
            return;
        }

        if (xMax == 0)
        {
            // Uses world-space renderer widths. For example, ground 10 wide and archer 1 wide give
            // xMax = 5 - 1 = 4, so the archer turns back once it is more than 4 units from the
            // ground's centre.
            xMax = myGround.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
        }

        if (xDirection > 0)
        {
            Vector3 mpos = gameObject.transform.position;
            if (mpos.x > myGround.transform.position.x + xMax)
            {
                CancelInvoke("moveChangeDirection");
                xDirection = -xDirection;
                // After an edge turn, the next patrol turn waits a fixed 3 s instead of guardTime.
                Invoke("moveChangeDirection", 3f);
            }
        }
        if (xDirection < 0)
        {
            Vector3 mpos = gameObject.transform.position;
            if (mpos.x < myGround.transform.position.x - xMax)
            {
                CancelInvoke("moveChangeDirection");
                xDirection = -xDirection;
                Invoke("moveChangeDirection", 3f);
            }
        }
    }

    void FixedUpdate()
    {

        float h = xDirection;
        if (isDead)
        {
            // A dead archer neither moves nor animates, and the tilt set by die remains.
            return;
        }
        // Moves the transform directly rather than the rigidbody. Inside FixedUpdate,
        // Time.deltaTime is the fixed step: h 0.5 with a 0.02 s step moves 0.5*2*0.02 = 0.02 units
        // per step, 1 unit per second. Movement in the air is 1.2 times faster.
        Vector3 movement = new Vector3(h * 2 * Time.deltaTime, 0, 0);
        if (grounded)
        {
            transform.position += movement;
        }
        else
        {
            transform.position += movement * 1.2f;
        }

        if (grounded)
        {
            if (h == 0)
            {
                if (animLeg.GetBool("IsRunning"))
                {
                    animLeg.SetBool("IsRunning", false);
                }
            }
            else
            {
                if (!animLeg.GetBool("IsRunning"))
                {
                    animLeg.SetBool("IsRunning", true);
                }
            }
        }
        else
        {
            animLeg.SetBool("IsRunning", false);
        }

        // Flip the player so they look like they are going left/right.
        if (h > 0 && !facingRight)
            Flip();
        else if (h < 0 && facingRight)
            Flip();

        // A ground jump uses jumpForce. One air jump is allowed: it first zeroes vertical speed,
        // so its height does not depend on the fall, and then pushes with 1.1 times the force. Any
        // further request is dropped.
        if (jump)
        {
            if (grounded)
            {
                animLeg.SetBool("IsJumping", true);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce));
                jump = false;
                jumpTime = 1;
            }
            else if (jumpTime < 2)
            {
                animLeg.SetBool("IsJumping", true);
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce * 1.1f));
                jump = false;
                jumpTime = 2;
            }
            else
            {
                jump = false;
            }
        }
        // Runs after this step's movement, so the edge test sees the new position.
        checkGroundOut();

    }

    void updateStat()
    {
    }


    /// <summary>
    /// Runs each Update right after grounded is recomputed; it restores the jump count and ends the
    /// jump animation.
    /// </summary>
    void checkGround()
    {
        if (grounded)
        {
            jumpTime = 0;

            animLeg.SetBool("IsJumping", false);
        }
    }
    /// <summary>
    /// Mirrors the archer by negating its x scale, then sets the hp bar's x scale and local x to a
    /// fixed pair of values for each facing.
    /// </summary>
    void Flip()
    {
        // Switch the way the player is labelled as facing.
        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

        if (!facingRight)
        {
            Vector3 theScale2 = hpBar.transform.localScale;
            theScale2.x *= -1;
            hpBar.transform.localScale = theScale2;

            Vector3 hpPos = hpBar.transform.localPosition;
            hpPos.x = 0.58f;
            hpBar.transform.localPosition = hpPos;
        }
        else
        {
            Vector3 theScale2 = hpBar.transform.localScale;
            theScale2.x = 3.14f;
            hpBar.transform.localScale = theScale2;

            Vector3 hpPos = hpBar.transform.localPosition;
            hpPos.x = -0.38f;
            hpBar.transform.localPosition = hpPos;
        }

    }

    /// <summary>
    /// Hits are ignored for 0.1 s after each hit. hp is clamped at 0 before the bar updates, and
    /// reaching 0 calls die; for example, hp 4 taking 6 shows 0 and dies.
    /// </summary>
    public void takeDamage(int damage)
    {
        if (!takeDamageEnable)
        {
            return;
        }
        if (isDead)
        {
            return;
        }

        animHead.SetTrigger("TakeDamage");

        takeDamageEnable = false;
        Invoke("takeDamageEnableReset", 0.1f);
        hp -= damage;

        if (hp <= 0)
        {
            hp = 0;
        }
        hpBar.GetComponent<EnemyHpController>().updateHp(hp, maxhp);
        if (hp == 0)
        {
            die();
        }

    }
    public void takeDamageEnableReset()
    {
        takeDamageEnable = true;
    }

    public void die()
    {
        Destroy(hpBar);

        animLeg.Stop();
        isDead = true;
        if (facingRight)
        {
            // Tips the body 90 degrees to match its facing.
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 0, -90);
        }

        // Stops every timer (shooting, checking for the player, patrol, damage reset) before
        // scheduling removal. Reversing these two steps would cancel the removal too.
        CancelInvoke();

        Invoke("remove", 1f);
    }

    public void remove()
    {
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Shuriken")
        {
            takeDamage(other.GetComponent<ShurikenController>().damage);
        }

        if (other.tag == "Player Blade")
        {
            takeDamage(other.GetComponent<BladeController>().damage);
        }

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Touching a CanBeGround object makes it the platform that checkGroundOut keeps the archer
        // on.
        if (coll.gameObject.tag == "CanBeGround")
        {
            myGround = coll.gameObject;
            xMax = 0; // measured again on this ground
        }
    }

}
