/*
 * A thrown star that moves 7 units per second in the direction set by getDirection while spinning,
 * and destroys itself when it leaves the view, hits any listed enemy tag, or hits ground-tagged
 * colliders.
 */
using UnityEngine;

public class ShurikenController : MonoBehaviour {
	private float directionValue;
	public int damage;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Until this is called, directionValue is 0 and the star neither moves nor spins.
	/// </summary>
	public void getDirection(bool right){
		if (right) {
			directionValue = 1.0f;
		} else {		
			directionValue = -1.0f;
		}
	}
	// Update is called once per frame
	void Update () {
		Vector3 movement = new Vector3 (directionValue * 7.0f * Time.deltaTime, 0.0f, 0.0f);
		transform.position += movement;
		// Spins 240 degrees per second, clockwise when moving right and counterclockwise when
		// moving left, because the sign follows directionValue.
		transform.Rotate(0,0,-240.0f * directionValue * Time.deltaTime);
	}
	void OnBecameInvisible () {
		Destroy (gameObject);
	}
	void remove(){
		Destroy (gameObject);
	}
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Enemy" || other.tag == "Enemy_Archer" || other.tag == "Enemy_Golem" || other.tag == "Enemy_Golem_Mini"  || other.tag == "Enemy_Giant"  || other.tag == "Enemy_Witch" || other.tag == "Enemy_Mage" || other.tag == "Enemy_Dragon_Earth" || other.tag == "Enemy_Dragon_Fire" || other.tag == "Enemy_Dragon_Poison" || other.tag == "Enemy_Dragon_Ice" || other.tag == "Enemy_Dragon_Lightning" || other.tag == "Enemy_Boss_Samurai"  || other.tag == "Enemy_Boss_Diablo" || other.tag == "Enemy_Boss_IceQueen" || other.tag == "Enemy_Boss_PoisonWitch" || other.tag == "Enemy_Boss_Zeus") {
			remove ();
		}
		if (other.tag == "CanBeGround") {
			remove ();
		}
	}
}
