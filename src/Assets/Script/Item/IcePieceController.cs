using UnityEngine;

public class IcePieceController : MonoBehaviour {
	public float ySpeed;
	public float xSpeed;
	public int damageType;

	// Use this for initialization
	void Start () {
		ySpeed = -3;
		xSpeed = 1;
		transform.Rotate (0, 0, 25);
	}

	// Update is called once per frame
	void Update () {
		Vector3 moveUp = new Vector3(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0);
		transform.position += moveUp;
		
	}

	void OnBecameInvisible() {
		Destroy (this.gameObject);
	}

	void remove() {
		Vector3 effectPosition = gameObject.transform.position;
		gameObject.GetComponent<ExploseEffectController> ().createEffectTypeInPosition (damageType, effectPosition);
		Destroy (this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {
		// if hit player , or hit tag canbeground, stop and spawn effect
		if (other.tag == "Player" || other.tag == "Player sword") {
			remove ();
		}

		if (other.tag == "CanBeGround") {
			remove ();
		}
	}
}
