/*
 * Deals melee damage to whichever valid object currently overlaps the attack trigger. The trigger
 * callbacks keep targetOn pointing at the latest matching collider, and startAttact later damages
 * it through the controller that matches its tag. isPlayer decides whether enemies or the Player
 * are valid targets, and owner is the reference point for working out which side a hit on the
 * Player came from.
 */
using UnityEngine;

public class MeleeAttackController : MonoBehaviour {
	public bool isPlayer;
	/// <summary>
	/// Only one target is held: a second overlapping enemy replaces the first, and null means
	/// startAttact does nothing.
	/// </summary>
	public GameObject targetOn;
	public Sprite normal;
	public Sprite blast;
	public int damage;
	public GameObject owner;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Damage lands only on the object held at call time, so it needs an earlier OnTriggerEnter2D
	/// for that object. Tags are distinct strings, so at most one branch below runs.
	/// </summary>
	public void startAttact(){
		if (targetOn != null) {
			if (isPlayer) {
				if (targetOn.tag == "Enemy") {
					targetOn.GetComponent<EnemyBoxController> ().takeDamage (damage);
				}
				if (targetOn.tag == "Enemy_Giant") {
					Debug.Log ("Damage him");
					targetOn.GetComponent<GiantController> ().takeDamage (damage);
				}
				if (targetOn.tag == "Enemy_Archer") {
					targetOn.GetComponent<ArcherBoxController> ().takeDamage (damage);
				}
				if (targetOn.tag == "Enemy_Golem") {
					targetOn.GetComponent<GolemController> ().takeDamage (damage);
				}
				// Mini golems share GolemController with full golems.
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
				if (targetOn.tag == "Enemy_Boss_Diablo") {
					targetOn.GetComponent<DiabloController>().takeDamage(damage);
				}
				if (targetOn.tag == "Enemy_Boss_IceQueen") {
					targetOn.GetComponent<IceQueenController>().takeDamage(damage);
				}
				if (targetOn.tag == "Enemy_Boss_PoisonWitch") {
					targetOn.GetComponent<PoisonWitchController>().takeDamage(damage);
				}
				if (targetOn.tag == "Enemy_Boss_Zeus") {
					targetOn.GetComponent<ZeusController>().takeDamage(damage);
				}
			} else {
				if (targetOn.tag == "Player") {
					// Example: a Player at x=5 hit by an owner at x=3 gets takeDamage(damage,
					// false); a Player at x=1 gets true.
					if (targetOn.transform.position.x > owner.transform.position.x) {
						targetOn.GetComponent<NinjaController> ().takeDamage (damage, false);
					} else {
						targetOn.GetComponent<NinjaController> ().takeDamage (damage, true);
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// A tag must appear both here and in OnTriggerExit2D, and in startAttact, to be both tracked
	/// and damaged.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (isPlayer) {
			if (other.tag == "Enemy" || other.tag == "Enemy_Giant" || other.tag == "Enemy_Archer" || other.tag == "Enemy_Golem" || other.tag == "Enemy_Golem_Mini" || other.tag == "Enemy_Mage" || other.tag == "Enemy_Witch" || other.tag == "Enemy_Dragon_Earth" || other.tag == "Enemy_Dragon_Fire" || other.tag == "Enemy_Dragon_Poison" || other.tag == "Enemy_Dragon_Ice" || other.tag == "Enemy_Dragon_Lightning" || other.tag == "Enemy_Boss_Samurai" || other.tag == "Enemy_Boss_Diablo" || other.tag == "Enemy_Boss_IceQueen" || other.tag == "Enemy_Boss_PoisonWitch" || other.tag == "Enemy_Boss_Zeus") {
				targetOn = other.gameObject;
				Debug.Log ("Connect him");
			}
		} else {
			if(other.tag == "Player"){
				targetOn = other.gameObject;
			}
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if (isPlayer) {
			if (other.tag == "Enemy" || other.tag == "Enemy_Giant" || other.tag == "Enemy_Archer" ||  other.tag == "Enemy_Golem" || other.tag == "Enemy_Golem_Mini" || other.tag == "Enemy_Mage" || other.tag == "Enemy_Witch" || other.tag == "Enemy_Dragon_Earth" || other.tag == "Enemy_Dragon_Fire" || other.tag == "Enemy_Dragon_Poison" || other.tag == "Enemy_Dragon_Ice" || other.tag == "Enemy_Dragon_Lightning" || other.tag == "Enemy_Boss_Samurai" || other.tag == "Enemy_Boss_Diablo" || other.tag == "Enemy_Boss_IceQueen" || other.tag == "Enemy_Boss_PoisonWitch" || other.tag == "Enemy_Boss_Zeus") {
				// Clears only when the leaving collider is the held target, so another enemy
				// exiting does not drop the current one.
				if (targetOn == other.gameObject) {
					targetOn = null;
				}
				Debug.Log ("Disconnect him");
			}
		} else {
			// On this side, any Player exit clears the target.
			if(other.tag == "Player"){
				targetOn = null;
			}
		}
	}
}
