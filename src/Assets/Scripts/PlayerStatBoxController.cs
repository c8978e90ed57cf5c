/*
 * Fills one upgrade row of a stat screen and handles buying the next level for the stat chosen by
 * mytype. getStatAndUpdate reads the stat's saved level from PlayerPrefs, shows the current value
 * from a PlayerInfo, a preview of the next value, and the gold price. upgradeItem recomputes that
 * price, compares it with the "CurrentGold" pref, and on success writes the raised level and
 * reduced gold before asking the parent canvas to refresh. Level and gold live only in
 * PlayerPrefs, so these two methods share state through those keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatBoxController : MonoBehaviour {
    public Text statName;
    public Text current;
    public Text next;
    public Button upgrade;
    public Text damageOrDuration;
    public Text statType;

    /// <summary>
    /// Chooses the stat: 1 HP, 2 Mana, 3 melee damage, 5 Blast, 6 Invisible, 7 Shield;
    /// getStatAndUpdate changes no text for any other value.
    /// </summary>
    public int mytype;

    /// <summary>
    /// Must carry a PlayerStatCanvasController, which refresh looks up on each call.
    /// </summary>
    public GameObject parentObject;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a stat never upgraded shows "Level 1" and
    /// its lowest price.
    /// </summary>
    public void getStatAndUpdate(PlayerInfo info) {
        if (mytype == 1) { //hp
            int level = PlayerPrefs.GetInt("PlayerHP");
            statName.text = "HP";
            current.text = info.hp + "";
            int nextvalue = info.hp + 3;
            next.text = nextvalue + "";
            // Price doubles per level from 25 and is capped at 400: level 0 costs 25, level 3
            // costs 200, level 4 and above cost 400.
            int gold = (int)Mathf.Min(Mathf.Pow(2, level) * 25, 400);
            upgrade.GetComponentInChildren<Text>().text = gold + "";
            statType.text = string.Empty;
        }

        if (mytype == 2) { //mana
            int level = PlayerPrefs.GetInt("PlayerMana");
            statName.text = "Mana";
            current.text = info.mana + "";
            int nextvalue = info.mana + 2;
            int gold = (int)Mathf.Min(Mathf.Pow(2, level) * 25, 400);
            upgrade.GetComponentInChildren<Text>().text = gold + "";
            next.text = nextvalue + "";
            statType.text = string.Empty;
        }

        if (mytype == 3) { //damage
            int level = PlayerPrefs.GetInt("PlayerDamage");
            statName.text = "Melee Attack ( Level " + (level + 1) + " )";
            current.text = info.damageMelee + "";
            int nextvalue = info.damageMelee + 1;
            int gold = (int)Mathf.Min(Mathf.Pow(2, level) * 25, 400);
            upgrade.GetComponentInChildren<Text>().text = gold + "";
            next.text = nextvalue + "";
            statType.text = "Damage";
        }

        if (mytype == 5) { //skill damage
            int level = PlayerPrefs.GetInt("PlayerBlast");
            statName.text = "Blast" + "( Level " + (level + 1) + " )";
            current.text = info.damageBlast + "";
            int nextvalue = info.damageBlast + 2;
            // Blast starts at 50 and reaches its 800 cap at level 4.
            int gold = (int)Mathf.Min(Mathf.Pow(2, level) * 50, 800);
            upgrade.GetComponentInChildren<Text>().text = gold + "";
            next.text = nextvalue + "";
            statType.text = "Damage";
        }

        if (mytype == 6) { //invisible
            int level = PlayerPrefs.GetInt("PlayerInvisible");
            statName.text = "Invisible" + "( Level " + (level + 1) + " )";
            current.text = info.invisibleTime + "";
            // Durations grow by half seconds, so the preview is a float, e.g. 3 becomes 3.5.
            float nextvalue = info.invisibleTime + 0.5f;
            // Starts at 100 and reaches the 800 cap at level 3.
            int gold = (int)Mathf.Min(Mathf.Pow(2, level) * 100, 800);
            upgrade.GetComponentInChildren<Text>().text = gold + "";
            next.text = nextvalue + "";
            statType.text = "Duration (s)";
        }

        if (mytype == 7) { //shield
            int level = PlayerPrefs.GetInt("PlayerShield");
            statName.text = "Shield" + "( Level " + (level + 1) + " )";
            current.text = info.shieldTime + "";
            float nextvalue = info.shieldTime + 0.5f;
            int gold = (int)Mathf.Min(Mathf.Pow(2, level) * 100, 800);
            upgrade.GetComponentInChildren<Text>().text = gold + "";
            next.text = nextvalue + "";
            statType.text = "Duration (s)";
        }        
    }

    /// <summary>
    /// Prices here repeat the formulas in getStatAndUpdate; changing one without the other makes
    /// the shown price differ from the charged one.
    /// </summary>
    public void upgradeItem() {
        int currentGold = PlayerPrefs.GetInt("CurrentGold");
        int curLevel = 0;
        int goldToUpgrade = 0;
        string upgradeKey = "key";
        if (mytype == 1) { //hp
            upgradeKey = "PlayerHP";
            curLevel = PlayerPrefs.GetInt("PlayerHP");
            goldToUpgrade = (int)Mathf.Min(Mathf.Pow(2, curLevel) * 25, 400);
        }

        if (mytype == 2) { //mana
            upgradeKey = "PlayerMana";
            curLevel = PlayerPrefs.GetInt("PlayerMana");
            goldToUpgrade = (int)Mathf.Min(Mathf.Pow(2, curLevel) * 25, 400);
        }

        if (mytype == 3) { //damage
            upgradeKey = "PlayerDamage";
            curLevel = PlayerPrefs.GetInt("PlayerDamage");
            goldToUpgrade = (int)Mathf.Min(Mathf.Pow(2, curLevel) * 25, 400);
        }

        if (mytype == 5) { //skill damage
            upgradeKey = "PlayerBlast";
            curLevel = PlayerPrefs.GetInt("PlayerBlast");
            goldToUpgrade = (int)Mathf.Min(Mathf.Pow(2, curLevel) * 50, 800);
        }

        if (mytype == 6) { //invisible
            upgradeKey = "PlayerInvisible";
            curLevel = PlayerPrefs.GetInt("PlayerInvisible");
            goldToUpgrade = (int)Mathf.Min(Mathf.Pow(2, curLevel) * 100, 800);
        }

        if (mytype == 7) { //shield
            upgradeKey = "PlayerShield";
            curLevel = PlayerPrefs.GetInt("PlayerShield");
            goldToUpgrade = (int)Mathf.Min(Mathf.Pow(2, curLevel) * 100, 800);
        }

        // Exactly enough gold suffices: 25 gold buys a 25-gold upgrade and leaves 0.
        if (goldToUpgrade <= currentGold) {
            curLevel++;
            PlayerPrefs.SetInt(upgradeKey, curLevel);
            currentGold = currentGold - goldToUpgrade;
            PlayerPrefs.SetInt("CurrentGold", currentGold);
            // Runs after both prefs are written so the redraw reads the new level and gold.
            refresh();
        } else {
            notEnoughGold();
        }

        // Runs on both branches, writing the preference changes to storage.
        PlayerPrefs.Save();
    }

    public void refresh() {
        parentObject.GetComponent<PlayerStatCanvasController>().refreshAll();
    }

    public void notEnoughGold() {
        Debug.Log("Not enough gold");
    }

	// Update is called once per frame
	void Update () {
		
	}
}
