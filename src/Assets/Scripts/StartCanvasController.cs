/*
 * Sets up the level-start panel from the scene name and picks a mission text by the level's last
 * digit. Home and level buttons are forwarded to the game controller. The Animator and
 * Time.timeScale pause play while the panel shows.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class StartCanvasController : MonoBehaviour {
    public GameObject gameControl;
    private Animator anim;

    public Text levelStartLb;
    public Text levelMission;

    public Text missionDescription;
    public Image missionIcon;

    public Sprite soundOnSprite, soundOffSprite;
    public Button soundBtn;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        levelStartLb.text = "Level " + SceneManager.GetActiveScene().name;
        int level = int.Parse(SceneManager.GetActiveScene().name);
        // Last digit 0 means a boss and 4 or 7 a dragon: level 14 gets dragon text, 20 boss text,
        // and 13 the default.
        if (level % 10 == 0) { //boss
            missionDescription.text = "Mission: Kill boss!";
        } else if ((level % 10 == 4) || (level % 10 == 7)) { //dragon
            missionDescription.text = "Mission: Kill a dragon!";
        } else {
            missionDescription.text = "Mission: Collect star and pass!     Don't forget collect gold to upgrade charactor!";
        }

        updateSoundButton();
    }

    public void backHome() {
        gameControl.GetComponent<GameNinjaController>().backHome();
    }

    public void backLevel() {
        gameControl.GetComponent<GameNinjaController>().backLevel();
    }

    public void showStartCanvas() {
        Time.timeScale = 1;
        anim.SetBool("CanvasOut", false);
    }

    public void hideStartCanvas() {
        Time.timeScale = 1;
        anim.SetBool("CanvasOut",true);
    }

    public void startCanvasShowEnd() {
        // Freezes the game once the show animation ends. Showing and hiding restore timeScale 1 so
        // the animation can run.
        Time.timeScale = 0;
    }

    public void updateSoundButton() {
        int stat = PlayerPrefs.GetInt("SoundOff");
        // A missing SoundOff key reads as 0, so sound defaults to on.
        if (stat == 0) { //on
            AudioListener.volume = 1;
            soundBtn.GetComponent<Image>().sprite = soundOnSprite;
        } else {
            AudioListener.volume = 0;
            soundBtn.GetComponent<Image>().sprite = soundOffSprite;
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
