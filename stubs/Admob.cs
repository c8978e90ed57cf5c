// Stand-in for the AdMob plug-in (namespace admob), not the ad service: no network, no ads shown.
// One object keeps what the game asked of it and logs the banners and interstitials it would show.
using UnityEngine;

namespace admob
{
    public class AdSize
    {
        public static AdSize Banner { get; } = new AdSize();
    }

    public static class AdPosition
    {
        public const int TOP_CENTER = 1;
    }

    public class Admob
    {
        static readonly Admob instance = new Admob();
        public string bannerID, fullID, banner;
        public bool testing, interstitialReady;

        public static Admob Instance() => instance;
        public void initAdmob(string bannerID, string fullID) { this.bannerID = bannerID; this.fullID = fullID; }
        public void setTesting(bool v) => testing = v;
        /// <summary>
        /// This stub is ready at once; the real plug-in loads over the network and becomes ready
        /// later.
        /// </summary>
        public void loadInterstitial() => interstitialReady = true;
        public bool isInterstitialReady() => interstitialReady;
        public void showInterstitial()
        {
            Debug.Log("Ad: interstitial shown");
            interstitialReady = false;
        }
        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            banner = instanceName;
            Debug.Log("Ad: banner " + instanceName + " shown");
        }
        public void removeBanner(string instanceName)
        {
            if (banner != instanceName) return;
            banner = null;
            Debug.Log("Ad: banner " + instanceName + " hidden");
        }
        internal void Reset() { bannerID = fullID = banner = null; testing = interstitialReady = false; }
    }
}
