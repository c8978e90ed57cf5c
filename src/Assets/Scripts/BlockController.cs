using UnityEngine;

public class BlockController : MonoBehaviour {
    public GameObject canxoay;

	// Use this for initialization
	void Start () {
	}

    public void enableCanxoay(bool enable) {
        if (enable) {
            canxoay.SetActive(true);
        } else {
            canxoay.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
