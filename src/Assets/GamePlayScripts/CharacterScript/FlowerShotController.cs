/*
 * Makes a flower fire horizontal bullets while the tagged player is visible, alive, and close to
 * its left. From the level number, Start picks a bullet type and starts a poll. findPlayer runs
 * every second. It starts or stops a 2 s firing chain and records in playerDetected whether that
 * chain is running. The chain is started by startAttack and cancelled by stopAttack. Each shot
 * creates a bullet from the prefab at the weapon and sets its direction, type and damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FlowerShotController : MonoBehaviour {

	public Sprite daudoc;
	public Sprite daubang;
	public Sprite daulua;
	public Sprite daudat;
	public GameObject prefabBullet;
	
	public GameObject daubonghoa;
	public GameObject weapon;
	
	private bool playerDetected; 
	public int mytype;

	void Start () {
		// int.Parse throws if the scene name is not a number. Levels 41 and above keep whatever
		// mytype already holds.
		int currentLevel = int.Parse(SceneManager.GetActiveScene().name);
		if(currentLevel < 11){
			mytype = 1;
		}else if(currentLevel < 21){
			mytype = 2;
		}else if(currentLevel < 31){
			mytype = 4;
		}else if(currentLevel < 41){
			mytype = 7;
		}
		startFindPlayer();
	}

	public void startFindPlayer(){
		playerDetected = false ;
		Invoke ("findPlayer", 0.25f);
	}
	
	public void startAttack(){
		shotLoop ();
	}
	
	public void shotLoop(){
		ballShot ();
		// Re-invokes itself, so a shot fires every 2 s until stopAttack cancels it.
		Invoke ("shotLoop", 2);
	}
	public void ballShot(){
		// Tao bullet
		Vector3 weaponPos = weapon.transform.position;
		Vector3 position = new Vector3(weaponPos.x, weapon.transform.position.y, gameObject.transform.position.z);
		GameObject instance1 = (GameObject)Instantiate (prefabBullet , position, Quaternion.identity);
		// For example, a scale of 1 becomes anything from 0.8 to 1.3, with x and y kept equal.
		float randomScale = Random.Range (0.8f, 1.3f);
		Vector3 scale = instance1.transform.localScale;
		scale.x = scale.x * randomScale;
		scale.y = scale.y * randomScale;
		instance1.transform.localScale = scale;
		DragonBallController dragonBallController = instance1.GetComponent<DragonBallController>();
		dragonBallController.getDirection (false);
		dragonBallController.getBallTypeHorizontal (mytype);
		dragonBallController.damage = 3;
	}
	
	public void stopAttack(){
		CancelInvoke ("shotLoop");
	}
	public void findPlayer(){
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player.GetComponent<NinjaController> ().isDead) {
			// Cancels every pending invoke on this script, including the findPlayer poll, so
			// scanning stops until startFindPlayer runs again.
			CancelInvoke();
			stopAttack();
			return;
		}
		Vector3 playerPosition = player.transform.position;
		if (player.GetComponent<NinjaController> ().isInvisible == false) {
			if(Mathf.Abs( playerPosition.y - gameObject.transform.position.y) < 1f){
				if(Mathf.Abs( playerPosition.x - gameObject.transform.position.x) < 10f){
					// direction
					if (playerPosition.x - gameObject.transform.position.x < 0){
						// left
						if(!playerDetected){
							// The playerDetected guard keeps a second shotLoop chain from stacking
							// on the running one.
							startAttack ();
							playerDetected = true ;
						}
					}
				}else{
					if(playerDetected){
						playerDetected = false ;
						stopAttack();
					}
				}
			}else{
				if(playerDetected){
					playerDetected = false ;
					stopAttack();
				}
			}
		}else{
			if(playerDetected){
				playerDetected = false ;
				stopAttack();
			}
		}
		// Polls once a second after the first check at 0.25 s.
		Invoke ("findPlayer", 1f);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
