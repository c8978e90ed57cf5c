/*
 * A platform whose speed scales with the scene number; moving types reverse on a timer, and a
 * player who lands on top is carried by adding the platform's per-frame movement to the player's
 * position, while type 3 sets the Animator's Gone flag instead.
 */
using UnityEngine;

public class WoodController : MonoBehaviour {
	public int type;
	public float xSpeed;
	public float ySpeed;
	public GameObject player;
	public Sprite redWood;
	public Sprite moveWood;
	private float speedValue = 1.0f;
	// Use this for initialization
	void Start () {
		int sceneNumber = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		if(sceneNumber <= 10){
			speedValue = 0.5f;
		}
		else if(sceneNumber <= 20){
			speedValue = 0.75f;
		}
		else if(sceneNumber <= 30)
		{
			speedValue = 1.0f;
		}
		else if(sceneNumber <= 40)
		{
			speedValue = 1.25f;
		}
		if(type == 1)
		{
			// turn flips the sign immediately, so type 1 starts moving right at speedValue and
			// type 2 starts moving up.
			xSpeed = -speedValue;
			turn ();
			gameObject.GetComponent<SpriteRenderer>().sprite = moveWood;
		}
		else if(type == 2)
		{
			ySpeed = -speedValue;
			turn ();
			gameObject.GetComponent<SpriteRenderer>().sprite = moveWood;
		}
		else if(type == 3)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = redWood;
		}
	}
	public void turn(){
		xSpeed = -1.0f * xSpeed;
		ySpeed = -1.0f * ySpeed;
		// Reverses every 2 / speedValue seconds, e.g. 4 seconds at speed 0.5, so each horizontal
		// leg covers 4.5 units in any scene.
		float timeDelay = 2.0f / speedValue;
		Invoke ("turn", timeDelay);
	}
	// Update is called once per frame
	void Update () {
		Vector3 movement = new Vector3 (xSpeed * 2.25f * Time.deltaTime, ySpeed * 3.0f * Time.deltaTime, 0.0f);
		transform.position += movement;
		if(player){
			player.transform.position += movement;
		}
	}
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			float sizeHeight;
			sizeHeight = coll.gameObject.GetComponent<SpriteRenderer> ().bounds.size.y;
			// Counts the player as riding only when the platform's centre is at or below the
			// player's bottom edge.
			if (transform.position.y <= coll.gameObject.transform.position.y - sizeHeight/2) {
				player = coll.gameObject;
				if (type == 3) {
					gameObject.GetComponent<Animator> ().SetBool ("Gone", true);
				}
			}
		}

	}
	void OnCollisionStay2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player") {
		}
	}
	void OnCollisionExit2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") {
			player = null;
		}
	}
	public void remove(){
		player = null;
		Destroy (gameObject);
	}
}
