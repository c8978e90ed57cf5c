/*
 * Runs the player stat screen. It reads the player info and saved gold, gives each of the six stat
 * boxes this object as parent, and has each box redraw from the same PlayerInfo. refreshAll
 * repeats these reads after outside changes, such as the store closing, and buyGoldClick opens the
 * store view.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatCanvasController : MonoBehaviour {
    public Text coinLb;
    public Button buyCoin;
    public Image hpBox, manaBox, damageBox, blastBox, invisibleBox, shieldBox;
    public Image inAppView;

    private PlayerInfo player;

    public GameObject storeView;

	// Use this for initialization
	void Start ()
    {
        // Requires a DataMangerController on this same GameObject.
        player =  gameObject.GetComponent<DataMangerController>().getPlayerInfo();

        // Each box receives this canvas as parentObject before its first update call.
        hpBox.GetComponent<PlayerStatBoxController>().parentObject = gameObject;
        manaBox.GetComponent<PlayerStatBoxController>().parentObject = gameObject;
        damageBox.GetComponent<PlayerStatBoxController>().parentObject = gameObject;
        blastBox.GetComponent<PlayerStatBoxController>().parentObject = gameObject;
        invisibleBox.GetComponent<PlayerStatBoxController>().parentObject = gameObject;
        shieldBox.GetComponent<PlayerStatBoxController>().parentObject = gameObject;

        hpBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        manaBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        damageBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        blastBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        invisibleBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        shieldBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);

        // GetInt returns 0 when CurrentGold was never saved, so a new player sees 0.
        int gold = PlayerPrefs.GetInt("CurrentGold");
        coinLb.text = gold + "";
    }

    public void refreshAll() {
        int gold = PlayerPrefs.GetInt("CurrentGold");
        coinLb.text = gold + "";

        // PlayerInfo is fetched again rather than reused, so changes made since Start are shown.
        player = gameObject.GetComponent<DataMangerController>().getPlayerInfo();
        hpBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        manaBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        damageBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        blastBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        invisibleBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
        shieldBox.GetComponent<PlayerStatBoxController>().getStatAndUpdate(player);
    }

    /// <summary>
    /// Writes 0 to each progress and purchase key instead of deleting it. GetInt reads that the
    /// same as a key that was never saved.
    /// </summary>
    void resetAll() {
        PlayerPrefs.SetInt("RemoveAds", 0);
        PlayerPrefs.SetInt("UnlockLevel", 0);
        PlayerPrefs.SetInt("CurrentGold",0);

        PlayerPrefs.SetInt("PlayerHP", 0);
        PlayerPrefs.SetInt("PlayerMana", 0);
        PlayerPrefs.SetInt("PlayerDamage", 0);
        PlayerPrefs.SetInt("PlayerInvisible", 0);
        PlayerPrefs.SetInt("PlayerBlast", 0);
        PlayerPrefs.SetInt("PlayerShield", 0);
    }

    public void upgradeClick() { 

    }

    public void askBuyGoldShow() {


    }

    public void buyGoldClick() {
        storeView.SetActive(true);
        // The store redraws its gold and purchase buttons every time it is opened.
        storeView.GetComponent<StoreController>().refreshUI();
    }

    public void exitClick() {
        //play sound
        if (GameObject.FindGameObjectWithTag("SoundManager") != null) {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        }
        // Hides only this canvas and leaves stored data untouched.
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
		
	}
}
