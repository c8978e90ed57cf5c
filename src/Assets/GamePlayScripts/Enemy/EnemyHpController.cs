/*
 * Shows enemy health by scaling the bar's x to current over max, so 30 of 60 gives half width.
 */
using UnityEngine;

public class EnemyHpController : MonoBehaviour {
	
	public GameObject currentHpBar;
	
	void Start () {
	
	}
	public void updateHp(float current, float max){
		float percentage = current / max;
		currentHpBar.transform.localScale = new Vector3(percentage, 1, 1);
	}
	public void remove(){
		Destroy (gameObject);
	}
	
	void Update () {
	
	}
}
