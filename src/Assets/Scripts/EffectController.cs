using UnityEngine;

public class EffectController : MonoBehaviour {
    public GameObject effectUnit;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void createEffectInPosition(int type, Vector3 pos) {
        for (int i=0;i<8;i++) {
            GameObject unit = (GameObject)Instantiate(effectUnit, pos, Quaternion.identity);
            unit.GetComponent<EffectObjectController>().getType(type);
        }
    }
}
