/*
 * Checks the level scenes from start to finish. Each fact loads a numbered scene or the home scene
 * through the Host helpers and may start play. It then asserts on spawned clone objects, HUD
 * texts, GameNinjaController state and saved PlayerPrefs values. Values such as LevelStar_8 or
 * CurrentGold are written before play, so that the results after a win, a loss or a revival can be
 * compared with them. Timed outcomes are reached through Scenes.Wait, so these asserts hold only
 * while each wait outlasts the game's own delay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start, generation, level flow, finish, game over and revival, camera and look.
public class LevelTests : Host
{
    /// <summary>
    /// Loads the scene named after the level and calls startPlay, so the fact begins in play
    /// (gameStat 2) rather than on the start panel (gameStat 1).
    /// </summary>
    static GameNinjaController Play(int level)
    {
        Load(level.ToString());
        var game = Get<GameNinjaController>("GameControl");
        game.startPlay();
        return game;
    }

    // One ground of the entry's type for each map entry (the key ground takes the place of one).
    static void AssertGroundPerEntry(int level)
    {
        // Each map entry is an int array whose first element is the ground type, as the
        // getMapdata(10) asserts below show.
        var map = Get<DataMangerController>("GameControl").getMapdata(level);
        foreach (var type in map.Select(e => e[0]).Distinct())
        {
            // Types above 10 name special grounds. For example, type 12 gives
            // "SpecialGround2(Clone)" and type 3 gives "Ground3(Clone)".
            string name = (type > 10 ? "SpecialGround" + (type - 10) : "Ground" + type) + "(Clone)";
            // Compares with >= and adds the key grounds to every type's count, because one entry's
            // ground is swapped for the key ground and the check does not know which type it was.
            // The type name is the failure message.
            Assert.True(Count(name) + Count("KeyGround(Clone)") >= map.Count(e => e[0] == type), name);
        }
    }

    [Fact]
    public void LevelOneLoadsBuildsTheLevelAndTheHudShowsHp()
    {
        Load("1");
        AssertGroundPerEntry(1);
        Assert.Equal(1, Count("FinalGround(Clone)"));
        Assert.Equal("15/15", Get<Text>("HpLabel").text);
    }

    [Fact]
    public void MapDataFollowsItsFormulas()
    {
        Load("1");
        var data = Get<DataMangerController>("GameControl");
        // The map length grows with the level: 6 entries at level 2 and 22 at level 50.
        Assert.Equal(6, data.getMapdata(2).Length);
        Assert.Equal(22, data.getMapdata(50).Length);
        // Level 10 opens with a type 11 entry, which is a special ground by the naming rule above,
        // followed by a type 2 ground.
        Assert.Equal(new[] { 11, 1, 1, 0 }, data.getMapdata(10)[0]);
        Assert.Equal(new[] { 2, 1, 2, 1 }, data.getMapdata(10)[1]);
    }

    [Fact]
    public void ALevelGetsItsGroundsItemsKeyLockCheckpointsAndStretchedLimits()
    {
        var game = Play(1);
        AssertGroundPerEntry(1);
        Assert.InRange(Count("Star(Clone)"), 1, 3);
        Assert.Equal(1, Count("Key(Clone)"));
        Assert.Equal(1, Count("KeyGround(Clone)"));
        Assert.True(Count("CheckPoint(Clone)") > 0 && Count("Coin(Clone)") > 0 && Count("Tree(Clone)") > 0);
        Assert.Equal(0, Count("BossGround(Clone)"));
        var end = Find("FinalGround(Clone)").GetComponent<Renderer>().bounds;
        // The right limit sits half a unit past the final ground's right edge. With a centre at
        // 100 and a width of 4, it lands at 102.5. The last argument compares to three decimal
        // places.
        Assert.Equal(end.center.x + end.size.x / 2 + 0.5f, game.limitRight.transform.position.x, 3);
        // The water must reach at least the centre of the final ground, so it runs under the end
        // of the level.
        Assert.True(game.water.GetComponent<Renderer>().bounds.max.x >= end.center.x);
    }

    [Fact]
    public void DragonAndBossLevelsGetTheirBossGroundAndEnemy()
    {
        // Dragon levels are 4, 14, 27, 34 and 44, and each has its own element tag. Boss levels
        // are the multiples of ten. Every listed level must have exactly one boss ground.
        var bosses = new (int level, string name, string tag)[]
        {
            (4, "Dragon(Clone)", "Enemy_Dragon_Earth"), (14, "Dragon(Clone)", "Enemy_Dragon_Fire"),
            (27, "Dragon(Clone)", "Enemy_Dragon_Poison"), (34, "Dragon(Clone)", "Enemy_Dragon_Ice"),
            (44, "Dragon(Clone)", "Enemy_Dragon_Lightning"), (10, "Samurai(Clone)", "Enemy_Boss_Samurai"),
            (20, "Diablo(Clone)", "Enemy_Boss_Diablo"), (30, "PoisonWitch(Clone)", "Enemy_Boss_PoisonWitch"),
            (40, "IceQueen(Clone)", "Enemy_Boss_IceQueen"), (50, "Zeus(Clone)", "Enemy_Boss_Zeus"),
        };
        foreach (var (level, name, tag) in bosses)
        {
            Load(level.ToString());
            Assert.Equal(1, Count("BossGround(Clone)"));
            Assert.Equal(tag, Find(name).tag);
        }
        // Level 27 also expects a witch placed to the right of its boss ground.
        Load("27");
        float bossX = Find("BossGround(Clone)").transform.position.x;
        Assert.Contains(Engine.objects, o => o.name == "Witch(Clone)" && o.transform.position.x > bossX);
    }

    [Fact]
    public void EnemiesFollowTheLevelRules()
    {
        Load("1");
        // Level 1 may only spawn demons and archers. Level 6 has no witch or golem yet. Level 29
        // has both golems and flower shots.
        Assert.All(Engine.objects.Where(o => o.tag.StartsWith("Enemy")), o => Assert.Contains(o.name, new[] { "Demon(Clone)", "Archer(Clone)" }));
        Load("6");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Witch(Clone)" || o.name == "Golem(Clone)");
        Load("29");
        Assert.Contains(Engine.objects, o => o.name == "Golem(Clone)");
        Assert.Contains(Engine.objects, o => o.name == "FlowerShot(Clone)");
    }

    [Fact]
    public void StartPanelNamesTheLevelAndItsMission()
    {
        Load("20");
        Assert.Equal("Level 20", Get<Text>("LevelStart").text);
        Assert.Equal("Mission: Kill boss!", Get<Text>("MissionDescription").text);
        Load("17");
        Assert.Equal("Mission: Kill a dragon!", Get<Text>("MissionDescription").text);
        Load("2");
        Assert.StartsWith("Mission: Collect star", Get<Text>("MissionDescription").text);
    }

    [Fact]
    public void StartPauseResumeRestartNextAndHome()
    {
        Load("5");
        var game = Get<GameNinjaController>("GameControl");
        // gameStat values used across these facts: 1 is the start panel, 2 is playing, 3 is paused
        // and 4 is the game over screen.
        Assert.Equal(1, game.gameStat);
        Assert.False(game.consoleCanvas.enabled);
        game.startPlay();
        Assert.Equal(2, game.gameStat);
        Assert.True(game.consoleCanvas.enabled);
        Assert.Equal("Let's start!", Get<Text>("TutText").text);
        Assert.True(Get<Animator>("StartCanvas").GetBool("CanvasOut"));
        game.pause();
        Assert.Equal(3, game.gameStat);
        Assert.False(Get<Animator>("StartCanvas").GetBool("CanvasOut"));
        game.startPlay();
        Assert.Equal(2, game.gameStat);

        // Restart, nextLevel and backHome each load a scene. The 0.04 s waits let the load finish,
        // and the controller is fetched again from the new scene.
        game.restart();
        Scenes.Wait(0.04f);
        Assert.Equal(1, Get<GameNinjaController>("GameControl").gameStat);
        Get<GameNinjaController>("GameControl").nextLevel();
        Scenes.Wait(0.04f);
        // Next level from level 5 opens the scene named "6".
        Assert.Equal("6", SceneManager.GetActiveScene().name);
        Get<StartCanvasController>("StartCanvas").backHome();
        Scenes.Wait(0.04f);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        Assert.False(Get<Animator>("LevelCanvas").GetBool("Show"));
    }

    [Fact]
    public void ReachingTheTargetSavesNewStarsAndCountsTheBonusIntoGold()
    {
        // Saving zero stars for level 8 makes both collected stars count as new.
        PlayerPrefs.SetInt("LevelStar_8", 0);
        var game = Play(8);
        game.updateStar(2);
        game.takeCoin();
        game.takeCoin();
        game.takeCoin();
        // A contact between the player and the Target object finishes the level as a win.
        Program.Contact(game.player, Find("Target"), true);
        Assert.Equal(4, game.gameStat);
        Assert.True(game.gameOverCanvas.enabled);
        Assert.Equal("Level Succes", Get<Text>("Title").text);
        Assert.Equal("UI/star2", Get<Image>("StarImage").sprite.name);
        // The bonus labels and the saved gold are read 5 s later, once the counting into gold is
        // over.
        Scenes.Wait(5);
        Assert.Equal("30", Get<Text>("StarBonus").text);
        Assert.Equal("3", Get<Text>("CoinBonus").text);
        // 33 is the star bonus of 30 for two new stars plus the coin bonus of 3 for three coins.
        Assert.Equal(33, PlayerPrefs.GetInt("CurrentGold"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar_8"));
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void TheStarBonusCountsOnlyNewStarsAndNoStarIsAFail()
    {
        // One star is already saved, so three stars add two new ones. That again gives 30 gold,
        // the same as in the previous fact.
        PlayerPrefs.SetInt("LevelStar_8", 1);
        var game = Play(8);
        game.updateStar(3);
        game.gameOver(true);
        Scenes.Wait(5);
        Assert.Equal(30, PlayerPrefs.GetInt("CurrentGold"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStar_8"));

        // Level 9 ends with no star collected, so even gameOver(true) shows the fail title,
        // disables Next and keeps LevelStar_9 at 0.
        game = Play(9);
        game.gameOver(true);
        Assert.Equal("Level Fail", Get<Text>("Title").text);
        Assert.False(Get<Button>("Next").enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelStar_9"));
    }

    [Fact]
    public void DeathAfterACheckpointOffersRevivalThatCostsTenGold()
    {
        // 25 gold is enough for one revival at 10 gold, which leaves the 15 checked below.
        PlayerPrefs.SetInt("CurrentGold", 25);
        var game = Play(3);
        var checkpoint = Find("CheckPoint(Clone)");
        Program.Contact(game.player, checkpoint, true);
        Assert.True(checkpoint.transform.Find("Flag").gameObject.activeSelf);
        // The key and the star are taken after the checkpoint, and the asserts after revival
        // expect both to carry over to the new ninja.
        Program.Contact(game.player, Find("Key(Clone)"), true);
        Program.Contact(game.player, Find("Star(Clone)"), true);
        var first = game.player;
        first.GetComponent<NinjaController>().takeDamage(100, true);
        // The revival offer is checked 2.1 s after the fatal hit.
        Scenes.Wait(2.1f);
        Assert.True(Find("RevivalCanvas").activeSelf);
        Assert.False(game.gameOverCanvas.enabled);

        // Revival replaces the player object. The old one is destroyed, which makes the Unity
        // object compare false. The new one stands at the checkpoint's x and becomes the Console's
        // charactorObject.
        game.revival();
        Scenes.Wait(0.1f);
        Assert.Equal(15, PlayerPrefs.GetInt("CurrentGold"));
        Assert.False(first);
        Assert.Equal(checkpoint.transform.position.x, game.player.transform.position.x);
        Assert.Equal(1, game.player.GetComponent<NinjaController>().keyget);
        Assert.Same(game.player, Get<Console>("Console").charactorObject);
        Assert.Equal("1", Get<Text>("KeyLabel").text);
        Program.Contact(game.player, Find("Star(Clone)"), true);
        // 2 is the star kept from before death plus the star just touched.
        Assert.Equal(2, game.mystar);
    }

    [Fact]
    public void RevivalExitOrNoCheckpointShowsTheFailScreen()
    {
        PlayerPrefs.SetInt("CurrentGold", 25);
        var game = Play(3);
        Program.Contact(game.player, Find("CheckPoint(Clone)"), true);
        // gameOver(false) after a checkpoint shows the revival canvas, and revivalExit then falls
        // through to the fail screen.
        game.gameOver(false);
        game.revivalExit();
        Assert.False(Find("RevivalCanvas").activeSelf);
        Assert.True(game.gameOverCanvas.enabled);
        Assert.Equal("Level Fail", Get<Text>("Title").text);

        // With no checkpoint touched, death goes straight to the fail screen and the revival
        // canvas never shows.
        game = Play(3);
        game.player.GetComponent<NinjaController>().takeDamage(100, true);
        Scenes.Wait(2.1f);
        Assert.False(Find("RevivalCanvas").activeSelf);
        Assert.True(game.gameOverCanvas.enabled);
    }

    [Fact]
    public void TheCameraFollowsTheNinjaInsideTheLimitsUntilTheGameIsOver()
    {
        var game = Play(12);
        var cam = Find("MainCamera").transform;
        float start = cam.position.x;
        var map = game.limitmap.GetComponent<Renderer>().bounds;
        // The camera starts at least 5 * 16 / 9, about 8.89 units, to the right of the map's left
        // bound.
        Assert.True(start >= map.min.x + 5 * 16f / 9f);
        Get<Console>("Console").moveRightHold();
        Scenes.Wait(3);
        Assert.True(cam.position.x > start + 5);
        // After gameOver the camera x is frozen, even though the move input is still held.
        game.gameOver(false);
        float over = cam.position.x;
        Scenes.Wait(1);
        Assert.Equal(over, cam.position.x);
    }

    [Fact]
    public void TheLevelTakesTheLookOfItsWorld()
    {
        Load("15");
        // Level 15 uses the red world sprites, and every tree must use a deathTree sprite.
        Assert.Equal("redBg", Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("waterOrange", Find("Water").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("groundSprite2", Find("FirstGround").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("gray", Find("EmptyGround").GetComponent<SpriteRenderer>().sprite.name);
        Assert.All(Engine.objects.Where(o => o.name == "Tree(Clone)"), t => Assert.StartsWith("deathTree", t.GetComponent<SpriteRenderer>().sprite.name));

        Load("25");
        Assert.Equal("violetBg", Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        var bow = Get<ItemPrefabList>("GroundCreator").archerPrefab.GetComponentInChildren<WeaponArcherController>();
        // The arrow is spawned straight from the archer prefab, and its world-specific sprite is
        // read after 0.04 s.
        var arrow = Object.Instantiate(bow.arrowPrefab, Vector3.zero, Quaternion.identity);
        Scenes.Wait(0.04f);
        Assert.Equal("green", arrow.GetComponent<SpriteRenderer>().sprite.name);
    }
}
