using UnityEngine;

public class BanhRangController : MonoBehaviour {
	public int damage;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
