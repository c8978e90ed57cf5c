/*
 * Runs one level scene: it keeps the game state, the coin, key and star counts, and the level's
 * object references, and pushes player changes to the Console canvas. Start links the start and
 * game-over canvases back to this object, resets the counters and reads the level number from the
 * scene name. gameStat goes 1→2 in startPlay, 2→3 in pause, 3→2 in startPlay, and to 4 in
 * gameOver. A failed run can first offer a revival at lastCheckpoint for 10 gold held in
 * PlayerPrefs. A revival respawns the player and points the console and camera at the new
 * instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameNinjaController : MonoBehaviour {

    public Canvas consoleCanvas;
    public GameObject playerPrefab;

    public GameObject player;

    public GameObject gameLayer;

    public GameObject camera;
    public GameObject startPoint;

    public GameObject gameRevivalCanvas;

    public Canvas gameOverCanvas;
    public Canvas gameStartCanvas;

    public GameObject alertPrefab;
    public GameObject trumauPrefab;
    public GameObject effectManager;

    public GameObject limitmap;
    public GameObject limitRight;
    public GameObject limitLeft;

    public GameObject water;

    public GameObject lastCheckpoint;

    /// <summary>
    /// Set once the revival offer has been used up, by revival or by revivalExit. gameOver offers a
    /// revival only while this is false, so each load of the scene allows at most one revival.
    /// </summary>
    public bool revivaled;

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;

    public int coin;
    public int key;
    public int mystar;

    public int gameStat;
    /// <summary>
    /// Only the finished state has a named constant; states 1 to 3 are set as literals in Start,
    /// startPlay, pause and restart.
    /// </summary>
    public static class GameStat { public const int FINISH = 4; }

    public int thisLevel;

    void Start () {
        Application.targetFrameRate = 300;

        gameOverCanvas.GetComponent<GameOverController>().gameControl = this.gameObject;

        gameStartCanvas.GetComponent<StartCanvasController>().gameControl = this.gameObject;

        gameOverCanvas.enabled = false;
        gameStartCanvas.enabled = true;

        consoleCanvas.enabled = false;

        coin = 0;
        mystar = 0;
        gameStat = 1; // 1 - start, 2 - playing , 3 - pause, 4-game over

        revivaled = false;

        // The scene name must be a whole number, because int.Parse throws otherwise. nextLevel
        // loads the scene named thisLevel + 1.
        thisLevel = int.Parse(SceneManager.GetActiveScene().name);
    }

    public void updateStar(int star)
    {
        mystar = star;
        consoleCanvas.GetComponent<Console>().updateStarCollect(mystar);
    }

    /// <summary>
    /// high and right are the level's top and right edges in world units. For example, with
    /// limitLeft at x = 0, right = 20 and high = 20: limitRight moves to 20.5, limitmap centres at
    /// x 10.25 and y 2.4, sizeHigh is 17.6 and sizeRight is 9.75.
    /// </summary>
    public void updateLimit( float high, float right)
    {

        Vector3 temp = limitRight.transform.position;
        temp.x = right + 0.5f;
        limitRight.transform.position = temp;

        Vector3 temp2 = limitmap.transform.position;
        temp2.x = (limitLeft.transform.position.x + limitRight.transform.position.x) / 2;
        temp2.y = high / 2 - 7.6f;
        limitmap.transform.position = temp2;

        float sizeHigh = high - temp2.y;
        float sizeRight = right - temp2.x; 

        // Each ratio divides the wanted full size by the current renderer size. Scaling by it
        // makes the map reach from its centre out to high and to right.
        float ratioHigh = sizeHigh * 2 / limitmap.GetComponent<Renderer>().bounds.size.y;
        float ratioRight = sizeRight * 2 / limitmap.GetComponent<Renderer>().bounds.size.x;

        Vector3 temp3 = limitmap.transform.localScale;
        temp3.x = temp3.x * ratioRight;
        temp3.y = temp3.y * ratioHigh;
        // The minimum y scale applies only to limitmap; limitRight below is scaled by the
        // unclamped ratioHigh.
        if(temp3.y < 2.7f)
        {
            temp3.y = 2.7f;
        }
        limitmap.transform.localScale = temp3;

        Vector3 temp4 = limitRight.transform.localScale;
        temp4.y = temp4.y * ratioHigh;
        limitRight.transform.localScale = temp4;

        Vector3 temp5 = water.transform.position;
        temp5.x = limitmap.transform.position.x;
        water.transform.position = temp5;

        // The water is centred under limitmap and widened to reach right, using the same ratio
        // method.
        float ratioWater = (right-temp5.x) * 2 / water.GetComponent<Renderer>().bounds.size.x;
        Vector3 temp6 = water.transform.localScale;
        temp6.x = temp6.x * ratioWater;
        water.transform.localScale = temp6;

        // The camera is looked up again by tag and told to recompute its own limits after the
        // bounds have changed.
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        if (camera != null)
        {
            camera.GetComponent<CameraController>().updateLimit();
        }

    }

    /// <summary>
    /// Spawns trumauPrefab 1.3 units above the player at a scale of 0.36 and passes hp to it.
    /// </summary>
    public void showMautruPlayer(int hp)
    {
        Vector3 temp = player.transform.position;
        temp.y = temp.y + 1.3f;
        GameObject item = (GameObject)Instantiate(trumauPrefab, temp, Quaternion.identity);
        Vector3 temp2 = item.transform.localScale;
        temp2.x = 0.36f;
        temp2.y = 0.36f;
        item.transform.localScale = temp2;
        item.GetComponent<TruMauController>().getHPAndUp(hp);

    }

    /// <summary>
    /// Reads hp, mana, keyget and shuriken from the current player and pushes them to the console.
    /// It also copies keyget into key, so this object's count follows the player's.
    /// </summary>
    public void updatePlayerStat()
    {
        int hp = player.GetComponent<NinjaController>().hp;
        int maxhp = player.GetComponent<NinjaController>().maxhp;
        consoleCanvas.GetComponent<Console>().updateHP(maxhp,hp);

        int mana = player.GetComponent<NinjaController>().mana;
        int maxMana = player.GetComponent<NinjaController>().maxMana;
        consoleCanvas.GetComponent<Console>().updateMana(maxMana,mana);

        int keygetFromPlayer = player.GetComponent<NinjaController>().keyget;
        key = keygetFromPlayer;
        consoleCanvas.GetComponent<Console>().updateKey(keygetFromPlayer);

        updateShuriken();

    }

    public void takeCoin()
    {
        coin++;
        consoleCanvas.GetComponent<Console>().updateCoin(coin);
    }

    public void updateKey(int thiskey)
    {
        key = thiskey;
        consoleCanvas.GetComponent<Console>().updateKey(key);
    }

    public void updateShuriken()
    {
        int shuriken = player.GetComponent<NinjaController>().shurikenLast;
        consoleCanvas.GetComponent<Console>().updateShuriken(shuriken);
    }

    /// <summary>
    /// Charges 10 gold without checking the balance again; gameOver only shows the revival canvas
    /// when the gold is at least 10.
    /// </summary>
    public void revival()
    {
        gameRevivalCanvas.SetActive(false);

        int playerGold = PlayerPrefs.GetInt("CurrentGold");
        playerGold = playerGold - 10;
        PlayerPrefs.SetInt("CurrentGold", playerGold);

        revivaled = true;

        Vector3 pointPosition = new Vector3(lastCheckpoint.transform.position.x, lastCheckpoint.transform.position.y, lastCheckpoint.transform.position.z);

        // keyget is read before Destroy so the respawned player keeps the keys that were
        // collected.
        int thiskeyget = player.GetComponent<NinjaController>().keyget;

        Destroy(player);

        player = (GameObject)Instantiate(playerPrefab, pointPosition, Quaternion.identity);

        player.transform.parent = gameLayer.transform;

        // The new instance needs gameControl and keyget set before updatePlayerStat reads from it.
        player.GetComponent<NinjaController>().gameControl = this.gameObject;
        player.GetComponent<NinjaController>().keyget = thiskeyget;

        updatePlayerStat();

        // Clears the water detector's collided flag for the new player.
        water.GetComponent<WaterFrontController>().waterDetect.GetComponent<WaterController>().isCollided=false;

        // The console and camera still point at the destroyed player until they are given the new
        // one here.
        consoleCanvas.GetComponent<Console>().charactorObject = player;
        camera.GetComponent<CameraController>().target = player.transform;
    }

    /// <summary>
    /// Setting revivaled first makes the gameOver(false) call skip the revival offer and end the
    /// run.
    /// </summary>
    public void revivalExit()
    {
        gameRevivalCanvas.SetActive(false);
        revivaled = true;
        gameOver(false);
    }

    /// <summary>
    /// A failure is paused for a revival offer only when no revival was used, a checkpoint exists
    /// and the gold is at least 10. In that case it returns without changing gameStat. A success,
    /// or a failure without those conditions, goes to the final game-over.
    /// </summary>
    public void gameOver(bool succes)
    {
        if(succes==false && revivaled == false)
        {
           // show revival
           int gold = PlayerPrefs.GetInt("CurrentGold");
            if (lastCheckpoint != null && gold >= 10)
            {
                gameRevivalCanvas.SetActive(true);
                return;
            }
        }
        

        Debug.Log("GameOver again");
        consoleCanvas.GetComponent<Console>().showtTuttext("GameOver");

        //stop music background
        if (this.gameObject.GetComponent<AudioSource>() != null)
        {
            this.gameObject.GetComponent<AudioSource>().Stop();
        }
        
        // Clears the player's horizontal direction.
        player.GetComponent<NinjaController>().xDirection = 0;

        gameStat = GameStat.FINISH; // game over

        gameOverCanvas.enabled = true;

        // The result, stars and coins are passed to the game-over UI, and the in-game console is
        // then hidden.
        gameOverCanvas.GetComponent<GameOverController>().gameOverUIShow(succes,mystar,coin);

        consoleCanvas.enabled = false;
    }


    public void needKeyAlert()
    {
        consoleCanvas.GetComponent<Console>().showtTuttext("No key no pass! \nGo back and find a key");
    }


    /// <summary>
    /// The click sound and the banner hide run in every state. The state changes only from 1, a
    /// first start that shows the console, or from 3, a resume; any other state changes nothing.
    /// </summary>
    public void startPlay()
    {
        if (GameObject.FindGameObjectWithTag("SoundManager") != null)
        {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        }
        if (GameObject.FindGameObjectWithTag("AdManager") != null)
        {
            GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdManager>().hideBanner();
        }

        Debug.Log("Game stat " + gameStat);
        if(gameStat == 1)
        {
            
            consoleCanvas.GetComponent<Console>().showtTuttext("Let's start!");
            Time.timeScale = 1;
            consoleCanvas.enabled = true;
            gameStartCanvas.GetComponent<StartCanvasController>().hideStartCanvas();
            gameStat = 2;

        }else if(gameStat== 3)
        {
            Time.timeScale = 1;
            gameStartCanvas.GetComponent<StartCanvasController>().hideStartCanvas();
            gameStat = 2;
        }
    }

    /// <summary>
    /// backLevel and backHome differ only in the ApplicationModel.backHomeAndLoadLevel flag that
    /// HomeScene receives. timeScale is reset because it is global and would carry over into the
    /// next scene.
    /// </summary>
    public void backLevel()
    {
        if (GameObject.FindGameObjectWithTag("SoundManager") != null)
        {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        }
        ApplicationModel.backHomeAndLoadLevel = true;
        Time.timeScale = 1;
        SceneManager.LoadScene("HomeScene");
    }

    public void backHome()
    {
        if (GameObject.FindGameObjectWithTag("SoundManager") != null)
        {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        }
        ApplicationModel.backHomeAndLoadLevel = false;
        Time.timeScale = 1;
        SceneManager.LoadScene("HomeScene");
    }

    /// <summary>
    /// Hides the start canvas for good after hideStartCanvas has run.
    /// </summary>
    public void startCanvasHideEnd()
    {
        gameStartCanvas.enabled = false;
    }

    /// <summary>
    /// Sets the paused state and shows the start canvas; timeScale is not changed here.
    /// </summary>
    public void pause()
    {
        if(GameObject.FindGameObjectWithTag("SoundManager")!=null)
        {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        }
        gameStat = 3;
        gameStartCanvas.GetComponent<StartCanvasController>().showStartCanvas();
    }

    /// <summary>
    /// Reloading the scene runs Start again, which resets every counter and the state.
    /// </summary>
    public void restart()
    {
        Time.timeScale = 1;
        gameStat = 1;
        Scene scene = SceneManager.GetActiveScene();
        Debug.Log(scene.name);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void nextLevel()
    {
        SceneManager.LoadScene((thisLevel + 1).ToString());
    }

    /// <summary>
    /// A stored "SoundOff" value of 0, which is also what GetInt returns when the key is missing,
    /// means sound is on. Each call flips the global volume, saves the new value at once and swaps
    /// the button sprite to match.
    /// </summary>
    public void soundOnOff(Button soundButton)
    {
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

    private void Update()
    {
       
    }
}
