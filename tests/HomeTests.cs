/*
 * Drives the home scene and a level's menus through the handlers their buttons call, then reads
 * back sprites, texts, AudioListener.volume and PlayerPrefs. Scripts read the saved values when
 * their scene starts, so tests that need saved sound, level, star, gold or upgrade values set them
 * before Load. Upgrade prices double with each level bought: HP costs 25 at level 0 and 50 at
 * level 1. Free-gold offers and the level and star savers write straight to PlayerPrefs, which the
 * tests check directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Home and sound, level select and progress, upgrades, free gold.
public class HomeTests : Host
{
    /// <summary>
    /// Counts every clip the SoundManager's AudioSource has played so far, so the difference
    /// between two reads is the number of clicks in between.
    /// </summary>
    static int Clicks() => Get<AudioSource>("SoundManager").played.Count;

    [Fact]
    public void HomeOpensWithPanelsHiddenAndTheSoundSwitchFlipsBothWays()
    {
        // Saved as off before the load, so home opens muted with the off sprite. Each press of the
        // switch flips the volume, the sprite and the saved flag together.
        PlayerPrefs.SetInt("SoundOff", 1);
        Load("HomeScene");
        Assert.False(Find("PlayerUpgradeCanvas").activeSelf);
        Assert.False(Find("StoreCanvas").activeSelf);
        Assert.False(Find("FreeGemCanvas").activeSelf);
        Assert.Equal("soundOffSprite", Get<Image>("SoundButton").sprite.name);
        Assert.Equal(0, AudioListener.volume);

        var home = Get<HomeControl>("HomeControl");
        home.soundOnOff();
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("soundOnSprite", Get<Image>("SoundButton").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOff"));
        home.soundOnOff();
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("soundOffSprite", Get<Image>("SoundButton").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOff"));
    }

    [Fact]
    public void ClickSoundsPlayOnlyWhileSoundIsOnAndPanelsOpen()
    {
        Load("HomeScene");
        var home = Get<HomeControl>("HomeControl");
        // Opening a panel with sound on plays at least one click. After the switch mutes the
        // sound, opening another panel adds none.
        home.showFreeGem();
        Assert.True(Find("FreeGemCanvas").activeSelf);
        int clicks = Clicks();
        Assert.True(clicks > 0);
        home.soundOnOff();
        home.showPlayerUpgrade();
        Assert.True(Find("PlayerUpgradeCanvas").activeSelf);
        Assert.Equal(clicks, Clicks());
    }

    [Fact]
    public void TheLevelSwitchInALevelFlipsSoundToo()
    {
        Load("3");
        // The level's switch takes the button itself, and it changes the same volume, sprite and
        // saved flag as the home switch.
        Get<GameNinjaController>("GameControl").soundOnOff(Get<Button>("SoundButton"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("soundOffSprite", Get<Image>("SoundButton").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOff"));
    }

    /// <summary>
    /// A group counts as shown when its x equals LevelGroupIn's x.
    /// </summary>
    static bool Shown(int group) => Find("LevelGroup" + group).transform.position.x == Find("LevelGroupIn").transform.position.x;

    [Fact]
    public void LevelListOpensOnTheReachedGroupAndPressingALevelLoadsIt()
    {
        // With CurrentLevel 11, group 2 opens, level 12 is playable, and level 13 is locked: grey,
        // with its stars hidden at alpha 0. A saved star count of 2 shows star2, while 4 shows
        // star0.
        PlayerPrefs.SetInt("CurrentLevel", 11);
        PlayerPrefs.SetInt("LevelStar_3", 2);
        PlayerPrefs.SetInt("LevelStar_4", 4);
        Load("HomeScene");
        Assert.True(Shown(2));
        Assert.Equal("UI/star2", Get<Image>("Star3").sprite.name);
        Assert.Equal("UI/star0", Get<Image>("Star4").sprite.name);
        Assert.True(Get<Button>("Level12").enabled);
        Assert.False(Get<Button>("Level13").enabled);
        Assert.Equal("UI/levelbg_gray", Get<Image>("Level13").sprite.name);
        Assert.Equal(0, Get<Image>("Star13").color.a);

        // Pressing level 12 loads scene "12" after the wait, and that scene's GameControl reports
        // thisLevel 12.
        Get<LevelController>("LevelCanvas").playLevel(Get<Button>("Level12"));
        Scenes.Wait(0.04f);
        Assert.Equal("12", SceneManager.GetActiveScene().name);
        Assert.Equal(12, Get<GameNinjaController>("GameControl").thisLevel);
    }

    [Fact]
    public void LevelGroupsStayWithinOneToFive()
    {
        // With CurrentLevel 10, group 1 opens. Going back from group 1 stays on 1, and six steps
        // forward stop at 5.
        PlayerPrefs.SetInt("CurrentLevel", 10);
        Load("HomeScene");
        var levels = Get<LevelController>("LevelCanvas");
        Assert.True(Shown(1));
        levels.previousLevelGroup();
        Assert.True(Shown(1));
        for (int i = 0; i < 6; i++) levels.nextLevelGroup();
        Assert.Equal(5, levels.currentLevelBox);
        Assert.True(Shown(5) && !Shown(4));
    }

    [Fact]
    public void BackLevelFromALevelReopensTheList()
    {
        Load("5");
        // Going back from a level returns to HomeScene with the level canvas's Show flag already
        // set.
        Get<GameNinjaController>("GameControl").backLevel();
        Scenes.Wait(0.04f);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        Assert.True(Get<Animator>("LevelCanvas").GetBool("Show"));
    }

    [Fact]
    public void LevelManagerOnlyRaisesSavedStarsAndTheCurrentLevel()
    {
        PlayerPrefs.SetInt("CurrentLevel", 8);
        PlayerPrefs.SetInt("LevelStar_5", 2);
        Load("HomeScene");
        var manager = Get<LevelManager>("LevelManager");
        // Stars and the current level are only ever raised. 1 leaves a saved 2, while 3 replaces
        // it, and level 6 leaves a saved 8, while 9 replaces it.
        manager.updateStarToLevel(5, 1);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar_5"));
        manager.updateStarToLevel(5, 3);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStar_5"));
        manager.saveCurrentLevelPlay(6);
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLevel"));
        manager.saveCurrentLevelPlay(9);
        Assert.Equal(9, PlayerPrefs.GetInt("CurrentLevel"));
    }

    static string Price(string box) => Find(box + "UpgradeText").GetComponent<Text>().text;

    [Fact]
    public void UpgradeSpendsThePriceAndRaisesTheStat()
    {
        // 100 gold buys HP level 1 for 25. This leaves 75, shows 18 hp, doubles the next price to
        // 50, and updates the Gold text and getPlayerInfo as well.
        PlayerPrefs.SetInt("CurrentGold", 100);
        Load("HomeScene");
        Get<HomeControl>("HomeControl").showPlayerUpgrade();
        Assert.Equal("25", Price("HpBox"));
        Get<PlayerStatBoxController>("HpBox").upgradeItem();
        Assert.Equal(75, PlayerPrefs.GetInt("CurrentGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerHP"));
        Assert.Equal("18", Get<Text>("HpBoxCurrent").text);
        Assert.Equal("50", Price("HpBox"));
        Assert.Equal("75", Get<Text>("Gold").text);
        Assert.Equal(18, Get<DataMangerController>("PlayerUpgradeCanvas").getPlayerInfo().hp);
    }

    [Fact]
    public void PricesDoubleByLevelUpToTheirCaps()
    {
        // Expected prices at these saved levels: mana at level 3 costs 200, melee at 5 costs 400,
        // blast at 2 costs 200, invisible at 4 costs 800, and shield at 1 costs 200. Invisible's
        // current value shows 4 and shield's shows 2.5.
        PlayerPrefs.SetInt("PlayerMana", 3);
        PlayerPrefs.SetInt("PlayerDamage", 5);
        PlayerPrefs.SetInt("PlayerBlast", 2);
        PlayerPrefs.SetInt("PlayerInvisible", 4);
        PlayerPrefs.SetInt("PlayerShield", 1);
        Load("HomeScene");
        Get<HomeControl>("HomeControl").showPlayerUpgrade();
        Assert.Equal("200", Price("ManaBox"));
        Assert.Equal("400", Price("MeleeBox"));
        Assert.Equal("200", Price("BlastBox"));
        Assert.Equal("800", Price("InvisibleBox"));
        Assert.Equal("200", Price("ShieldBox"));
        Assert.Equal("4", Get<Text>("InvisibleBoxCurrent").text);
        Assert.Equal("2.5", Get<Text>("ShieldBoxCurrent").text);
    }

    [Fact]
    public void WithoutEnoughGoldNothingChanges()
    {
        // 99 gold cannot buy invisible level 1, so neither the gold nor the stat level changes.
        PlayerPrefs.SetInt("CurrentGold", 99);
        Load("HomeScene");
        Get<PlayerStatBoxController>("InvisibleBox").upgradeItem();
        Assert.Equal(99, PlayerPrefs.GetInt("CurrentGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerInvisible"));
    }

    [Fact]
    public void BuyGoldOpensTheStoreAndExitHidesThePanel()
    {
        PlayerPrefs.SetInt("CurrentGold", 42);
        Load("HomeScene");
        Get<HomeControl>("HomeControl").showPlayerUpgrade();
        var panel = Get<PlayerStatCanvasController>("PlayerUpgradeCanvas");
        // The store opens showing the current gold, 42. Exit then hides the upgrade panel.
        panel.buyGoldClick();
        Assert.True(Find("StoreCanvas").activeSelf);
        Assert.Equal("42", Get<Text>("StoreGold").text);
        panel.exitClick();
        Assert.False(Find("PlayerUpgradeCanvas").activeSelf);
    }

    [Fact]
    public void FreeGoldOffersPayOnceOrEachTime()
    {
        Load("HomeScene");
        Get<HomeControl>("HomeControl").showFreeGem();
        var gems = Get<FreeGemController>("FreeGemCanvas");
        // Rating and the second offer each pay 200 only once, however often they are pressed. One
        // share and two likes add 300 between them.
        gems.rateUs();
        gems.rateUs();
        Assert.Equal(200, PlayerPrefs.GetInt("CurrentGold"));
        gems.downZombie();
        gems.downZombie();
        Assert.Equal(400, PlayerPrefs.GetInt("CurrentGold"));
        gems.fbShare();
        gems.fbLike();
        gems.fbLike();
        Assert.Equal(700, PlayerPrefs.GetInt("CurrentGold"));
        gems.exitClick();
        Assert.False(Find("FreeGemCanvas").activeSelf);
    }
}
