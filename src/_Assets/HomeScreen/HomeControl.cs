/*
 * Runs the home screen. At start it hides the upgrade, store and free-gem panels and restores the
 * saved sound state. Buttons then open those panels with a click sound and hand level choice to
 * LevelController. The sound setting lives in PlayerPrefs key SoundOff, where 0 means on, and is
 * applied through the global AudioListener.volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeControl : MonoBehaviour {

    public GameObject playerUpgradeCanvas;
    public GameObject storeCanvas;
    public GameObject freeGemCanvas;

    public GameObject levelCanvas;

    public GameObject soundManager;

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;

    public Button soundButton;

    // Use this for initialization
    void Start () {
        // Requests a high frame rate for smoother menus.
        Application.targetFrameRate = 300;

        playerUpgradeCanvas.SetActive(false);
        storeCanvas.SetActive(false);
        freeGemCanvas.SetActive(false);

        // The tag lookup replaces any inspector value, so a SoundManager-tagged object must exist
        // before the store and free-gem buttons work.
        soundManager = GameObject.FindGameObjectWithTag("SoundManager");

        updateSoundButton();
    }

    public void showPlayerUpgrade()
    {
        // If no object has the SoundManager tag, this line throws NullReferenceException and the
        // panel does not open.
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        playerUpgradeCanvas.SetActive(true);
        // refreshAll runs after activation so the panel shows current saved stats.
        playerUpgradeCanvas.GetComponent<PlayerStatCanvasController>().refreshAll();
    }

    /// <summary>
    /// Zeroes progress, currency, upgrade and flag keys but does not call PlayerPrefs.Save.
    /// </summary>
    void resetAll()
    {
        PlayerPrefs.SetInt("RemoveAds", 0);
        PlayerPrefs.SetInt("UnlockLevel", 0);
        PlayerPrefs.SetInt("DownZombie", 0);
        PlayerPrefs.SetInt("RateBonnus", 0);

        PlayerPrefs.SetInt("CurrentGold", 0);

        PlayerPrefs.SetInt("PlayerHP", 0);
        PlayerPrefs.SetInt("PlayerMana", 0);
        PlayerPrefs.SetInt("PlayerDamage", 0);

        PlayerPrefs.SetInt("PlayerInvisible", 0);
        PlayerPrefs.SetInt("PlayerBlast", 0);
        PlayerPrefs.SetInt("PlayerShield", 0);

        
    }
    public void showStore()
    {
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        soundManager.GetComponent<SoundEffectController>().playButtonSoundClick();
        storeCanvas.SetActive(true);
        storeCanvas.GetComponent<StoreController>().refreshUI();
    }

    public void showFreeGem()
    {
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        soundManager.GetComponent<SoundEffectController>().playButtonSoundClick();
        freeGemCanvas.SetActive(true);
    }

    public void showLevel()
    {
        
    }

    /// <summary>
    /// The button argument is not read; the level canvas shows itself through LevelController.
    /// </summary>
    public void playLevel(Button button)
    {
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        playerUpgradeCanvas.SetActive(false);
        levelCanvas.GetComponent<LevelController>().showLevelCanvas();
    }

    public void updateSoundButton()
    {
        // A missing key reads as 0, so sound starts on.
        int soundkey = PlayerPrefs.GetInt("SoundOff");
        if (soundkey == 0)
        {
            AudioListener.volume = 1;
            soundButton.GetComponent<Image>().sprite = soundOnSprite;
        }
        else
        {
            AudioListener.volume = 0;
            soundButton.GetComponent<Image>().sprite = soundOffSprite;
        }
    }

    public void soundOnOff()
    {
        // Flips the stored key, applies the volume, and saves at once so the choice survives a
        // restart.
        int soundkey = PlayerPrefs.GetInt("SoundOff");
        if (soundkey == 0)
        {
            AudioListener.volume = 0;
            soundkey = 1;
            PlayerPrefs.SetInt("SoundOff", soundkey);
            PlayerPrefs.Save();
            soundButton.GetComponent<Image>().sprite = soundOffSprite;
        }
        else
        {
            AudioListener.volume = 1;
            soundkey = 0;
            PlayerPrefs.SetInt("SoundOff", soundkey);
            PlayerPrefs.Save();
            soundButton.GetComponent<Image>().sprite = soundOnSprite;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
