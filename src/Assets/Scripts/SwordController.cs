/*
 * Sword hitbox that damages whatever tagged object it currently overlaps, player or enemy alike.
 * The trigger callbacks keep targetOn on the latest matching collider, and startAttact damages it
 * through the controller for its tag, judging the Player's side against the sword's own position.
 * isAttacking is raised by startAttact and lowered by endAttack, and goBlast swaps in the blast
 * sprite for 0.4 seconds.
 */
using UnityEngine;

public class SwordController : MonoBehaviour {
	public bool isAttacking;
	public GameObject targetOn;
	public Sprite normal;
	public Sprite blast;
	public int damage;
	// Use this for initialization
	void Start () {
		isAttacking = false;
	}
	/// <summary>
	/// Damage is applied once per call to the object held at that moment; isAttacking is set even
	/// when nothing is held.
	/// </summary>
	public void startAttact(){
		isAttacking = true;
		if (targetOn != null) {
			if (targetOn.tag == "Enemy") {
				targetOn.GetComponent<EnemyBoxController> ().takeDamage (damage);
			}
			if (targetOn.tag == "Player") {
				// Example: a Player at x=4 and a sword at x=2 gives takeDamage(damage, false).
				if (targetOn.transform.position.x > gameObject.transform.position.x) {
					targetOn.GetComponent<NinjaController> ().takeDamage (damage, false);
				} else {
					targetOn.GetComponent<NinjaController> ().takeDamage (damage, true);
				}
			}
			if (targetOn.tag == "Enemy_Archer") {
				targetOn.GetComponent<ArcherBoxController> ().takeDamage (damage);
			}
			if (targetOn.tag == "Enemy_Golem") {
				targetOn.GetComponent<GolemController> ().takeDamage (damage);
			}
			if(targetOn.tag == "Enemy_Golem_Mini"){
				targetOn.GetComponent<GolemController> ().takeDamage (damage);
			}
			if (targetOn.tag == "Enemy_Mage") {
				targetOn.GetComponent<MageController> ().takeDamage (damage);
			}
			if (targetOn.tag == "Enemy_Witch") {
				targetOn.GetComponent<WitchController> ().takeDamage (damage);
			}
			if (targetOn.tag == "Enemy_Dragon_Fire" || targetOn.tag == "Enemy_Dragon_Earth" || targetOn.tag == "Enemy_Dragon_Poison" || targetOn.tag == "Enemy_Dragon_Ice" || targetOn.tag == "Enemy_Dragon_Lightning") {
				targetOn.GetComponent<DragonController> ().takeDamage (damage);
			}
			if (targetOn.tag == "Enemy_Boss_Samurai") {
				targetOn.GetComponent<SamuraiController>().takeDamage(damage);
			}
		}
	}
	public void endAttack(){
		isAttacking = false;
	}
	public void goBlast(){
		gameObject.GetComponent<SpriteRenderer>().sprite = blast;
		// endBlast is looked up by name. Calling goBlast again within 0.4 seconds queues a second
		// restore, and the first restore ends the new blast early.
		Invoke ("endBlast", 0.4f);
	}
	public void endBlast(){
		gameObject.GetComponent<SpriteRenderer>().sprite = normal;
	}
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Enemy" || other.tag == "Enemy_Archer" || other.tag == "Enemy_Golem" || other.tag == "Enemy_Golem_Mini" || other.tag == "Enemy_Mage" || other.tag == "Enemy_Witch" || other.tag == "Player" || other.tag == "Enemy_Dragon_Earth" || other.tag == "Enemy_Dragon_Fire" || other.tag == "Enemy_Dragon_Poison" || other.tag == "Enemy_Dragon_Ice" || other.tag == "Enemy_Dragon_Lightning" || other.tag == "Enemy_Boss_Samurai") {
			targetOn = other.gameObject;
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if (other.tag == "Enemy" || other.tag == "Enemy_Archer" || other.tag == "Enemy_Golem" || other.tag == "Enemy_Golem_Mini" || other.tag == "Enemy_Mage" || other.tag == "Enemy_Witch" || other.tag == "Player" || other.tag == "Enemy_Dragon_Earth" || other.tag == "Enemy_Dragon_Fire" || other.tag == "Enemy_Dragon_Poison" || other.tag == "Enemy_Dragon_Ice" || other.tag == "Enemy_Dragon_Lightning" || other.tag == "Enemy_Boss_Samurai") {
			// Clears only if the leaving object is the one held, so an earlier overlap exiting
			// keeps a newer target.
			if (targetOn == other.gameObject) {
				targetOn = null;
			}
		}
	}
}
