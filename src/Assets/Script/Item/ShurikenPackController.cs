/*
 * Bobs up and down until the player or its sword touches it, then stops bobbing, climbs fast and
 * destroys itself half a second later.
 */
using UnityEngine;

public class ShurikenPackController : MonoBehaviour {

	private float speedUp;
	public bool hasEat;

	// Use this for initialization
	void Start () {
		hasEat = false;
		speedUp = 0.3f;
		Invoke ("updown", 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (hasEat == true) {
			// After pickup speedUp is 2, so the climb is 6 units per second. Before pickup, ±0.3
			// flipped every 0.5 s gives a bob of 0.15 units.
			Vector3 moveUp = new Vector3(0, speedUp * 3 * Time.deltaTime, 0);
			transform.position += moveUp;
		} else {
			Vector3 moveUp = new Vector3(0, speedUp * Time.deltaTime, 0);
			transform.position += moveUp;
		}
		
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" || other.tag == "Player Sword") {
			if (hasEat == false) {
				hasEat = true;
				eatCoin ();
			}
		}
	}
	
	public void updown() {
		speedUp *= -1;
		Invoke ("updown", 0.5f);
	}
	
	private void eatCoin() {
		CancelInvoke ("updown");
		speedUp = 2;
		Invoke ("Remove", 0.5f);
	}
	
	void Remove() {
		Destroy (gameObject);
	}
}
