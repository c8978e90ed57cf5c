/*
 * Ends the level when the player first touches this object. It spawns nuocbanlen 3.4 units above
 * this object at the player's x and plays a water sound if a sound manager exists. After one
 * second it reports a loss to the game controller.
 */
using UnityEngine;

public class WaterController : MonoBehaviour {
    public GameObject gameControl;
    public GameObject nuocbanlen;

    public GameObject player;
    public GameObject nuoc;

    public bool isCollided;

	// Use this for initialization
	void Start () {
        isCollided = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        // isCollided makes later collisions do nothing, so gameOver is scheduled only once.
        if (coll.gameObject.tag == "Player" && !isCollided) { //player down on ground
            isCollided = true;
            Vector2 vt = coll.gameObject.transform.position;

            Vector3 pos = new Vector3(vt.x, gameObject.transform.position.y + 3.4f, gameObject.transform.position.z);
            nuoc = (GameObject)Instantiate(nuocbanlen, pos, Quaternion.identity);

            player = coll.gameObject;

            //play sound
            if (GameObject.FindGameObjectWithTag("SoundManager") != null) {
                GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playWaterFallSound();
            }

            Invoke("gameOver", 1.0f);
        }
    }

    void gameOver() {
        gameControl.GetComponent<GameNinjaController>().gameOver(false);
    }
}
