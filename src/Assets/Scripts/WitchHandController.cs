using UnityEngine;

public class WitchHandController : MonoBehaviour {
	public GameObject weapon;
	// Use this for initialization
	void Start () {
	
	}
	public void shot(){
		weapon.GetComponent<WitchWeaponController> ().shot();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
