/*
 * Damages a player inside its trigger by 5 each second, starting one second after entry, until the
 * player leaves or this object is deactivated.
 */
using UnityEngine;

public class SetController : MonoBehaviour {
	public GameObject player;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player") {
			player = other.gameObject;
			Invoke ("damageOnPlayer", 1.0f);
		}
	}
	public void damageOnPlayer(){
		if (player != null && gameObject.activeSelf) {
			player.GetComponent<NinjaController> ().takeDamage (5, false);
			// Reschedules itself, forming the repeating tick that OnTriggerExit2D cancels.
			Invoke ("damageOnPlayer", 1.0f);
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if (other.tag == "Player") {
			player = null;
			CancelInvoke ("damageOnPlayer");
		}
	}
	void OnEnable(){
	}
}
