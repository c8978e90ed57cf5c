/*
 * Fires one projectile toward a chosen side. shot shows archerDefault and stores the direction.
 * 0.1 seconds later, shotWithDelay spawns the prefab at archerDefault's position, mirrors it when
 * facing left, hands it direction and damage through its StoneController, and hides archerDefault
 * again.
 */
using UnityEngine;

public class GolemWeaponController : MonoBehaviour {
	public GameObject player;
	public GameObject archerDefault;
	public GameObject arrowPrefab;
	public bool directionRight;
	public int damage;
	// Use this for initialization
	void Start () {
	
	}

	public void shot(bool right){
		archerDefault.SetActive (true);
		directionRight = right;
		// Invoke finds the method by its name string, so renaming shotWithDelay stops the shot.
		Invoke ("shotWithDelay", 0.1f);
	}
	public void shotWithDelay(){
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
		StoneController arrowController = arrowObject.GetComponent<StoneController> ();
		arrowController.getDirection (directionRight);
		arrowController.damage = damage;
		archerDefault.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
