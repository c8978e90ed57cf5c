/*
 * Flies sideways at 9 units per second once getDirection sets its sign, and is destroyed after it
 * leaves the view. Its trigger handler does nothing, so hits do not remove it.
 */
using UnityEngine;

public class BladeController : MonoBehaviour {

	private float directionValue;
	public int damage;

	// Use this for initialization
	void Start () {
		
	}

	public void getDirection(bool right) {
		if (right == true) {
			directionValue = 1;
		} else {
			directionValue = -1;
		}

		// update effect
		gameObject.GetComponent<SkillEffecController>().getTypeAndStartEffect (12);
	}

	// Update is called once per frame
	void Update () {
		Vector3 moveForward = new Vector3(directionValue * 9f * Time.deltaTime, 0, 0);
		transform.position += moveForward;
		
	}
	
	void OnBecameInvisible() {
		Destroy (this.gameObject);
	}

	void remove() {
		Destroy (this.gameObject);
	}
	void OnTriggerEnter2D(Collider2D other) {
	}
}
