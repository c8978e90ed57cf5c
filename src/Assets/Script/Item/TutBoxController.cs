/*
 * Shows a tutorial message when the player or its sword enters this box's trigger. The text is
 * chosen by the box's step number and passed to the Console on the linked object.
 */
using UnityEngine;

public class TutBoxController : MonoBehaviour {

	public int step;
	public GameObject console;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" || other.tag == "Player sword") {
			showTut();
		}
	}

	public void showTut() {
		string tut = string.Empty;
		// The steps are separate ifs, not a chain; an unlisted step such as 9 leaves the text
		// empty, and the empty text is still sent.
		if (step == 1) {
			tut = "Press jump button to jump!";
		} 
		if (step == 2) {
			tut = "Press jump  button twice to jump higher!";
		} 
		if (step == 21) {
			tut = "Avoid trap!";
		} 
		if (step == 3) {
			tut = "Enemy appear! Attack him by your sword or throw shuriken (1/3 damage)";
		} 
		if (step == 4) {
			tut = "Healing potion can healing you!";
		} 
		if (step == 5) {
			tut = "You can use skill Invisible to silent assassinate, or Shield to protect";
		} 
		if (step == 6) {
			tut = "You need key to pass the lock house!";
		} 
		if (step == 7) {
			tut = "It is a lot of enemy! Time to use skill Slash!";
		} 
		if (step == 8) {
			tut = "Collect gold to upgrade charactor!";
		} 
		// Without a linked console, nothing is shown.
		if (console != null) {
			console.GetComponent<Console>().showtTuttext(tut);
		}
	}
}
