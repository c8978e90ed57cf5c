/*
 * Spins the object around Z at 90 degrees per second times a random factor, with faster factors
 * from level 21 on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BanhRangXoayController : MonoBehaviour {
    private float speed;

	// Use this for initialization
	void Start () {
        // Scene names must be integers, because int.Parse throws otherwise.
        int levelOrder = int.Parse(SceneManager.GetActiveScene().name);
        if (levelOrder >= 21) {
            speed = Random.Range(1.4f, 1.6f);
        } else {
            speed = Random.Range(1.0f, 1.2f);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (speed != 0) {
            transform.Rotate(0, 0, 90 * speed * Time.deltaTime);
        }
	}
}
