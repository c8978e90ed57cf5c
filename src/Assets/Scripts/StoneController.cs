/*
 * A thrown stone launched by getDirection that switches its collider from trigger to solid after
 * 0.2 seconds, and is removed with an explosion effect when it touches the player or sword, or
 * stops moving sideways once solid.
 */
using UnityEngine;

public class StoneController : MonoBehaviour {
	private float directionValue;
	public int damage;
	// Use this for initialization
	void Start () {

	}
	public void getDirection(bool right){
		if (right) {
			directionValue = 1.0f;
		} else {		
			directionValue = -1.0f;
		}
		// For example, a rightward throw pushes with (120, 60), up and to the right.
		gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (120.0f * directionValue, 60.0f));
		Invoke ("beCameNotTrigger", 0.2f);
	}
	// Update is called once per frame
	void Update () {
		// While the collider is still a trigger, zero horizontal speed does not remove the stone.
		if(gameObject.GetComponent<Rigidbody2D>().velocity.x == 0.0f && gameObject.GetComponent<PolygonCollider2D>().isTrigger == false){
			remove ();
		}
	}
	void beCameNotTrigger(){
		gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
	}
	void OnBecameInvisible () {
		Destroy (gameObject);
	}
	void remove(){
		Vector3 pos = gameObject.transform.position;
		gameObject.GetComponent<ExploseEffectController> ().createEffectTypeInPosition (1, pos);
		Destroy (gameObject);
	}
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player" || other.tag == "Player sword") {
			remove ();
		}
	}
	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Player sword") {
			remove ();
		}
	}
}
