/*
 * Shows the player's gold and marks the remove-ads and unlock-level buttons as bought from saved
 * flags. Closing the store refreshes the stat screen when one is linked.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class StoreController : MonoBehaviour {
    public Text goldLabel;
    public Button buyRemoveAds, buyUnlockLevel;

    public Sprite buyed;

    public GameObject playerStatView;

	// Use this for initialization
	void Start () {
        refreshUI();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void refreshUI() {
        // Gold is read fresh on every call, so reopening the store reflects any spending since.
        int gold = PlayerPrefs.GetInt("CurrentGold");
        goldLabel.text = gold + "";

        int removeads = PlayerPrefs.GetInt("RemoveAds");
        // This only switches a button to the bought state; a flag of 0 leaves the button's current
        // look unchanged.
        if (removeads > 0) {
            buyRemoveAds.GetComponent<Image>().sprite = buyed;
            buyRemoveAds.GetComponentInChildren<Text>().text = string.Empty;
        }

        int unlock = PlayerPrefs.GetInt("UnlockLevel");
        if (unlock > 0) {
            buyUnlockLevel.GetComponent<Image>().sprite = buyed;
            buyUnlockLevel.GetComponentInChildren<Text>().text = string.Empty;
        }
    }

    public void exitClick() {
        //play sound
        if (GameObject.FindGameObjectWithTag("SoundManager") != null) {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
        }
        gameObject.SetActive(false);
        // playerStatView is optional; without it the store simply hides.
        if (playerStatView != null) {
            playerStatView.GetComponent<PlayerStatCanvasController>().refreshAll();
        }
    }

    public void restorePurchase() {

    }
}
