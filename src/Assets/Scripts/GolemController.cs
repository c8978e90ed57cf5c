/*
 * Drives a patrolling ground enemy. It walks back and forth across the platform it last touched
 * and polls for the player once a second. While the player is visible, level with it, in range and
 * in front of it, it fires its weapon every two seconds. Stats come from the game-control object's
 * data manager for entry 5 and the current level, halved and floored for objects tagged
 * Enemy_Golem_Mini. Movement runs through one shared xDirection value, written by the patrol
 * timer, the detection poll and the edge check and read each physics step by FixedUpdate. At zero
 * hp the object is destroyed half a second later, and one tagged Enemy_Golem is replaced by two
 * minis walking apart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GolemController : MonoBehaviour
{

    public float moveForce = 35f;
    public float maxSpeed = 4f;
    public float jumpForce = 520f;
    public int maxhp = 2;
    public int hp = 2;

    [HideInInspector]
    public bool jump;
    /// <summary>
    /// Reset to 0 by checkGround on every frame in which the ground line cast hits.
    /// </summary>
    public int jumpTime;
    [HideInInspector]
    public bool facingRight = true;

    /// <summary>
    /// Child transform found by name in Awake, so the object needs a child called groundCheck;
    /// Update casts a line from the body to it to decide grounded.
    /// </summary>
    private Transform groundCheck;
    private bool grounded;


    public GameObject gameControl;
    public GameObject player;
    public GameObject headSprite;
    public GameObject handSprite;
    public GameObject legSprite;
    public GameObject weapon;
    public GameObject hpBar;
    /// <summary>
    /// Patrol platform, set by OnCollisionEnter2D; while it is null checkGroundOut does nothing and
    /// the golem turns only on its timer.
    /// </summary>
    public GameObject myGround;
    private Animator animLeg;
    private Animator animHead;
    private Animator animHandSword;
    

    //stone raise
    public GameObject stoneRaisePrefab;
    
    //create golem mini
    public GameObject miniGolemPrefab;


    /// <summary>
    /// Signed walking speed read by FixedUpdate: positive walks right, negative left, 0 stands;
    /// patrol uses ±0.5 and an approach 0.2.
    /// </summary>
    public float xDirection;

    public Rigidbody2D rigidBody;

    /// <summary>
    /// Immunity gate: takeDamage clears it and a 0.1 s Invoke sets it back, so hits inside that
    /// window are dropped.
    /// </summary>
    public bool takeDamageEnable;
    public bool isDead;
    /// <summary>
    /// True from the first sighting until the player is lost; it keeps attack from being started a
    /// second time while already firing.
    /// </summary>
    public bool playerDetected;

    /// <summary>
    /// Half-width of the patrol span around myGround's centre; 0 means it has not yet been measured
    /// for the current ground.
    /// </summary>
    public float xMax;

    /// <summary>
    /// First player blade object that hit this golem; later entries of that same object deal no
    /// damage.
    /// </summary>
    public GameObject bladeOne;

    public ObjectInfo myInfo;

    /// <summary>
    /// Caches the animators before any Start runs; handSprite, legSprite and headSprite must be
    /// assigned in the inspector.
    /// </summary>
    void Awake()
    {
        groundCheck = transform.Find("groundCheck");
        animHandSword = handSprite.GetComponent<Animator>();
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
        float startDirection = xDirection; // a golem's minions are given their way before Start

        gameControl = GameObject.FindGameObjectWithTag("GameControl");
        // These overwrite the inspector values, and playerInitStat sets the same three again.
        moveForce = 50f;
        maxSpeed = 4f;
        jumpForce = 520f;
        // Must run before moveGuard, which reads myInfo.guardTime loaded here.
        playerInitStat();
        moveGuard();
        // moveGuard has just set 0.5, so a preset way is restored here and the left-hand minion
        // walks left; a golem placed in the scene starts at 0 and keeps the rightward patrol.
        if (startDirection != 0) { xDirection = startDirection; }
        startFindPlayer();
    }

    public void playerInitStat()
    {
        moveForce = 50f;
        maxSpeed = 4f;
        jumpForce = 520f;

        //get object info
        int levelNo = gameControl.GetComponent<GameNinjaController>().thisLevel;
        // Entry 5 for the level number held by GameNinjaController; myInfo also supplies range and
        // guardTime for the AI below.
        myInfo = gameControl.GetComponent<DataMangerController>().getGameObjectById(5, levelNo);

        if (gameObject.tag == "Enemy_Golem")
        {
            weapon.GetComponent<GolemWeaponController>().damage = myInfo.damage;
            maxhp = myInfo.hp;
            hp = maxhp;
        }
        else if (gameObject.tag == "Enemy_Golem_Mini")
        {
            // Minis get half the listed damage and hp, rounded down: for hp 5 and damage 3 a mini
            // has 2 hp and deals 1. An object with neither tag keeps its inspector hp and weapon
            // damage.
            weapon.GetComponent<GolemWeaponController>().damage = Mathf.FloorToInt(myInfo.damage * 0.5f);
            maxhp = Mathf.FloorToInt(myInfo.hp * 0.5f);
            hp = maxhp;

        }

        takeDamageEnable = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The mask holds only the Ground layer; grounded is true while the segment from the body
        // to groundCheck touches a collider on that layer.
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
    /// Fires once in the facing direction and reschedules itself in 2 s, so firing repeats until
    /// stopattack or die cancels it, or isDead breaks the chain.
    /// </summary>
    public void shot()
    {
        if (isDead) { return; }

        animHandSword.SetTrigger("Attack");

        GolemWeaponController gunController = weapon.GetComponent<GolemWeaponController>();
        gunController.shot(facingRight);

        Invoke("shot", 2f);
    }

    public void attack()
    {
        // The first shot comes after 0.1 s; shot then keeps itself going.
        Invoke("shot", 0.1f);
    }
    public void stopattack()
    {
        // Ends only the shot chain; the polling and patrol timers keep running.
        CancelInvoke("shot");
        GolemWeaponController gunController = weapon.GetComponent<GolemWeaponController>();

        //enable ninja weapon defaut
        gunController.archerDefault.SetActive(true);
        
    }

    //===ai section
    public void startFindPlayer()
    {
        playerDetected = false;
        // First poll after 0.25 s; findPlayer then reschedules itself every second.
        Invoke("findPlayer", 0.25f);
    }

    public void findPlayer()
    {
        // Expects an object tagged Player that carries a NinjaController. If that player is dead,
        // CancelInvoke with no name drops every pending call, including this poll, the patrol flip
        // and the shot chain, so the golem stops where it is and polling ends for good.
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        //no attack if player was died
        if (playerObj.GetComponent<NinjaController>().isDead == true) { CancelInvoke(); stopattack(); xDirection = 0; return; }

        Vector3 playerPosition = playerObj.transform.position;

        if (playerObj.GetComponent<NinjaController>().isInvisible == false)
        {
            // Detection needs all three: player not invisible, within 0.3 vertically, and a
            // horizontal gap under myInfo.range.
            if (Mathf.Abs(playerPosition.y - gameObject.transform.position.y) < 0.3f)
            {
                if (Mathf.Abs(playerPosition.x - gameObject.transform.position.x) < myInfo.range)
                {
                    // Approach speed. Example: first sighting 3 units to the right while facing
                    // right gives xDirection 0.2 and starts attack; the next poll sees
                    // playerDetected and sets 0, so the golem halts and keeps firing. Within 1.5
                    // units it never steps forward.
                    float ratio = 0.2f;
                    if (Mathf.Abs(playerPosition.x - gameObject.transform.position.x) <= 1.5f) { ratio = 0; }
                    if (playerDetected == true) { ratio = 0; } //so script don't get attack or stopattack funktion

                    // Only a player in front counts. One behind matches neither branch, so the
                    // patrol timer keeps running and turns the golem later, while the return below
                    // still skips the lost-player step.
                    if (playerPosition.x - gameObject.transform.position.x > 0 && facingRight)
                    {
                        CancelInvoke("moveChangeDirection");
                        xDirection = ratio;
                        if (playerDetected == false)
                        {
                            attack();
                            playerDetected = true;
                        }
                    }
                    else if (playerPosition.x - gameObject.transform.position.x < 0 && !facingRight) {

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

        // Reached when the player is invisible, off level or out of range: a golem that was
        // attacking goes back to patrol and stops firing.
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
        // Patrol always restarts walking right; cancelling first keeps a single flip timer alive.
        xDirection = 0.5f;
        //move change direction every changeTime
        CancelInvoke("moveChangeDirection");
        Invoke("moveChangeDirection", myInfo.guardTime);

    }

    /// <summary>
    /// Self-rescheduling flip: every guardTime seconds the walking way reverses, until cancelled.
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
            // Measured once per ground as half the ground's rendered width minus the golem's full
            // width. For ground 10 wide and a golem 1 wide, xMax is 4, so it turns after passing 4
            // units either side of the ground's centre. A result of exactly 0 is measured again on
            // every call.
            xMax = myGround.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x;
        }

        //go right
        if (xDirection > 0)
        {
            if (gameObject.transform.position.x > myGround.transform.position.x + xMax)
            {
                // An edge turn also restarts the patrol timer, so the next automatic flip comes a
                // full guardTime later.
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

        // Moves the transform directly, not through the rigidbody. Time.deltaTime inside
        // FixedUpdate is the fixed step, so with h 0.5 and a 0.02 s step the golem moves 0.01
        // units per step (0.5 units a second), and 20% more while airborne.
        Vector3 movement = new Vector3(h * 1f * Time.deltaTime, 0, 0);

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
            // The animator is only written when the running flag actually changes.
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
            // An h of 0 keeps the current facing.
            Flip();

        }
        else if (h < 0 && facingRight)
        {
            Flip();
        }

        // Runs after the move, so an overshoot past the span is caught in this step and reversed
        // from the next one.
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

        }
    }


    void Flip()
    {
        // Switch the way the player is labelled as facing.
        facingRight = !facingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        // Negating the root's x scale mirrors the whole body.
        theScale.x *= -1;
        transform.localScale = theScale;

        if (!facingRight)
        {
            // The hp bar's x scale and local x position are set per facing: negated and placed at
            // 1.4 when turning left, reset to 5.6 and -0.25 when turning right.
            Vector3 theScale2 = hpBar.transform.localScale;
            theScale2.x *= -1;
            hpBar.transform.localScale = theScale2;
            Vector3 currentPos2 = hpBar.transform.localPosition;
            currentPos2.x = 1.4f;
            hpBar.transform.localPosition = currentPos2;
        }
        else
        {
            Vector3 theScale2 = hpBar.transform.localScale;
            theScale2.x = 5.6f;
            hpBar.transform.localScale = theScale2;
            Vector3 currentPos2 = hpBar.transform.localPosition;
            currentPos2.x = -0.25f;
            hpBar.transform.localPosition = currentPos2;
        }

    }


    public void takeDamage(int damage)
    {
        if (takeDamageEnable == false) { return; }
        if (isDead == true) { return; }

        //head anim
        animHead.SetTrigger("TakeDamage");

        takeDamageEnable = false;
        // Any further hit inside the next 0.1 s returns at the first gate.
        Invoke("takeDamageEnableReset", 0.1f);

        // hp is clamped at 0: with 3 hp a hit of 5 gives -2, stored as 0; the bar is updated to 0
        // of maxhp, then die runs.
        hp = hp - damage;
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
        // The bar goes at once. CancelInvoke ends patrol, polling and shooting, and isDead turns
        // FixedUpdate, shot and takeDamage into no-ops until the delayed remove.
        Destroy(hpBar);

        animLeg.Stop();

        isDead = true;
        CancelInvoke();

        //delete this object from screen

        Invoke("remove", 0.5f);

    }

    public void remove()
    {
        // Destroy takes effect at the end of the frame, so the position read below is still the
        // golem's.
        Destroy(gameObject);

        //we call golem mini yo 2 minions
        if (gameObject.tag == "Enemy_Golem")
        {
            // Two minis spawn 0.5 units to each side and are preset to walk apart; their Start
            // keeps these ways.
            Vector3 position1 = new Vector3(gameObject.transform.position.x + 0.5f, gameObject.transform.position.y, gameObject.transform.position.z);
            GameObject minion1 = (GameObject)Instantiate(miniGolemPrefab, position1, Quaternion.identity);
            minion1.GetComponent<GolemController>().xDirection = 0.5f;

            Vector3 position2 = new Vector3(gameObject.transform.position.x - 0.5f, gameObject.transform.position.y, gameObject.transform.position.z);
            GameObject minion2 = (GameObject)Instantiate(miniGolemPrefab, position2, Quaternion.identity);
            minion2.GetComponent<GolemController>().xDirection = -0.5f;
        }
        else if (gameObject.tag == "Enemy_Golem_Mini")
        {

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
            // The first blade object to hit is remembered and can't hit again. Any other blade
            // always deals damage and is not remembered. Example: blade A hits (damage, stored), A
            // again (nothing), blade B (damage), B again (damage).
            if (bladeOne == null)
            {
                takeDamage(other.GetComponent<BladeController>().damage);
                bladeOne = other.gameObject;
            }
            else if (bladeOne != other.gameObject)
            {
                takeDamage(other.GetComponent<BladeController>().damage);
            }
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
