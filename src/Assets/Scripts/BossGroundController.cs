using UnityEngine;

public class BossGroundController : MonoBehaviour {
    public GameObject nextBlock;

	// Use this for initialization
	void Start () {
        nextBlock.SetActive(false);
	}

    public void enableNextBlock() {
        nextBlock.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
