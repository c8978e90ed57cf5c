/*
 * Drives the level-select canvas. On Start it reads the saved unlock progress through a
 * LevelManager and picks which block of ten levels to show. It then places that group's image at
 * the levelGroupIn position and parks the other four at levelGroupOut. The next and previous
 * buttons move between groups through the same placement routine, clamped to groups 1 to 5. The
 * canvas is shown and hidden by setting the Animator's Show flag, and it opens on its own when
 * ApplicationModel.backHomeAndLoadLevel is set, which it then clears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{

    /// <summary>
    /// Must hold a LevelManager component, because Start reads the unlock progress through it.
    /// </summary>
    public GameObject levelManager;
    /// <summary>
    /// Cached in Start from this object; the show and close methods use it, so they need Start to
    /// have run first.
    /// </summary>
    private Animator anim;

    public int currentLevelUnlock;
    /// <summary>
    /// Which group of ten levels is on screen, from 1 to 5; showLevelGroup acts only on those
    /// values.
    /// </summary>
    public int currentLevelBox;

    public Image levelGroup1;
    public Image levelGroup2;
    public Image levelGroup3;
    public Image levelGroup4;
    public Image levelGroup5;

    /// <summary>
    /// Anchors: the active group is moved onto levelGroupIn's position, and every other group onto
    /// levelGroupOut's.
    /// </summary>
    public Image levelGroupIn;
    public Image levelGroupOut;

    void Start()
    {
        anim = this.gameObject.GetComponent<Animator>();
        // Reads the saved value straight from PlayerPrefs, so it does not depend on LevelManager's
        // Start having run.
        currentLevelUnlock = levelManager.GetComponent<LevelManager>().getCurrentLevelUnlock();
        // Ten levels per group: 23 fails the first two tests and gives box 3, and 0 or less gives
        // box 1. Above 50 no branch matches, so currentLevelBox keeps its prior value, and if that
        // is not 1 to 5, showLevelGroup moves nothing.
        if (currentLevelUnlock <= 10)
        {
            currentLevelBox = 1;
        }
        else if (currentLevelUnlock <= 20)
        {
            currentLevelBox = 2;
        }
        else if (currentLevelUnlock <= 30)
        {
            currentLevelBox = 3;
        }
        else if (currentLevelUnlock <= 40)
        {
            currentLevelBox = 4;
        }
        else if (currentLevelUnlock <= 50)
        {
            currentLevelBox = 5;
        }

        showLevelGroup();
        // Set when returning home to pick a level; showLevelCanvas clears it, so later visits
        // start with the canvas closed.
        if(ApplicationModel.backHomeAndLoadLevel)
        {
            showLevelCanvas();
        }
        Debug.Log("Start LevelCanvas");
    }

    public void playLevel(Button levelbtn)
    {
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        // The button's child Text must hold only a number, or int.Parse throws; the text "12"
        // loads the scene named "12".
        int level = int.Parse(levelbtn.GetComponentInChildren<Text>().text);
        Debug.Log("Select level" + level);
        SceneManager.LoadScene(level.ToString());
    }
    public void closeLevelCanvas()
    {
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        // Hiding is left to the Animator's Show transition; no object is deactivated here.
        anim.SetBool("Show", false);
    }
    public void showLevelCanvas()
    {
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        anim.SetBool("Show", true);
        ApplicationModel.backHomeAndLoadLevel = false;
    }
    /// <summary>
    /// Moves each group's world-space transform position, so the layout depends entirely on where
    /// the two anchor objects sit.
    /// </summary>
    public void showLevelGroup()
    {
        if (currentLevelBox == 1)
        {
            levelGroup1.transform.position = levelGroupIn.transform.position;
            levelGroup2.transform.position = levelGroupOut.transform.position;
            levelGroup3.transform.position = levelGroupOut.transform.position;
            levelGroup4.transform.position = levelGroupOut.transform.position;
            levelGroup5.transform.position = levelGroupOut.transform.position;
        }
        else if (currentLevelBox == 2)
        {
            levelGroup1.transform.position = levelGroupOut.transform.position;
            levelGroup2.transform.position = levelGroupIn.transform.position;
            levelGroup3.transform.position = levelGroupOut.transform.position;
            levelGroup4.transform.position = levelGroupOut.transform.position;
            levelGroup5.transform.position = levelGroupOut.transform.position;
        }
        else if (currentLevelBox == 3)
        {
            levelGroup1.transform.position = levelGroupOut.transform.position;
            levelGroup2.transform.position = levelGroupOut.transform.position;
            levelGroup3.transform.position = levelGroupIn.transform.position;
            levelGroup4.transform.position = levelGroupOut.transform.position;
            levelGroup5.transform.position = levelGroupOut.transform.position;
        }
        else if (currentLevelBox == 4)
        {
            levelGroup1.transform.position = levelGroupOut.transform.position;
            levelGroup2.transform.position = levelGroupOut.transform.position;
            levelGroup3.transform.position = levelGroupOut.transform.position;
            levelGroup4.transform.position = levelGroupIn.transform.position;
            levelGroup5.transform.position = levelGroupOut.transform.position;
        }
        else if (currentLevelBox == 5)
        {
            levelGroup1.transform.position = levelGroupOut.transform.position;
            levelGroup2.transform.position = levelGroupOut.transform.position;
            levelGroup3.transform.position = levelGroupOut.transform.position;
            levelGroup4.transform.position = levelGroupOut.transform.position;
            levelGroup5.transform.position = levelGroupIn.transform.position;
        }
    }
    public void nextLevelGroup()
    {
        // Clamped so that pressing next on the last group keeps it at 5 and still redraws.
        currentLevelBox++;
        if(currentLevelBox > 5)
        {
            currentLevelBox = 5;
        }
        showLevelGroup();
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
    }
    public void previousLevelGroup()
    {
        // Clamped at 1 in the same way as nextLevelGroup.
        currentLevelBox--;
        if(currentLevelBox < 1)
        {
            currentLevelBox = 1;
        }
        showLevelGroup();
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
    }
    void Update()
    {

    }
}
