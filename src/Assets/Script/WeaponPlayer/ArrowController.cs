/*
 * Moves a projectile sideways at 7 units per second in the direction set by getDirection. It is
 * destroyed when it leaves the view or enters a trigger tagged Player, Player sword or
 * CanBeGround. At start it picks a sprite from the level in the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArrowController : MonoBehaviour {

	private float directionValue;
	public int damage;
	public Sprite blue;
	public Sprite green;
	public Sprite yellow;

	// Use this for initialization
	void Start () {
		int level = int.Parse (SceneManager.GetActiveScene ().name);
		// Level 20 and below match no branch and keep the prefab's sprite.
		if (level > 40) {
			gameObject.GetComponent<SpriteRenderer> ().sprite = yellow;
		} else if (level > 30) {
			gameObject.GetComponent<SpriteRenderer> ().sprite = blue;
		} else if (level > 20) {
			gameObject.GetComponent<SpriteRenderer> ().sprite = green;
		}
	}
	
	public void getDirection(bool right) {
		if (right == true) {
			directionValue = 1;
		} else {
			directionValue = -1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// directionValue stays 0 until getDirection is called, so an arrow spawned without that
		// call sits still.
		Vector3 moveForward = new Vector3(directionValue * 7.0f * Time.deltaTime, 0, 0);
		transform.position += moveForward;
	}
	
	void OnBecameInvisible() {
		Destroy (this.gameObject);
	}
	
	void remove() {
		Destroy (this.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// if hit player , or hit tag canbeground, remove
		if (other.tag == "Player" || other.tag == "Player sword") {
			remove();
		}
		
		if (other.tag == "CanBeGround") {
			remove ();
		}
	}
}
