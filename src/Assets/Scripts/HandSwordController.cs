using UnityEngine;

public class HandSwordController : MonoBehaviour {
	public GameObject meleeAttack;
	// Use this for initialization
	void Start () {
	
	}
	public void attack(){
		meleeAttack.GetComponent<MeleeAttackController>().startAttact ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
