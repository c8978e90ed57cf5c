/*
 * Checks the store and in-app purchases through Purchaser, and the ads through AdManager and the
 * Admob.Instance() singleton. Purchases fail until UnityPurchasing.pay is set to true, and their
 * results are read back from PlayerPrefs and the store labels. LoseLevel ends a level in defeat
 * and returns its game-over controller. Its tryAgain, nextLevel and backHome are then checked for
 * banners, interstitials and the rate panel.
 */
using admob;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Store and in-app purchases, ads.
public class StoreAdsTests : Host
{
    static Purchaser OpenStore()
    {
        Load("HomeScene");
        Get<HomeControl>("HomeControl").showStore();
        return Get<Purchaser>("StoreCanvas");
    }

    [Fact]
    public void StoreShowsSavedGoldAndMarksBoughtItems()
    {
        PlayerPrefs.SetInt("CurrentGold", 250);
        PlayerPrefs.SetInt("RemoveAds", 1);
        OpenStore();
        Assert.Equal("250", Get<Text>("StoreGold").text);
        // A saved RemoveAds flag shows the bought sprite and blanks its text, while the unbought
        // unlock keeps its label.
        Assert.Equal("buyed", Get<Image>("BuyRemoveAds").sprite.name);
        Assert.Equal("", Get<Text>("BuyRemoveAdsText").text);
        Assert.Equal("Unlock levels", Get<Text>("BuyUnlockLevelText").text);
    }

    [Fact]
    public void TheStoreInALevelShowsTheGoldAfterAnUpgrade()
    {
        PlayerPrefs.SetInt("CurrentGold", 100);
        Load("1");
        var canvases = Get<GameCanvasParentController>("GameCanvas");
        canvases.showStore();
        canvases.showPlayerStatCanvas();
        Scenes.Wait(0.02f);
        // The HP upgrade costs 25 here. Reopening the store shows 100 reduced to 75.
        Get<PlayerStatBoxController>("HpBox").upgradeItem();
        canvases.showStore();
        Assert.Equal("75", Get<Text>("StoreGold").text);
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothingAndLogsTheFailure()
    {
        var store = OpenStore();
        string log = Log(() =>
        {
            store.Buy100Consumable();
            store.Buy300Consumable();
            store.BuyRemoveAdsNonConsumable();
            store.BuyUnlockLevelNonConsumable();
        });
        // Splitting on the message yields one more piece than there are matches, so four calls
        // must log four failures.
        Assert.Equal(4, log.Split("OnPurchaseFailed: FAIL").Length - 1);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockLevel"));
    }

    [Fact]
    public void APaidPurchaseAddsGoldOrSavesItsFlagAndRefreshesTheStore()
    {
        var store = OpenStore();
        // With pay set to true, every purchase below succeeds.
        UnityPurchasing.pay = true;
        store.Buy100Consumable();
        store.Buy300Consumable();
        // The two consumables add 100 and 300, which makes 400.
        Assert.Equal(400, PlayerPrefs.GetInt("CurrentGold"));
        Assert.Equal("400", Get<Text>("StoreGold").text);
        store.BuyRemoveAdsNonConsumable();
        store.BuyUnlockLevelNonConsumable();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel"));
        Assert.Equal("buyed", Get<Image>("BuyUnlockLevel").sprite.name);
    }

    [Fact]
    public void PurchaseBeforeInitializationAndRestoreOnDesktopOnlyLog()
    {
        Engine.Load("HomeScene");
        var store = Get<Purchaser>("StoreCanvas");
        // The purchase is attempted right after Engine.Load and before the wait that follows, so
        // only "Not initialized" is logged.
        Assert.Contains("Not initialized", Log(store.Buy100Consumable));
        Scenes.Wait(0.02f);
        Assert.Contains("Not supported on this platform", Log(store.RestorePurchases));
    }

    static GameOverController LoseLevel(int level)
    {
        Load("HomeScene");
        Load(level.ToString());
        Get<GameNinjaController>("GameControl").gameOver(false);
        return Get<GameOverController>("GameOverCanvas");
    }

    [Fact]
    public void AdManagerLoadsAnInterstitialSurvivesLoadsAndShowsTheBanner()
    {
        Load("HomeScene");
        Load("1");
        // After loading a level from the home scene there is still exactly one AdManager, and an
        // interstitial is ready.
        Assert.Equal(1, Count("AdManager"));
        Assert.True(Admob.Instance().isInterstitialReady());
        var ads = Get<AdManager>("AdManager");
        ads.showBanner();
        Assert.Equal("defaultBanner", Admob.Instance().banner);
        ads.hideBanner();
        Assert.Null(Admob.Instance().banner);
    }

    [Fact]
    public void WithAdsOnTryAgainShowsTheInterstitialFirstThenGoesOn()
    {
        var over = LoseLevel(2);
        // Losing a level shows the default banner.
        Assert.Equal("defaultBanner", Admob.Instance().banner);
        // The first tryAgain shows the interstitial and uses it up. GameControl is still single
        // 0.04 s later.
        string log = Log(over.tryAgain);
        Assert.Contains("interstitial shown", log);
        Assert.False(Admob.Instance().isInterstitialReady());
        Scenes.Wait(0.04f);
        Assert.Equal(1, Count("GameControl"));
        // With no interstitial ready, the second tryAgain loads scene 2 again, so a new
        // GameOverCanvas replaces the old one.
        Log(over.tryAgain);
        Scenes.Wait(0.04f);
        Assert.NotSame(over, Get<GameOverController>("GameOverCanvas"));
        Assert.Equal("2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackHomeWithoutAReadyInterstitialGoesHome()
    {
        var over = LoseLevel(2);
        // Showing the interstitial first leaves none ready, so backHome goes straight to the home
        // scene.
        Admob.Instance().showInterstitial();
        over.backHome();
        Scenes.Wait(0.04f);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheRatePanelIsAskedForOnTheLevelsTheCodeNames()
    {
        // Retrying level 6 or going on from level 3 asks for a rating, but going on from level 4
        // does not.
        LoseLevel(6).tryAgain();
        Assert.True(Find("AskRateCanvas").activeSelf);
        LoseLevel(3).nextLevel();
        Assert.True(Find("AskRateCanvas").activeSelf);
        LoseLevel(4).nextLevel();
        Assert.False(Find("AskRateCanvas").activeSelf);
    }

    [Fact]
    public void WithRemoveAdsNoAdIsAskedFor()
    {
        // With RemoveAds set, no banner is shown, tryAgain logs no interstitial, the interstitial
        // stays ready and the rate panel stays hidden.
        PlayerPrefs.SetInt("RemoveAds", 1);
        var over = LoseLevel(6);
        Assert.Null(Admob.Instance().banner);
        Assert.DoesNotContain("interstitial", Log(over.tryAgain));
        Assert.True(Admob.Instance().isInterstitialReady());
        Assert.False(Find("AskRateCanvas").activeSelf);
    }
}
