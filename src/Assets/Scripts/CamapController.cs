/*
 * Patrols horizontally at 1 unit per second, mirroring the sprite and reversing every random 2–4
 * seconds.
 */
using UnityEngine;

public class CamapController : MonoBehaviour {
    private float xSpeed;

    private float timeGuard;

	// Use this for initialization
	void Start () {
        xSpeed = -1;
        timeGuard = Random.Range(2f, 4f);
        // The first turn flips -1 to 1, so movement starts rightward with a mirrored scale.
        turn();
	}

    public void turn() {
        Vector3 ts = gameObject.transform.localScale;
        ts.x = ts.x * -1;
        gameObject.transform.localScale = ts;
        xSpeed = -1f * xSpeed;
        Invoke("turn", timeGuard);
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 moveVector = new Vector3(xSpeed * 1 * Time.deltaTime, 0, 0);
        transform.position += moveVector;
	}
}
