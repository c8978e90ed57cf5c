/*
 * Buttons that add gold to the saved "CurrentGold" value. The rating and other-game buttons give
 * 200 only once each, guarded by their own flag key, and then open a store page on Android or
 * iPhone. Share and like add 100 on every call.
 */
using UnityEngine;

public class FreeGemController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void rateUs()
	{
		int bonnus = PlayerPrefs.GetInt("RateBonnus");
		// GetInt returns 0 for a missing key, so the first press earns the bonus and the saved
		// flag 1 blocks repeats. The store page opens either way.
		if(bonnus == 0)
		{
			int curGold = PlayerPrefs.GetInt("CurrentGold");
			curGold = curGold + 200;
			PlayerPrefs.SetInt("CurrentGold", curGold);
			PlayerPrefs.SetInt("RateBonnus", 1);
			PlayerPrefs.Save();
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ninjawarrior");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
		}
	}

	public void downZombie()
	{
		int bonnus = PlayerPrefs.GetInt("DownZombie");
		if(bonnus == 0)
		{
			int curGold = PlayerPrefs.GetInt("CurrentGold");
			curGold = curGold + 200;
			PlayerPrefs.SetInt("CurrentGold", curGold);
			PlayerPrefs.SetInt("DownZombie", 1);
			PlayerPrefs.Save();
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.zombiesmash");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_OTHER_APP_ID");
		}
	}

	public void fbShare()
	{
		// There is no flag here, so repeated calls keep adding 100.
		int curGold = PlayerPrefs.GetInt("CurrentGold");
		curGold = curGold + 100;
		PlayerPrefs.SetInt("CurrentGold", curGold);
		PlayerPrefs.Save();
	}

	public void fbLike()
	{
		int curGold = PlayerPrefs.GetInt("CurrentGold");
		curGold = curGold + 100;
		PlayerPrefs.SetInt("CurrentGold", curGold);
		PlayerPrefs.Save();
	}

	public void exitClick()
	{
		// Exit hides the panel rather than destroying it, so it can be shown again.
		gameObject.SetActive(false);
	}
}
