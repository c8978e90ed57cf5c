/*
 * Fires a boss's three attack kinds: ballShot spawns a randomly scaled ball aimed by
 * directionRight, rain schedules several falling pieces above the player, and trap drops a prefab
 * at the player's position. startAttack runs one random attack after 1.5 to 2 seconds, while
 * startAttackLoop starts a chain that keeps rescheduling itself. endAttack cancels every pending
 * Invoke on this component, including rain pieces already queued.
 */
using UnityEngine;

public class BossWeaponController : MonoBehaviour {

	public GameObject ballPrefab;
	public GameObject trapPrefab;
	public GameObject rainPrefab;
	public int damage;
	public int damageType;
	public bool directionRight;

	// Use this for initialization
	void Start () {
	
	}

	public void startAttack () {
		float delayAttack = Random.Range (1.5f, 2f);
		Invoke ("attack", delayAttack);
	}

	public void startAttackLoop () {
		float delayAttack = Random.Range (1.5f, 2f);
		Invoke ("attackLoop", delayAttack);
	}

	public void endAttack() {
		CancelInvoke ();
	}

	public void attackLoop() {
		float delayAttack = 2;
		// Values run 0 to 4: 0 is rain followed by a 3 s wait, 1 is trap with 2 s, and 2 to 4 are
		// ball shots with 1.5 s, so balls come 3 times in 5.
		int typeAttack = Random.Range (0, 5);
		if (typeAttack == 0) {
			rain ();
			delayAttack = 3;
		} else if (typeAttack == 1) {
			trap();
		} else {
			ballShot ();
			delayAttack = 1.5f;
		}

		Invoke ("attackLoop", delayAttack);
	}

	public void attackLoopRain() {
		float delayAttack = 2;
		rain ();
		delayAttack = 2;

		Invoke ("attackLoopRain", delayAttack);
	}

	public void attack() {
		int typeAttack = Random.Range (0, 5);
		if (typeAttack == 0) {
			rain ();
		} else if (typeAttack == 1) {
			trap();
		} else {
			ballShot ();
		}
	}

	public void ballShot() {
		float directionValue = 1;

		if (directionRight == false) {
			directionValue *= -1;
		}
		Vector3 instantiatePosition = gameObject.transform.position;
		Vector3 spawnPosition = new Vector3 (instantiatePosition.x, gameObject.transform.position.y, gameObject.transform.position.z);

		// intantiate bullet
		GameObject newBall = (GameObject)Instantiate (ballPrefab, spawnPosition, Quaternion.identity);
		float randomScale = Random.Range (0.8f, 1.3f);
		Vector3 currentScale = newBall.transform.localScale;
		currentScale.x *= randomScale;
		currentScale.y *= randomScale;
		newBall.transform.localScale = currentScale;

		// intial bullet
		DragonBallController ballController = newBall.GetComponent<DragonBallController> ();
		ballController.getDirection (directionRight);
		ballController.getBallType(damageType);
		ballController.damage = damage;
	}

	public void rain() {
		// create 2 - 4 rain;
		float numberOfball = 2 + Random.Range (0, 3);
		for (int i = 0; i < numberOfball; i++) {
			float delayToCreate = Random.Range(0.5f, 2.5f);
			Invoke("createRainPiece", delayToCreate);
		}
	}

	public void createRainPiece() {
		float randomOffset = Random.Range (-5f, 5f); // 10m
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		Vector3 playerPosition = player.transform.position;
		// The offset of -5 to 5, scaled by 0.8, spreads pieces up to 4 units to either side of the
		// player and 5 units above.
		Vector3 spawnPosition = new Vector3 (playerPosition.x + (randomOffset * 0.8f), playerPosition.y + 5, gameObject.transform.position.z);
		// intantiate bullet
		GameObject newIcePice = (GameObject)Instantiate (rainPrefab, spawnPosition, Quaternion.identity);
		// Remaps the boss's damageType for the piece: 7 becomes 3 and 2 becomes 6, while other
		// values, including 4, pass through unchanged.
		if (damageType == 7) {
			newIcePice.GetComponent<IcePieceController> ().damageType = 3;
		} else if (damageType == 2) {
			newIcePice.GetComponent<IcePieceController> ().damageType = 6;
		} else if (damageType == 4) {
			newIcePice.GetComponent<IcePieceController> ().damageType = 4;
		} else {
			newIcePice.GetComponent<IcePieceController> ().damageType = damageType;
		}

		newIcePice.GetComponent<SkillEffecController> ().getTypeAndStartEffect (damageType);
	}

	public void trap() {
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		Vector3 playerPosition = player.transform.position;
		Vector3 spawnPosition = new Vector3 (playerPosition.x, playerPosition.y, gameObject.transform.position.z);
		// intantiate stone
		Instantiate (trapPrefab, spawnPosition, Quaternion.identity);
	}

	public void nova() {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
}
