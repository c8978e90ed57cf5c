/*
 * Drives the in-game HUD and touch controls. Other code pushes health, mana, star, key, coin and
 * shuriken values in, and this class draws them as bars, labels and a star sprite. Button handlers
 * look up NinjaController on charactorObject each time and pass the input on to it, and restart
 * goes to GameNinjaController on gameControl. Tutorial text shows for three seconds and then
 * clears on a timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Console : MonoBehaviour {

	public GameObject charactorObject;
	public GameObject gameControl;
	public Image hpBar;
	public Image manaBar;
	public Text coinLb;
	public Text hpLb;
	public Text manaLb;
	public Text levelLb;
	public Text shurikenLastLb;
	public Text keyLb;
	public Image starCollect;
	public Sprite star0;
	public Sprite star1;
	public Sprite star2;
	public Sprite star3;
	public Text tutText;

	// Use this for initialization
	void Start () {
		// The scene name goes straight into the label, so a scene named "4" shows "Level 4".
		levelLb.text = "Level "+ UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}
	
	public void updateHP(int max,int current)
	{
		// The cast to float avoids integer division, which would give 0. For example, current 30
		// and max 120 scale the bar to 0.25 of its width. A max of zero gives an infinite or NaN
		// scale.
		float ratio = (float)current / max;
		hpBar.transform.localScale = new Vector3(ratio, 1, 1);
		hpLb.text = current + "/" + max;
	}

	public void updateMana(int max,int current)
	{
		float ratio = (float)current / max;
		manaBar.transform.localScale = new Vector3(ratio, 1, 1);
		manaLb.text = current + "/" + max;;
	}

	public void updateStarCollect(int star)
	{
		// Any value outside 0 to 3 leaves the current sprite in place.
		if(star == 0)
		{
			starCollect.GetComponent<Image>().sprite = star0;
		}

		if(star == 1)
		{
			starCollect.GetComponent<Image>().sprite = star1;
		}

		if(star == 2)
		{
			starCollect.GetComponent<Image>().sprite = star2;
		}

		if(star == 3)
		{
			starCollect.GetComponent<Image>().sprite = star3;
		}
	}
	public void updateKey(int key)
	{
		keyLb.text = key.ToString();
	}

	public void updateCoin(int coin)
	{
		coinLb.text = coin.ToString();
	}

	public void updateShuriken(int shuriken)
	{
		shurikenLastLb.text = shuriken.ToString();
	}
	//jumping
	public void buttonJumpClick()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.jumping();
	}
	
	//moveRight
	public void moveRightHold()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		// Hold handlers set a direction, and moveStop must run on release to reset it to 0 and
		// stop the move animation.
		ninjaController.xDirection = 1;
		ninjaController.moveAnim(true);
	}

	// moveLeft
	public void moveLeftHold()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.xDirection = -1;
		ninjaController.moveAnim(true);
	}

	// stop
	public void moveStop()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.xDirection = 0;
		ninjaController.moveAnim(false);
	}

	//shooting
	public void shot()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.shot();
	}

	public void blade()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.airBlade();
	}

	public void invisible()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.goInvisible();
	}

	public void shield()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.goShield();
	}

	public void attack()
	{
		NinjaController ninjaController = charactorObject.GetComponent<NinjaController>();
		ninjaController.attack();
	}

	//restart game
	public void restart()
	{
		gameControl.GetComponent<GameNinjaController>().restart();
	}

	public void showtTuttext(string tut)
	{
		// Cancelling the pending clear gives a new message its full 3 seconds; otherwise an
		// earlier timer would wipe it early.
		CancelInvoke("cleartTuttext");
		if(tutText != null)
		{
			tutText.text = tut;
			Invoke("cleartTuttext", 3f);
		}
	}

	public void cleartTuttext()
	{
		// Invoke and CancelInvoke find this method by its string name, so renaming it means
		// changing both strings.
		tutText.text = string.Empty;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
