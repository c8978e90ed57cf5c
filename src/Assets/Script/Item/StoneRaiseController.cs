using UnityEngine;

public class StoneRaiseController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float timeToRemoveStone = Random.Range(1.5f, 2);
		Invoke ("remove", timeToRemoveStone);
	}

	void remove() {
		Destroy (gameObject);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
