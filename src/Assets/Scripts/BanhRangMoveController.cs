/*
 * Bobs the object vertically forever: a random 1–4 second pause, one second down, then one second
 * up. Each phase schedules the next through Invoke, and Update applies ySpeed.
 */
using UnityEngine;

public class BanhRangMoveController : MonoBehaviour {
    public float ySpeed;

    public float idleTime;

	// Use this for initialization
	void Start () {
        ySpeed = 0;
        idleTime = Random.Range(1f, 4f);
        Invoke("down", idleTime);
	}

    public void down() {
        ySpeed = -1;
        float down = 1;
        Invoke("up", down);
    }

    public void up() {
        ySpeed = 1;
        float up = 1;
        Invoke("idle", up);
    }

    public void idle() {
        ySpeed = 0;
        Invoke("down", idleTime);
    }
	
	// Update is called once per frame
	void Update () {
        // Each one-second phase covers 3 units, so the up phase undoes the down phase.
        Vector3 moveVector = new Vector3(0, ySpeed * 3 * Time.deltaTime, 0);
        transform.position += moveVector;
	}
}
