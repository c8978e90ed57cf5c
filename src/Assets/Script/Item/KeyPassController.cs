using UnityEngine;

public class KeyPassController : MonoBehaviour {

	private float speed;


	// Use this for initialization
	void Start () {
		
	}
	
	public void unlockPass() {
		speed = 1;
		Invoke ("rotateend", 1);
	}

	public void rotateend() {
		speed = 0;
	}
	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 0, -88*speed*Time.deltaTime);
	}
}
