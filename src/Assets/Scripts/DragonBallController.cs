using UnityEngine;

/// <summary>
/// Drives a moving elemental ball. A setup call picks its sprite, glow sprite and damage type from
/// a type code, getDirection sets left or right, and Update moves and spins it every frame. The
/// ball is destroyed when it leaves the screen or touches player-tagged or ground-tagged colliders.
/// Earth and ice balls spawn an explosion effect first, and fire balls leave a fire trap on ground.
/// </summary>
public class DragonBallController : MonoBehaviour {
    /*
     * 1 earth
     * 2 fire
     * 4 poison
     * 5 lightning
     * 7 ice
    */

    public int myType;

    public Sprite fire, ice, poison, earth, lightning;

    public Sprite redcolor, bluecolor, greencolor, yellowcolor;

    public float ySpeed;
    public float xSpeed;

    public int damage;

    public int damageType;

    /// <summary>
    /// Stays 0 until getDirection is called; at 0 the ball neither moves sideways nor spins.
    /// </summary>
    private float directionValue;

    public bool shotHorizontal;

    public GameObject fireTrapPrefab, lightColor;

    // Use this for initialization
    void Start () {
		
	}

    public void getBallType(int type) {
        // Picks a random downward arc. When horizontal speed is under 0.7 the fall is fixed, so
        // xSpeed 0.5 gives ySpeed -3.
        ySpeed = Random.Range(-4.5f, -0.4f);
        xSpeed = Random.Range(0.0f, 2.2f);
        if (Mathf.Abs(xSpeed) < 0.7f) {
            ySpeed = -3.0f;
        }
        myType = type;
        // Earth (1) sets only the ball sprite and leaves lightColor's sprite as it was. An
        // unlisted code changes neither sprite nor damageType.
        if (myType == 1) {
            gameObject.GetComponent<SpriteRenderer>().sprite = earth;
            damageType = 1;
        } else if (myType == 2) {
            gameObject.GetComponent<SpriteRenderer>().sprite = fire;
            lightColor.GetComponent<SpriteRenderer>().sprite = redcolor;
            damageType = 2;
        } else if (myType == 7) {
            gameObject.GetComponent<SpriteRenderer>().sprite = ice;
            lightColor.GetComponent<SpriteRenderer>().sprite = bluecolor;
            damageType = 7;
        } else if (myType == 5) {
            gameObject.GetComponent<SpriteRenderer>().sprite = lightning;
            lightColor.GetComponent<SpriteRenderer>().sprite = yellowcolor;
            damageType = 5;
        } else if (myType == 4) {
            gameObject.GetComponent<SpriteRenderer>().sprite = poison;
            lightColor.GetComponent<SpriteRenderer>().sprite = greencolor;
            damageType = 4;
        }

        // Unlike getBallTypeHorizontal, this starts the skill effect for the chosen type.
        gameObject.GetComponent<SkillEffecController>().getTypeAndStartEffect(myType);
    }

    public void getBallTypeHorizontal(int type) {
        // Leaves xSpeed as previously set and shrinks the ball to quarter scale on x and y.
        ySpeed = 0;
        Vector3 sizeBall = gameObject.transform.localScale;
        sizeBall.x = 0.25f;
        sizeBall.y = 0.25f;
        gameObject.transform.localScale = sizeBall;

        myType = type;
        if (myType == 1) {
            gameObject.GetComponent<SpriteRenderer>().sprite = earth;
            damageType = 1;
        } else if (myType == 2) {
            gameObject.GetComponent<SpriteRenderer>().sprite = fire;
            lightColor.GetComponent<SpriteRenderer>().sprite = redcolor;
            damageType = 2;
        } else if (myType == 7) {
            gameObject.GetComponent<SpriteRenderer>().sprite = ice;
            lightColor.GetComponent<SpriteRenderer>().sprite = bluecolor;
            damageType = 7;
        } else if (myType == 5) {
            gameObject.GetComponent<SpriteRenderer>().sprite = lightning;
            lightColor.GetComponent<SpriteRenderer>().sprite = yellowcolor;
            damageType = 5;
        } else if (myType == 4) {
            gameObject.GetComponent<SpriteRenderer>().sprite = poison;
            lightColor.GetComponent<SpriteRenderer>().sprite = greencolor;
            damageType = 4;
        }
    }

    public void getDirection(bool right) {
        if (right) {
            directionValue = 1;
        } else {
            directionValue = -1;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // xSpeed is never negative here, so directionValue alone decides left or right, and the
        // 240 degrees-per-second spin follows it.
        Vector3 moveVector = new Vector3(directionValue * xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0);
        transform.position += moveVector;

        transform.Rotate(0, 0, -240 * directionValue * Time.deltaTime);
	}

    public void flyUp() {
        // Flips vertical direction and reschedules itself, so once called it reverses every 2
        // seconds until destroyed.
        ySpeed *= -1;
        Invoke("flyUp", 2f);
    }

    void OnBecameInvisible() {
        Destroy(gameObject);
    }

    void remove() {
        // Only earth and ice spawn an explosion effect before destruction.
        if ((myType == 1) || (myType == 7)) {
            Vector3 posOftrung = gameObject.transform.position;
            gameObject.GetComponent<ExploseEffectController>().createEffectTypeInPosition(myType, posOftrung);
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "MeleeAttack") {
        }

        if (other.tag == "Player" || other.tag == "Player sword") {
            remove();
        }

        // A fire ball places a fire trap 0.1 units below its contact point before it is removed.
        if (other.tag == "CanBeGround") {
            if (myType == 2) { //fire ball
                Vector3 pos = gameObject.transform.position;
                pos.y = pos.y - 0.1f;
                GameObject fireTrap = (GameObject)Instantiate(fireTrapPrefab, pos, Quaternion.identity);
                fireTrap.GetComponent<FireTrapController>().startFire(true);
            }            
            remove();
        }
    }
}
