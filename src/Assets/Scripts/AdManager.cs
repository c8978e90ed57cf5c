/*
 * Wraps the admob plugin for one persistent object. Start picks ad unit ids per platform,
 * initializes the plugin and preloads an interstitial. Callers then use the static Instance to
 * show or remove the top banner and to check, reload or show the interstitial.
 */
using UnityEngine;
using admob;

public class AdManager : MonoBehaviour
{
    public string bannerId;
    public string bigBannerId;

    // Use this for initialization   
    void Start()
    {
        // Instance is set only in Start, so any caller reading it earlier gets null.
        Instance = this;
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);

        // On other platforms, both ids keep whatever was assigned in the Inspector.
        if (Application.platform == RuntimePlatform.Android)
        {
            bannerId = "ANDROID_BANNER_AD_UNIT_ID";
            bigBannerId = "ANDROID_INTERSTITIAL_AD_UNIT_ID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bannerId = "IOS_BANNER_AD_UNIT_ID";
            bigBannerId = "IOS_INTERSTITIAL_AD_UNIT_ID";
        }

        Admob.Instance().initAdmob(bannerId, bigBannerId);
        Admob.Instance().setTesting(false);

        Admob.Instance().loadInterstitial();
    }

    public static AdManager Instance
    {
        get;
        set;
    }

    public void showBanner()
    {
        // The "defaultBanner" key ties this banner to the removal in hideBanner.
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
    }
    public void hideBanner()
    {
        Admob.Instance().removeBanner("defaultBanner");
    }

    public bool checkBigBannerReady()
    {
        if (Admob.Instance().isInterstitialReady())
        {
            return true;
        }
        return false;
    }

    public void loadNewBigBanner()
    {       
            // A new load starts only when no interstitial is ready, so a ready ad is not replaced.
            if (!Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().loadInterstitial();
            }
    }

    public void showBigbanner()
    {
        int rnd = UnityEngine.Random.Range(0, 3);
        rnd = 0;

        if (rnd == 0)
        {
            if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
            }
        }
    }

}
