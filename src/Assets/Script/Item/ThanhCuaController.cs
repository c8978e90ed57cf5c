using UnityEngine;
using UnityEngine.SceneManagement;

public class ThanhCuaController : MonoBehaviour {

	private float speed;

	// Use this for initialization
	void Start () {
		int level = int.Parse(SceneManager.GetActiveScene().name);
		if (level >= 31) {
			speed = Random.Range(0.7f, 1.2f);
		} else if (level >= 21) {
			speed = Random.Range(0.4f, 0.6f);
		} else {
			speed = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(speed!=0)
		{
			transform.Rotate(0, 0, 40*speed*Time.deltaTime);
		}
	}
}
