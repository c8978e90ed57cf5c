/*
 * Collects the coin once when the player or player sword touches it, then floats it upward and
 * destroys it half a second later.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {
    private float speedUp;

    public bool hasEat;

	// Use this for initialization
	void Start () {
        hasEat = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (hasEat) {
            // speedUp stays 0 until eatCoin sets it to 2, which gives 6 units per second upward.
            Vector3 move = new Vector3(0, speedUp * 3 * Time.deltaTime, 0);
            transform.position += move;
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Player Sword") {
            if (!hasEat) {
                hasEat = true;
                eatCoin();
            }
        }
    }

    void eatCoin() {
                
        speedUp = 2.0f;
        Invoke("Remove", 0.5f);
    }

    void Remove() {
        Destroy(gameObject);
    }
}
