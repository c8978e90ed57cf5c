/*
 * Stays still until startMove is called. It then cycles: pause 2 seconds, descend, pause 2
 * seconds, ascend, with each step scheduling the next through Invoke.
 */
using UnityEngine;

public class DinhController : MonoBehaviour {
    public float ySpeed;

    public float idleTime;

	// Use this for initialization
	void Start () {
        ySpeed = 0;
	}

    public void startMove() {
        idleTime = 2;
        Invoke("down", idleTime);
    }

    public void down() {
        // At 1.3 units per second for 0.7 seconds the object moves about 0.91 units each way, so
        // it returns to its start.
        ySpeed = -1.3f;
        float down = 0.7f;
        Invoke("idleDown", down);
    }

    public void up() {
        ySpeed = 1.3f;
        float up = 0.7f;
        Invoke("idleUp", up);
    }

    public void idleDown() {
        ySpeed = 0;
        Invoke("up", idleTime);
    }

    public void idleUp() {
        ySpeed = 0;
        Invoke("down", idleTime);
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 moveVector = new Vector3(0, ySpeed * Time.deltaTime, 0);
        transform.position += moveVector;
	}
}
