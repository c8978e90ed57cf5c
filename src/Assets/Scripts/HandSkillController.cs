using UnityEngine;

public class HandSkillController : MonoBehaviour {
	public GameObject weapon;

	// Use this for initialization
	void Start () {
	
	}

	public void weaponBossAttack(){
		weapon.GetComponent<BossWeaponController> ().attack ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
