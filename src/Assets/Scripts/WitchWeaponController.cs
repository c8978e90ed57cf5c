/*
 * Fires the witch's projectile at once, with no delay. shot shows archerDefault, takes the facing
 * from the WitchController on player and calls shotWithDelay. shotWithDelay returns without firing
 * if that witch is dead; otherwise it spawns the prefab at archerDefault, mirrors it for a left
 * shot and passes direction and damage to its FireBoldController.
 */
using UnityEngine;

public class WitchWeaponController : MonoBehaviour {
	public GameObject player;
	public GameObject archerDefault;
	public GameObject arrowPrefab;
	public bool directionRight;
	public int damage;
	// Use this for initialization
	void Start () {

	}

	public void shot(){
		archerDefault.SetActive (true);
		directionRight = player.GetComponent<WitchController>().facingRight;
		shotWithDelay();
	}
	public void shotWithDelay(){
		if (player.GetComponent<WitchController> ().isDead) {
			return;
		}
		float directionFactor = 1.0f;
		if (directionRight == false) {
			directionFactor = directionFactor * (-1.0f);
		}
		var arrowObject = (GameObject)Instantiate (arrowPrefab, archerDefault.transform.position, Quaternion.identity);
		if (!directionRight) {
			Vector3 theScale = arrowObject.transform.localScale;
			theScale.x *= -1;
			arrowObject.transform.localScale = theScale;
		}
		FireBoldController arrowController = arrowObject.GetComponent<FireBoldController> ();
		arrowController.getDirection (directionRight);
		arrowController.damage = damage;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
