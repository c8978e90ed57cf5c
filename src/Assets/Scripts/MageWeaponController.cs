/*
 * Fires the mage's projectiles. Start picks the lightBall sprite from the active scene's number,
 * and shot only shows archerDefault and stores a direction. shotWithDelay, which shot does not
 * call, reads the MageController's facing itself, spawns and mirrors the prefab, passes direction
 * and damage to its FireBoldController and sets the animator's ShotDone trigger.
 */
using UnityEngine;

public class MageWeaponController : MonoBehaviour {
	public GameObject player;
	public GameObject archerDefault;
	public GameObject arrowPrefab;
	public bool directionRight;
	public Sprite blue;
	public Sprite green;
	public Sprite yellow;
	public GameObject lightBall;
	public int damage;
	// Use this for initialization
	void Start () {
		// Scene names must parse as integers or int.Parse throws. For scene "35" the second branch
		// picks blue, and scenes 20 and below keep the existing sprite.
		int sceneNumber = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		if(sceneNumber > 40){
			lightBall.GetComponent<SpriteRenderer>().sprite = yellow;
		}
		else if(sceneNumber > 30){
			lightBall.GetComponent<SpriteRenderer>().sprite = blue;
		}
		else if(sceneNumber > 20){
			lightBall.GetComponent<SpriteRenderer>().sprite = green;
		}
	}

	public void shot(bool right){
		archerDefault.SetActive (true);
		directionRight = right;
	}
	public void shotWithDelay(){
		if (player.GetComponent<MageController> ().isDead) {
			return;
		}
		directionRight = player.GetComponent<MageController>().facingRight;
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
		archerDefault.GetComponent<Animator> ().SetTrigger ("ShotDone");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
