/*
 * Fires an arrow toward a chosen side. shot shows archerDefault and records the direction. 0.1
 * seconds later, shotWithDelay spawns the arrow at archerDefault's position, mirrors it on x when
 * facing left, sets its damage and direction through ArrowController and hides archerDefault.
 */
using UnityEngine;

public class WeaponArcherController : MonoBehaviour {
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
		Invoke ("shotWithDelay", 0.1f);
	}
	public void shotWithDelay(){
		float directionFactor = 1.0f;
		if (directionRight == false) {
			directionFactor = directionFactor * (-1.0f);
		}
		var arrowObject = (GameObject)Instantiate (arrowPrefab, archerDefault.transform.position, Quaternion.identity);
		// Negating localScale.x flips the arrow to face left.
		if (!directionRight) {
			Vector3 theScale = arrowObject.transform.localScale;
			theScale.x *= -1;
			arrowObject.transform.localScale = theScale;
		}
		ArrowController arrowController = arrowObject.GetComponent<ArrowController> ();
		arrowController.damage = damage;
		arrowController.getDirection (directionRight);
		archerDefault.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
