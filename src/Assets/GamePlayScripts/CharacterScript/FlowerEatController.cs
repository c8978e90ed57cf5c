/*
 * Moves the object up and down forever: 3 s still, then 1 s rising at 1.9, then 3 s still, then 1
 * s falling.
 */
using UnityEngine;

public class FlowerEatController : MonoBehaviour {
	
	public float ySpeed;
    // Use this for initialization
    void Start () {
		idle ();
	}
	private void idle (){
		ySpeed = 0;
		Invoke ("up", 3);
	}
	private void up(){
		ySpeed = 1.9f;
		Invoke ("idleUp", 1);
	}
	private void idleUp(){
		ySpeed = 0;
		Invoke ("down",3);
	}
	private void down(){
		ySpeed = -1.9f;
		Invoke ("idle", 1);
	}
	
    // Update is called once per frame
    void Update () {
		// Speed times frame time keeps each 1 s move at 1.9 units.
		Vector3 stepMove =  new Vector3(0f, ySpeed *Time.deltaTime, 0f);
		transform.position += stepMove;
	}
}
