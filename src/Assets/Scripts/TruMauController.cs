/*
 * Shows a floating number such as "-25" that rises at 1 unit per second and destroys itself one
 * second after getHPAndUp.
 */
using UnityEngine;

public class TruMauController : MonoBehaviour {
    public float upSpeed;

	// Use this for initialization
	void Start () {
        upSpeed = 1.0f;
        // Draws the text in the Character sorting layer at order 5.
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Character";
        gameObject.GetComponent<MeshRenderer>().sortingOrder = 5;
	}

    public void getHPAndUp(int hp) {
        gameObject.GetComponent<TextMesh>().text = "-" + hp;
        Invoke("remove", 1.0f);
    }

    public void remove() {
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 moveVector = new Vector3(0, upSpeed * Time.deltaTime, 0);
        transform.position += moveVector;
	}
}
