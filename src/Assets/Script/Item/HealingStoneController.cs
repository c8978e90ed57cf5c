using UnityEngine;

public class HealingStoneController : MonoBehaviour {

	public bool healingEnable;
	public Sprite stoneOn;
	public Sprite stoneOff;

	// Use this for initialization
	void Start () {
		healingEnable = true;
	}
	
	public void healingOff() {
		healingEnable = false;
		gameObject.GetComponent<SpriteRenderer>().sprite = stoneOff;
		Invoke ("healingOn",60); // healing stone is enable after minute
	}

	public void healingOn() {
		gameObject.GetComponent<SpriteRenderer>().sprite = stoneOn;
		healingEnable = true;
	}
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player" && healingEnable == true) {
			Invoke ("healingOff", 0.3f);
		}
	}
}
