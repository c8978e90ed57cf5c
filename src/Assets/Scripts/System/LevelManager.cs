/*
 * Stores level progress in PlayerPrefs: the highest reached level under CurrentLevel, and a star
 * count per level under LevelStar_ followed by the level number. Stars only ever rise, and a
 * stored 4 is treated as 0 when read or compared. The highest level is cached in Start and is
 * overwritten only by a level at least as high.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Cached copy of CurrentLevel; it stays 0 until Start runs, so an earlier saveCurrentLevelPlay
    /// call accepts any level of 0 or more.
    /// </summary>
    private int currentLevelPlay;
    void Start()
    {
        currentLevelPlay = getCurrentLevelUnlock();
        Debug.Log("Level Manager Create");
    }
    ///<summary>
    ///Get level star
    /// </summary>
    public int getStarFromLevel(int level)
    {
        string levelkey = "LevelStar_" + level.ToString();
        int starCount = PlayerPrefs.GetInt(levelkey);
        // A missing key yields 0, and a stored 4 is also reported as 0.
        if (starCount == 4)
        {
            starCount = 0;
        }
        return starCount;
    }

    public void saveCurrentLevelPlay(int levelget)
    {
        if (levelget >= currentLevelPlay)
        {
            currentLevelPlay = levelget;
            PlayerPrefs.SetInt("CurrentLevel", currentLevelPlay);
            PlayerPrefs.Save();   
        }

    }

    /// <summary>
    /// star 4 for uncomplete
    /// </summary>
    public void updateStarToLevel(int level, int star)
    {
        string levelkey = "LevelStar_" + level.ToString();
        int starCount = PlayerPrefs.GetInt(levelkey);
        if (starCount == 4)
        {
            starCount = 0;
        }
        // With 2 stored, a star of 3 is written and a star of 1 is ignored; with 4 stored, any
        // star of 1 or more replaces it.
        if (star > starCount)
        {
            PlayerPrefs.SetInt(levelkey, star);
            PlayerPrefs.Save();
        }
    }

    public int getCurrentLevelUnlock()
    {
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel");

        return currentLevel;
    }
    public void saveCurrentLevelUnlock(int level)
    {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
