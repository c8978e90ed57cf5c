/*
 * Spawns the player's two projectiles after a 0.1 second delay: shot queues a shuriken and blade
 * queues a blade. Each stores the direction first, so the delayed method can place the prefab
 * beside the player and pass it damage and direction through its controller.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public GameObject player;
	public GameObject shurikenPrefab;
	public GameObject bladePrefab;
	public bool directionRight;
	public int shurikenDamage;
	public int blastDamage;
	// Use this for initialization
	void Start () {
	
	}

	public void shot(bool right){
		// The delayed call reads directionRight when it runs, so a second call within 0.1 seconds
		// changes the side of both pending throws.
		directionRight = right;
		Invoke ("shotWithDelay", 0.1f);
	}
	public void blade(bool right){
		directionRight = right;
		Invoke ("bladeWithDelay", 0.1f);
	}
	public void shotWithDelay(){
		float directionFactor = 1.0f;
		if (directionRight == false) {
			directionFactor = directionFactor * (-1.0f);
		}
		// Example: a player at x=2 facing left gets a shuriken at x=1.8, 0.1 below the player.
		Vector3 spawnPosition = new Vector3 (player.transform.position.x + directionFactor * 0.2f, player.transform.position.y-0.1f, player.transform.position.z);
		var shutObject = (GameObject)Instantiate (shurikenPrefab, spawnPosition, Quaternion.identity);
		ShurikenController shutController = shutObject.GetComponent<ShurikenController> ();
		shutController.damage = shurikenDamage;
		shutController.getDirection (directionRight);
	}
	public void bladeWithDelay(){
		float directionFactor = 1.0f;
		if (directionRight == false) {
			directionFactor = directionFactor * (-1.0f);
		}
		// The blade spawns 1.5 ahead and 0.3 up, and unlike the shuriken it is mirrored when
		// facing left.
		Vector3 spawnPosition = new Vector3 (player.transform.position.x + directionFactor * 1.5f, player.transform.position.y + 0.3f, player.transform.position.z);
		var bladeObject = (GameObject)Instantiate (bladePrefab, spawnPosition, Quaternion.identity);
		if (!directionRight) {
			Vector3 theScale = bladeObject.transform.localScale;
			theScale.x *= -1;
			bladeObject.transform.localScale = theScale;
		}
		BladeController bladeController = bladeObject.GetComponent<BladeController> ();
		bladeController.damage = blastDamage;
		bladeController.getDirection (directionRight);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
