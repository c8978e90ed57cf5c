/*
 * Picks a water sprite by level, parsed from the active scene's name, and applies it once at start
 * to this object and to the two linked objects, waterFront and waterDetect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaterFrontController : MonoBehaviour {

	public Sprite waterBlue;
	public Sprite waterOrange;
	public Sprite waterCyan;
	public Sprite waterMay;

	public GameObject waterFront;
	public GameObject waterDetect;

	// Use this for initialization
	void Start () {
		int level = int.Parse (SceneManager.GetActiveScene ().name);
		// Blue is the fallback, so levels above 50 stay blue, as do levels 31 to 40; for example,
		// level 35 gets waterBlue.
		Sprite spriteWater = waterBlue;
		if (level <= 10) {
			spriteWater = waterBlue;
		} else if (level <= 20) {
			spriteWater = waterOrange;
		} else if (level <= 30) {
			spriteWater = waterCyan;
		} else if (level <= 40) {
			spriteWater = waterBlue;
		} else if (level <= 50) {
			spriteWater = waterMay;
		}

		gameObject.GetComponent<SpriteRenderer> ().sprite = spriteWater;
		waterFront.GetComponent<SpriteRenderer> ().sprite = spriteWater;
		waterDetect.GetComponent<SpriteRenderer> ().sprite = spriteWater;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
