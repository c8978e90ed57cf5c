/*
 * Spends one key to open the lock when the player or its sword enters the trigger while the lock
 * is still shut. The lowered count is written back to GameNinjaController, to the player's
 * NinjaController and to the key display, and then the linked object's unlockPass runs.
 */
using UnityEngine;

public class KeyLockController : MonoBehaviour {

	public bool unlock;
	public GameObject unlockObject;
	public GameObject gameControl;

	// Use this for initialization
	void Start () {
		gameControl = GameObject.FindGameObjectWithTag ("GameControl");
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" || other.tag == "Player Sword") {
			if (unlock == false) {
				if (gameControl != null && gameControl.GetComponent<GameNinjaController>().key > 0) {
					int currentKey = gameControl.GetComponent<GameNinjaController>().key;
					currentKey --;
					gameControl.GetComponent<GameNinjaController>().key = currentKey;
					gameControl.GetComponent<GameNinjaController>().player.GetComponent<NinjaController>().keyget = currentKey;
					gameControl.GetComponent<GameNinjaController>().updateKey (currentKey);
					unlockObject.GetComponent<KeyPassController>().unlockPass();
					// Marking the lock open stops later touches from spending another key or
					// raising the need-key alert.
					unlock = true;
				} else {
					gameControl.GetComponent<GameNinjaController>().needKeyAlert();
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
