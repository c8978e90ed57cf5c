/*
 * Changes the shield sprite only on the five levels that are multiples of ten, 10 through 50,
 * reading the level from the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShieldController : MonoBehaviour {

	public Sprite whiteShield;
	public Sprite yellowShield;
	public Sprite blueShield;
	public Sprite violetShield;
	public Sprite redShield;

	// Use this for initialization
	void Start () {
		int level = int.Parse(SceneManager.GetActiveScene().name);
		// Only exact matches change the sprite; any other level, such as 15, keeps whatever sprite
		// the renderer already had.
		if (level == 10) {
			gameObject.GetComponent<SpriteRenderer>().sprite = whiteShield;
		}
		if (level == 20) {
			gameObject.GetComponent<SpriteRenderer>().sprite = redShield;
		}
		if (level == 30) {
			gameObject.GetComponent<SpriteRenderer>().sprite = violetShield;
		}
		if (level == 40) {
			gameObject.GetComponent<SpriteRenderer>().sprite = blueShield;
		}
		if (level == 50) {
			gameObject.GetComponent<SpriteRenderer>().sprite = yellowShield;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
