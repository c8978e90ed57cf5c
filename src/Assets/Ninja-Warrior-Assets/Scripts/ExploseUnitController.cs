/*
 * A single burst piece. It picks a sprite from a type code and moves each frame by xSpeed and
 * ySpeed. slowDown reschedules itself every 0.12 s to reduce the speed, and some types spin.
 * remove runs after 0.5 s, cancels the slowDown chain and destroys the object.
 */
using UnityEngine;

public class ExploseUnitController : MonoBehaviour {

	public Sprite icePiece;
	public Sprite icePiece2;
	public Sprite meteorPiece;
	public Sprite firePiece;
	public Sprite sparklePiece;
	public Sprite stonePiece;
	public Sprite circle;
	private bool rotate;
	private float xSpeed;
	private float ySpeed;
	private float randomRotate;
	private float force;
	private float myangle;
	

	// Use this for initialization
	void Start () 
	{
		randomRotate = Random.Range(120f,240f);
	}

	public void getTypeAndAngle(int type, float angle)
	{
		myangle = angle;
		rotate = false;
		// Types with no branch keep the prefab's sprite, and types 4 and 5 share the sparkle
		// sprite.
		if(type == 6)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = meteorPiece;
			rotate = true;
		}
		else if(type == 3)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = icePiece;
			rotate = true;
		}
		else if(type == 7)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = icePiece2;
			rotate = true;
		}
		else if(type == 2)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = firePiece;
		}
		else if(type == 5)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = sparklePiece;
		}
		else if (type == 4) 
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = sparklePiece;
		}
		else if(type == 1)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = stonePiece;
			rotate = true;
		}
		else if(type == 314)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = circle;
			rotate = true;
		}
		force = Random.Range(0.15f, 0.2f);
		
		xSpeed = force * Mathf.Sin(angle);
		ySpeed = force * Mathf.Cos(angle);

		// The first slowdown runs at once. For example, force 0.15 becomes 0.13 now and keeps
		// falling by 0.02 per call, never below 0.
		slowDown();

		Invoke("remove", 0.5f);
	}

	public void slowDown()
	{
		force = force - 0.02f;
		if(force < 0)
		{
			force = 0;
		}
		xSpeed = force * Mathf.Sin(myangle);
		ySpeed = force * Mathf.Cos(myangle);
		Invoke("slowDown", 0.12f);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = gameObject.transform.position;
		Vector3 newPos = new Vector3(pos.x + xSpeed, pos.y + ySpeed, pos.z);
		gameObject.transform.position = newPos;
		if(rotate)
		{
			// Rotation is scaled by deltaTime, so the piece spins at 120 to 240 degrees per second
			// whatever the frame rate.
			transform.Rotate(0,0, randomRotate * Time.deltaTime);
		}
	}

	
	void remove()
	{
		// Without CancelInvoke, the self-repeating slowDown would stay scheduled.
		CancelInvoke();
		Destroy(gameObject);
	}
}
