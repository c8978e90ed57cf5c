/*
 * Fires a DragonBallController projectile. shot shows archerDefault, and 0.1 s later shotWithDelay
 * spawns arrowPrefab at that position, mirrors it for a left shot, hands it direction, type and
 * damage, and hides archerDefault again.
 */
using UnityEngine;

public class DragonWeaponController : MonoBehaviour {

	public GameObject player;
	public GameObject archerDefault;
	public GameObject arrowPrefab;
	public bool directionRight;
	public int damage;
	public int type;

	// Use this for initialization
	void Start () {
		
	}
	
	public void shot(bool right) {
		archerDefault.SetActive (true);
		directionRight = right;
		// The direction is kept in a field because Invoke passes no arguments; a second shot
		// within 0.1 s overwrites it before the first shot fires.
		Invoke ("shotWithDelay", 0.1f);
	}

	public void shotWithDelay () {
		float directionValue = 1;

		if (directionRight == false) {
			directionValue *= -1;
		}
		Vector3 instantiatePosition =archerDefault.transform.position;
		Vector3 spawnPosition = new Vector3 (instantiatePosition.x, archerDefault.transform.position.y, archerDefault.transform.position.z);

		// intantiate bullet
		GameObject newBall = (GameObject)Instantiate (arrowPrefab, spawnPosition, Quaternion.identity);
		if (directionRight == false) {
			Vector3 currentScale = newBall.transform.localScale;
			// Negating the x scale mirrors the new projectile for a shot to the left.
			currentScale.x *= -1;
			newBall.transform.localScale = currentScale;
		}

		// intial bullet
		DragonBallController ballController = newBall.GetComponent<DragonBallController> ();
		ballController.getDirection (directionRight);
		ballController.getBallType( type);
		ballController.damage = damage;

		archerDefault.SetActive (false);
	}



	// Update is called once per frame
	void Update () {
		
	}
}
