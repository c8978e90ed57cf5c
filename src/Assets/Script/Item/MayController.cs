/*
 * Drifts sideways at 0.3 units per second and reverses every 4.5 s, while setObject is switched
 * off and on every 3 s. Each timer method schedules its own next call, so both loops repeat.
 */
using UnityEngine;

public class MayController : MonoBehaviour {

	public GameObject setObject;
	public float xSpeed;

	// Use this for initialization
	void Start () {
		xSpeed = 0.3f;
		Invoke ("disableSet", 3);
		Invoke ("flip", 4.5f);
	}

	public void disableSet() {
		setObject.SetActive (false);
		Invoke ("enableSet", 3);
	}

	public void enableSet() {
		setObject.SetActive (true);
		Invoke ("disableSet", 3);
	}

	public void flip() {
		xSpeed = -xSpeed;
		Invoke ("flip", 4.5f);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 moveUp = new Vector3(xSpeed * Time.deltaTime, 0, 0);
		transform.position += moveUp;
	}
}
