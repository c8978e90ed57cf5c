/*
 * A projectile that picks its sprite from the scene number, flies sideways once given a direction,
 * and destroys itself when it leaves the view or touches the player, the player's sword or
 * ground-tagged colliders.
 */
using UnityEngine;

public class FireBoldController : MonoBehaviour {
	private float directionValue;
	public Sprite blue;
	public Sprite green;
	public Sprite yellow;
	public int damage;
	// Use this for initialization
	void Start () {
		// The active scene's name must parse as an integer or this throws; scenes 20 and below
		// keep the renderer's existing sprite.
		int sceneNumber = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		if(sceneNumber > 40){
			gameObject.GetComponent<SpriteRenderer>().sprite = yellow;
		}
		else if(sceneNumber > 30){
			gameObject.GetComponent<SpriteRenderer>().sprite = blue;
		}
		else if(sceneNumber > 20){
			gameObject.GetComponent<SpriteRenderer>().sprite = green;
		}
	}
	public void getDirection(bool right){
		if (right) {
			directionValue = 1.0f;
		} else {		
			directionValue = -1.0f;
		}
	}
	// Update is called once per frame
	void Update () {
		Vector3 movement = new Vector3 (directionValue * 7.0f  * Time.deltaTime, 0.0f, 0.0f);
		transform.position += movement;
	}

	void OnBecameInvisible () {
		Destroy (gameObject);
	}
	void remove(){
		Destroy (gameObject);
	}
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player" || other.tag == "Player sword") {
			Debug.Log ("Hit user");
			remove ();
		}
		if (other.tag == "CanBeGround") {
			remove ();
		}
	}
}
