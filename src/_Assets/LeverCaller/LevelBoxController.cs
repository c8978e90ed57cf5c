/*
 * Sets up one level-select button. It reads its level number from its label and asks LevelManager
 * for that level's stars. It then compares the level with the saved CurrentLevel to choose a
 * locked look or an unlocked look showing the stars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelBoxController : MonoBehaviour {

    public GameObject levelManager;

    public int level;
    public int star;

    public bool enable;

    public Button levelBtn;
    public Text levelText;
    public Image starImage;

	// Use this for initialization
	void Start () {
        // The label text must be a plain integer, or int.Parse throws.
        level = int.Parse(levelText.text);
        star = levelManager.GetComponent<LevelManager>().getStarFromLevel(level);

        // One level past the saved one is open. Example: CurrentLevel 4 unlocks levels up to 5 and
        // locks 6. A missing key unlocks only level 1.
        int current = PlayerPrefs.GetInt("CurrentLevel") + 1;
        Sprite star3 = Resources.Load<Sprite>("UI/star3");
        Sprite star2 = Resources.Load<Sprite>("UI/star2");
        Sprite star1 = Resources.Load<Sprite>("UI/star1");
        Sprite star0 = Resources.Load<Sprite>("UI/star0");

        Sprite levelBg = Resources.Load<Sprite>("UI/levelbg");
        Sprite levelBgGray = Resources.Load<Sprite>("UI/levelbg_gray");

        if (level > current)
        {
            // Disabling the Button component blocks clicks; the gray background and a fully
            // transparent star image mark the level as locked.
            levelBtn.enabled = false;
            ((levelBtn).GetComponent<Image>()).sprite = levelBgGray;
            (((starImage).GetComponent<Image>()) as Graphic).color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            (levelBtn).GetComponent<Image>().sprite = levelBg;
            (((starImage).GetComponent<Image>()) as Graphic).color = new Color(1f, 1f, 1f, 1f);
            levelBtn.enabled = true;
            // A stored 4 is drawn as zero stars, matching how GameOverController counts it. Values
            // outside 0..4 leave the sprite as it was.
            if (star == 0)
            {
                (starImage).GetComponent<Image>().sprite = star0;
            }
            else if (star == 1)
            {
                (starImage).GetComponent<Image>().sprite = star1;
            }
            else if (star == 2)
            {
                (starImage).GetComponent<Image>().sprite = star2;
            }
            else if (star == 3)
            {
                (starImage).GetComponent<Image>().sprite = star3;
            }else if (star == 4)
            {
                (starImage).GetComponent<Image>().sprite = star0;
            }
        }

    }

	// Update is called once per frame
	void Update () {
	
	}
}
