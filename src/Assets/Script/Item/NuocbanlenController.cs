/*
 * Sets a sprite chosen by level, parsed from the active scene's name, and then destroys its own
 * object 0.3 s after start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NuocbanlenController : MonoBehaviour {

	public Sprite nuocxanh;
	public Sprite nuocdacam;
	public Sprite nuocLuc;
	public Sprite nuocTrang;

	// Use this for initialization
	void Start () {
		int level = int.Parse(SceneManager.GetActiveScene().name);
		// Levels fall into bands of ten. Levels 1 to 10 and 31 to 40 use nuocxanh; for example,
		// level 35 does. Above 50 nothing is assigned, so the renderer keeps its current sprite.
		if (level <= 10) {
			gameObject.GetComponent<SpriteRenderer>().sprite = nuocxanh;
		} else if (level <= 20) {
			gameObject.GetComponent<SpriteRenderer>().sprite = nuocdacam;
		} else if (level <= 30) {
			gameObject.GetComponent<SpriteRenderer>().sprite = nuocLuc;
		} else if (level <= 40) {
			gameObject.GetComponent<SpriteRenderer>().sprite = nuocxanh;
		} else if (level <= 50) {
			gameObject.GetComponent<SpriteRenderer>().sprite = nuocTrang;
		}
		Invoke ("remove", 0.3f);
	}

	public void remove() {
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
