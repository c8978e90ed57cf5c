/*
 * Runs the end-of-level panel. gameOverUIShow decides win or loss, saves a better star record, and
 * starts a chain of Invoke-timed steps. The chain adds the star bonus and then the coin bonus to
 * CurrentGold, counts each one up on screen, and finally slides the button panel into view. The
 * navigation handlers share the showAds flag set in Start. While ads are on, the first press may
 * show a full-screen banner or a rate prompt instead of navigating. That press clears the flag, so
 * later presses go straight to GameNinjaController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour {

    public GameObject gameControl;

    public Button buttonRetry;
    public Button buttonNext;

    public Text titleSucces;

    public Image starImage;
    public Image lightImage;

    public Text starBonus;
    public Text killBonus;

    public Image controlPanel;
    public Image controlPanelOut;
    public Image controlPanelIn;

    /// <summary>
    /// Gold from improving the level's star record, and gold equal to the coins collected.
    /// </summary>
    int bonusStarNumber;
    int bonusKillNumber;

    /// <summary>
    /// One counter shared by both count-up animations; the star count finishes before killBonusShow
    /// resets it.
    /// </summary>
    int upNumber;
    int targetNumber;

    /// <summary>
    /// True when RemoveAds is 0; the first navigation press clears it.
    /// </summary>
    bool showAds;

    public GameObject parentCanvas;
    public GameObject adManager;

    // Use this for initialization
    void Start () {
        // GetInt returns 0 for a missing key, so a fresh install shows ads.
        int removeAds = PlayerPrefs.GetInt("RemoveAds");
        if (removeAds == 0)
        {
            showAds = true;
            // The AdManager is looked up by tag only when ads are on; otherwise the inspector
            // value stays, which is why every use checks for null.
            adManager = GameObject.FindGameObjectWithTag("AdManager");
        }
        else
        {
            showAds = false;
        }
        // The button panel waits at the off-screen marker until showPanelControl moves it in.
        controlPanel.transform.position = controlPanelOut.transform.position;

    }

    public void backHome()
    {
        if (showAds)
        {
            // Clearing the flag first means the next press navigates instead of showing another
            // banner.
            showAds = false;
            // show big banner to ads

            if (adManager != null && adManager.GetComponent<AdManager>().checkBigBannerReady())
            {
                adManager.GetComponent<AdManager>().hideBanner();
               adManager.GetComponent<AdManager>().showBigbanner();
            }
            else
            {
                gameControl.GetComponent<GameNinjaController>().backHome();
            }
        }
        else
        {
            // With ads off, an unready big banner is still asked to load before leaving.
            if (adManager != null && (!adManager.GetComponent<AdManager>().checkBigBannerReady()))
            {
                adManager.GetComponent<AdManager>().loadNewBigBanner();
            }
            gameControl.GetComponent<GameNinjaController>().backHome();
        }

    }
    /// <summary>
    /// Same ad gating as backHome, but it calls backLevel on the game controller.
    /// </summary>
    public void backLevel()
    {
        if (showAds)
        {
            showAds = false;
            // show big banner to ads

            if (adManager != null && adManager.GetComponent<AdManager>().checkBigBannerReady())
            {
                adManager.GetComponent<AdManager>().hideBanner();
                adManager.GetComponent<AdManager>().showBigbanner();
            }
            else
            {
                gameControl.GetComponent<GameNinjaController>().backLevel();
            }
        }
        else
        {
            if (adManager != null && (!adManager.GetComponent<AdManager>().checkBigBannerReady()))
            {
                adManager.GetComponent<AdManager>().loadNewBigBanner();
            }
            gameControl.GetComponent<GameNinjaController>().backLevel();
        }

        
    }

    /// <summary>
    /// star is expected in 0..3; coinCollect becomes the kill bonus on both outcomes.
    /// </summary>
    public void gameOverUIShow(bool succes,int star, int coinCollect)
    {
        if (showAds && adManager != null)
        {
            adManager.GetComponent<AdManager>().showBanner();
        }

        Sprite star3 = Resources.Load<Sprite>("UI/star3");
        Sprite star2 = Resources.Load<Sprite>("UI/star2");
        Sprite star1 = Resources.Load<Sprite>("UI/star1");
        Sprite star0 = Resources.Load<Sprite>("UI/star0");

        // Zero stars forces the fail branch even when the caller reported success.
        if (star == 0)
        {
            succes = false;
        }

        // The active scene's name must be an integer level number, or int.Parse throws
        // FormatException.
        int thislevel = int.Parse(SceneManager.GetActiveScene().name);
        

        if (succes)
        {
            if (GameObject.FindGameObjectWithTag("SoundManager"))
            {
                GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playWinSound();
            }
            bonusStarNumber = 0;
            titleSucces.text = "Level Succes";

            buttonNext.enabled = true;

            //update new star to PlayerPrefs
            string levelname = "LevelStar_" + thislevel.ToString();
            // The saved record is 0 when the level was never saved.
            int oldStar = PlayerPrefs.GetInt(levelname);
            // A stored 4 counts as no stars earned, so the full bonus is paid again.
            if (oldStar == 4)
            {
                oldStar = 0;
            }
            if (star == 1)
            {
                starImage.GetComponent<Image>().sprite = star1;
            }
            else if (star == 2)
            {
                starImage.GetComponent<Image>().sprite = star2;
            }
            else if (star == 3)
            {
                starImage.GetComponent<Image>().sprite = star3;
            }

            // Only a gain pays and updates the record. Example: old 1, new 3 gives addStar 2, so
            // the bonus is 30 and the record becomes 3. An equal or lower count leaves the record
            // unchanged and the bonus at 0.
            int addStar = star - oldStar;
            if (addStar == 1)
            {
                bonusStarNumber = 10;
                PlayerPrefs.SetInt(levelname, star);
            }
            else if (addStar == 2)
            {
                bonusStarNumber = 30;
                PlayerPrefs.SetInt(levelname, star);
            }
            else if (addStar == 3)
            {
                bonusStarNumber = 60;
                PlayerPrefs.SetInt(levelname, star);
            }
            PlayerPrefs.Save();

            lightImage.enabled = true;

            // Collected coins are paid out as gold after the star bonus.
            bonusKillNumber = coinCollect;

            //save star to level

            gameObject.GetComponent<LevelManager>().updateStarToLevel(thislevel,star);

            //save this level is played

            gameObject.GetComponent<LevelManager>().saveCurrentLevelPlay(thislevel);

        }
        else
        {
            if (GameObject.FindGameObjectWithTag("SoundManager"))
            {
                GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playLostSound();
            }
            titleSucces.text = "Level Fail";

            buttonNext.enabled = false;

            //update star
            starImage.GetComponent<Image>().sprite = star0;
            lightImage.enabled = false;

            bonusKillNumber = coinCollect;
            bonusStarNumber = 0;
        }

        // Both labels start at 0 because the count-up only writes them on each tick.
        starBonus.text = "0";
        killBonus.text = "0";

        //move UI
        controlPanel.transform.position = controlPanelOut.transform.position;
        // Starts the timed chain; the panel stays off-screen until the chain ends.
        starBonusShow();

    }

    public void starBonusShow()
    {
        // Gold is credited and saved before the animation, so it is kept even if the scene is left
        // mid-count.
        int currentGold = PlayerPrefs.GetInt("CurrentGold");
        currentGold = currentGold + bonusStarNumber;
        PlayerPrefs.SetInt("CurrentGold", currentGold);
        PlayerPrefs.Save();

        upNumber = 0;
        targetNumber = bonusStarNumber;

        starBonusUp();
    }

    public void starBonusUp()
    {
        starBonus.text = upNumber.ToString();
        // Each tick shows one more value every 0.07 s. A bonus of 30 takes 31 ticks, about 2.1 s,
        // then waits 0.2 s. Invoke looks the method up by name, so renaming these methods breaks
        // the chain.
        if (upNumber >= targetNumber)
        {
            Invoke("killBonusShow", 0.2f);
        }
        else
        {
            upNumber++;
            Invoke("starBonusUp", 0.07f);
        }
    }

    public void killBonusShow()
    {
        // Credits the coin bonus the same way, before its own count-up.
        int currentGold = PlayerPrefs.GetInt("CurrentGold");
        currentGold = currentGold + bonusKillNumber;
        PlayerPrefs.SetInt("CurrentGold", currentGold);
        PlayerPrefs.Save();

        upNumber = 0;
        targetNumber = bonusKillNumber;

        killBonusUp();
    }

    public void killBonusUp()
    {
        killBonus.text = upNumber.ToString();
        if (upNumber >= targetNumber)
        {
            // The last step waits 0.5 s before bringing in the buttons.
            Invoke("showPanelControl", 0.5f);
        }
        else
        {
            upNumber++;
            Invoke("killBonusUp", 0.07f);
        }
    }

    public void showPanelControl()
    {
        // The panel takes the In marker's position, and the marker image is hidden so it isn't
        // drawn on top.
        controlPanel.transform.position = controlPanelIn.transform.position;
        controlPanelIn.enabled = false;
    }

    public void tryAgain()
    {
        if (showAds)
        {
            showAds = false;

            // The rate prompt appears on levels 6, 9, 12 and so on, until RateBonnus is nonzero.
            int thislevel = int.Parse(SceneManager.GetActiveScene().name);
            int hasBonnusRate = PlayerPrefs.GetInt("RateBonnus");

            if (thislevel>=6 && thislevel%3==0 &&hasBonnusRate==0)
            {
                parentCanvas.GetComponent<GameCanvasParentController>().askRateCanvas.SetActive(true);
                // It returns without restarting, and showAds is already cleared, so the next press
                // restarts directly.
                return;
            }

            if (adManager != null && adManager.GetComponent<AdManager>().checkBigBannerReady())
            {
                adManager.GetComponent<AdManager>().hideBanner();
                adManager.GetComponent<AdManager>().showBigbanner();
            }
            else
            {
                gameControl.GetComponent<GameNinjaController>().restart();
            }
        }
        else
        {
            if (adManager != null && (!adManager.GetComponent<AdManager>().checkBigBannerReady()))
            {
                adManager.GetComponent<AdManager>().loadNewBigBanner();
            }
            gameControl.GetComponent<GameNinjaController>().restart();
        }

        
    }

    public void nextLevel()
    {
        if (showAds)
        {
            showAds = false;

            int thislevel = int.Parse(SceneManager.GetActiveScene().name);
            int hasBonnusRate = PlayerPrefs.GetInt("RateBonnus");

            // Here the prompt starts at level 3, so it shows on levels 3, 6, 9 and so on.
            if (thislevel >= 3 && thislevel % 3 == 0 && hasBonnusRate == 0)
            {
                parentCanvas.GetComponent<GameCanvasParentController>().askRateCanvas.SetActive(true);
                return;
            }

            if (adManager != null && adManager.GetComponent<AdManager>().checkBigBannerReady())
            {
                adManager.GetComponent<AdManager>().hideBanner();
                adManager.GetComponent<AdManager>().showBigbanner();
            }
            else
            {
                gameControl.GetComponent<GameNinjaController>().nextLevel();
            }
        }
        else
        {
            // Unlike the other handlers, the ads-off path does not preload a big banner.
            gameControl.GetComponent<GameNinjaController>().nextLevel();
        }



        
    }

    public void showPlayerStat()
    {
        // Delegates to the parent canvas, which must carry a GameCanvasParentController.
        parentCanvas.GetComponent<GameCanvasParentController>().showPlayerStatCanvas();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
