using UnityEngine;

public class TargetController : MonoBehaviour {
    public GameObject gameControl;

	// Use this for initialization
	void Start () {
        gameControl = GameObject.FindGameObjectWithTag("GameControl");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player") { //pass level
            gameControl.GetComponent<GameNinjaController>().gameOver(true);
        }
    }
}
