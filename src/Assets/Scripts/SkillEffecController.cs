/*
 * Leaves a trail behind a moving object: a type code picks the effect type, then every 0.05
 * seconds three effect objects spawn where the object was on the previous tick.
 */
using UnityEngine;

public class SkillEffecController : MonoBehaviour {
	public GameObject effectSkillUnit;
	public int mytype;
	public Vector3 oldPos;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Codes without a mapping leave mytype unchanged; code 7 maps to 11, the same as code 3.
	/// </summary>
	public void getTypeAndStartEffect(int type){
		if (type == 1) {
			mytype = 10;
		} else if (type == 2) {
			mytype = 7;
		} else if (type == 3) {
			mytype = 11;
		} else if(type == 4){
			mytype = 13;
		}
		if (type == 12) {
			mytype = type;
		}
		if (type == 7) {
			mytype = 11;
		}
		if (type == 5) {
			mytype = 12;
		}
		Invoke ("createEffectInPosition", 0.05f);
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void createEffectInPosition(){
		for (int i = 0; i < 3; i++) {
			var effectObject = (GameObject)Instantiate (effectSkillUnit, oldPos, Quaternion.identity);
			effectObject.GetComponent<EffectObjectController> ().getType (mytype);
		}
		oldPos = gameObject.transform.position;
		Invoke ("createEffectInPosition", 0.05f);
	}
}
