/*
 * Drives the ninja through the on-screen Console and through direct NinjaController calls. It then
 * checks positions, velocities, HUD labels, spawned clones and status flags. Play loads the home
 * scene and then the level, and stores the level's controller in the game field. The Ninja and Pad
 * properties look up their objects again on every access, so they follow each reload. Touch
 * simulates the player touching another object, and Shot builds an enemy projectile with a chosen
 * damage next to the player. Some facts call Play several times to compare levels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Moves and skills, pickups, checkpoints, key and lock, hurt and status effects, sound effects.
public class NinjaTests : Host
{
    GameNinjaController game;
    NinjaController Ninja => game.player.GetComponent<NinjaController>();
    Console Pad => Get<Console>("Console");

    /// <summary>
    /// Loads the home scene before the level on every call; ShotsHurtByTheLevelsTier calls it four
    /// times in one fact.
    /// </summary>
    void Play(int level)
    {
        Load("HomeScene");
        Load(level.ToString());
        game = Get<GameNinjaController>("GameControl");
        game.startPlay();
    }

    void Touch(GameObject other) => Program.Contact(game.player, other, true);
    string Hud(string label) => Get<Text>(label).text;

    [Fact]
    public void MovesTurnAndStop()
    {
        Play(1);
        float x = game.player.transform.position.x;
        Pad.moveRightHold();
        Scenes.Wait(0.5f);
        // Holding right for half a second must move the ninja more than 1.5 units.
        Assert.True(game.player.transform.position.x > x + 1.5f);
        Pad.moveLeftHold();
        Scenes.Wait(0.1f);
        Assert.False(Ninja.facingRight);
        // Turning left flips the ninja by making its x scale negative.
        Assert.True(game.player.transform.localScale.x < 0);
        Pad.moveStop();
        x = game.player.transform.position.x;
        Scenes.Wait(0.3f);
        Assert.Equal(x, game.player.transform.position.x);
    }

    [Fact]
    public void JumpsFromTheGroundAndOnceMoreInTheAir()
    {
        Play(1);
        var body = game.player.GetComponent<Rigidbody2D>();
        Pad.buttonJumpClick();
        Scenes.Wait(0.02f);
        Assert.True(body.velocity.y > 0);
        // Lifting the ninja 5 units and giving it a downward velocity makes the next press an air
        // jump. A third press must leave the velocity unchanged, so only one air jump is allowed.
        game.player.transform.position += new Vector3(0, 5, 0);
        Scenes.Wait(0.02f);
        body.velocity = new Vector2(0, -3);
        Pad.buttonJumpClick();
        Scenes.Wait(0.02f);
        float second = body.velocity.y;
        Assert.True(second > 0);
        Pad.buttonJumpClick();
        Scenes.Wait(0.02f);
        Assert.Equal(second, body.velocity.y);
    }

    [Fact]
    public void AttackHurtsTheEnemyInReachByTheUpgradedMeleeDamage()
    {
        PlayerPrefs.SetInt("PlayerDamage", 2);
        Play(1);
        var demon = Find("Demon(Clone)").GetComponent<EnemyBoxController>();
        // A contact between the MeleeAttack hitbox and the demon puts the demon in reach. With
        // PlayerDamage at 2, one attack costs it 5 hp.
        Program.Contact(Find("MeleeAttack"), demon.gameObject, true);
        int hp = demon.hp;
        Pad.attack();
        Assert.Equal(hp - 5, demon.hp);
    }

    [Fact]
    public void ShotThrowsAShurikenUntilNoneAreLeft()
    {
        Play(1);
        // With one shuriken left, the first shot spawns one and sets the label to 0. The second
        // shot spawns nothing, so the count stays 1.
        Ninja.shurikenLast = 1;
        Pad.shot();
        Scenes.Wait(0.2f);
        Assert.Equal(1, Count("Shuriken(Clone)"));
        Assert.Equal(1, Get<ShurikenController>("Shuriken(Clone)").damage);
        Assert.Equal("0", Hud("ShurikenLabel"));
        Pad.shot();
        Scenes.Wait(0.2f);
        Assert.Equal(1, Count("Shuriken(Clone)"));
    }

    [Fact]
    public void SkillsCostManaAndEndAfterTheirUpgradedTime()
    {
        // PlayerInvisible 2 sets the upgraded invisibility time. The blade deals 6 damage and
        // costs 5 of the 10 mana.
        PlayerPrefs.SetInt("PlayerInvisible", 2);
        Play(1);
        Pad.blade();
        Scenes.Wait(0.2f);
        Assert.Equal(1, Count("Blade(Clone)"));
        Assert.Equal(6, Get<BladeController>("Blade(Clone)").damage);
        Assert.Equal("5/10", Hud("ManaLabel"));
        Pad.shield();
        Assert.True(Ninja.isShield && Find("Shield").activeSelf);
        // After the blade and the shield, a second blade and invisibility both fail, so neither
        // costs nor spawns anything.
        Pad.blade();
        Pad.invisible();
        Scenes.Wait(0.2f);
        Assert.Equal(1, Count("Blade(Clone)"));
        Assert.False(Ninja.isInvisible);
        // Invisibility costs 3 mana, so 3 mana drops to 0/10.
        Ninja.mana = 3;
        Pad.invisible();
        Assert.Equal("0/10", Hud("ManaLabel"));
        // The shield is off 2.1 s after it started. Invisibility is still on at 1.9 s and off by
        // 3.2 s.
        Scenes.Wait(1.9f);
        Assert.False(Ninja.isShield);
        Assert.True(Ninja.isInvisible);
        Scenes.Wait(1.3f);
        Assert.False(Ninja.isInvisible);
    }

    [Fact]
    public void AFrogOrADeadNinjaCannotAct()
    {
        Play(1);
        // As a frog the ninja cannot shoot, throw a blade or raise the shield; the shuriken label
        // stays 10. The frog spell is over before the 2.5 s wait ends.
        Ninja.beFrog();
        Pad.shot();
        Pad.blade();
        Pad.shield();
        Scenes.Wait(0.2f);
        Assert.Equal("10", Hud("ShurikenLabel"));
        Assert.Equal(0, Count("Blade(Clone)"));
        Assert.False(Ninja.isShield);
        Scenes.Wait(2.5f);
        // Once dead, neither a shot nor a jump has any effect.
        Ninja.die(true);
        Pad.shot();
        Pad.buttonJumpClick();
        Assert.False(Ninja.jump);
        Assert.Equal("10", Hud("ShurikenLabel"));
    }

    [Fact]
    public void EachPickupCountsOnceAndIsGoneHalfASecondLater()
    {
        Play(1);
        var coin = Find("Coin(Clone)");
        // Each pickup is touched twice but counts once. All three objects are destroyed within 0.6
        // s.
        Touch(coin);
        Touch(coin);
        var star = Find("Star(Clone)");
        Touch(star);
        Touch(star);
        var key = Find("Key(Clone)");
        Touch(key);
        Touch(key);
        Assert.Equal("1", Hud("CoinLabel"));
        Assert.Equal("1", Hud("KeyLabel"));
        Assert.Equal("star1", Get<Image>("StarCollect").sprite.name);
        Scenes.Wait(0.6f);
        Assert.False(coin);
        Assert.False(star);
        Assert.False(key);
    }

    [Fact]
    public void PacksAndPotionsRefill()
    {
        Play(1);
        var items = Get<ItemPrefabList>("GroundCreator");
        // Spawns a prefab at the origin for the player to touch.
        GameObject Spawn(GameObject prefab) => Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Ninja.hp = 4;
        Ninja.mana = 1;
        Touch(Spawn(items.itemShuriken));
        Touch(Spawn(items.itemHealing));
        Touch(Spawn(items.itemMana));
        // The shuriken pack adds 3 to the 10 the ninja starts with, giving 13. The potions fill hp
        // and mana to their maximums.
        Assert.Equal("13", Hud("ShurikenLabel"));
        Assert.Equal("15/15", Hud("HpLabel"));
        Assert.Equal("10/10", Hud("ManaLabel"));
    }

    [Fact]
    public void AHealingStoneRefillsThenRestsSixtySeconds()
    {
        Play(1);
        var gc = Get<GroundCreator>("GroundCreator");
        var ground = Object.Instantiate(gc.prefabGroundHealing, Vector3.zero, Quaternion.identity);
        // The stone is a child of the healing ground prefab. It refills hp to 15 and turns to
        // stoneOff. A second touch heals nothing, and the stone is enabled again within 60 s.
        var stone = ground.transform.Find("HealingStone").gameObject;
        Scenes.Wait(0.04f);
        Ninja.hp = 3;
        Touch(stone);
        Assert.Equal(15, Ninja.hp);
        Scenes.Wait(0.4f);
        Assert.Equal("stoneOff", stone.GetComponent<SpriteRenderer>().sprite.name);
        Ninja.hp = 3;
        Touch(stone);
        Assert.Equal(3, Ninja.hp);
        Scenes.Wait(60);
        Assert.True(stone.GetComponent<HealingStoneController>().healingEnable);
    }

    [Fact]
    public void TheLockOpensWithAKeyAndUsesIt()
    {
        Play(1);
        var gc = Get<GroundCreator>("GroundCreator");
        var lockGround = Object.Instantiate(gc.keyGround, Vector3.zero, Quaternion.identity);
        var keyLock = lockGround.transform.Find("KeyLock").gameObject;
        Scenes.Wait(0.04f);
        Touch(keyLock);
        // Without a key the lock only shows its hint. With the key it unlocks and the key is used
        // up, so game.key becomes 0.
        Assert.StartsWith("No key no pass!", Hud("TutText"));
        Touch(Find("Key(Clone)"));
        Touch(keyLock);
        Assert.Equal(0, game.key);
        // The key label is read after a further pickup.
        Touch(Object.Instantiate(Get<ItemPrefabList>("GroundCreator").itemShuriken, Vector3.zero, Quaternion.identity));
        Assert.Equal("0", Hud("KeyLabel"));
        Assert.True(keyLock.GetComponent<KeyLockController>().unlock);
        Scenes.Wait(1.1f);
        Assert.True(keyLock.transform.Find("Gate").localEulerAngles.z < -80);
    }

    [Fact]
    public void ATutorialBoxShowsItsHintForThreeSeconds()
    {
        Play(1);
        Touch(Find("TutBox"));
        // The tutorial box's hint is cleared to an empty string after about three seconds.
        Assert.Equal("Press jump button to jump!", Hud("TutText"));
        Scenes.Wait(3.1f);
        Assert.Equal("", Hud("TutText"));
    }

    [Fact]
    public void TrapsHurtByLevelAndTheGuardAndShieldHold()
    {
        Play(12);
        var spikes = Object.Instantiate(Get<ItemPrefabList>("GroundCreator").trapDinh, Vector3.zero, Quaternion.identity);
        // At level 12 the spikes cost 5 hp. A second touch right after deals nothing, and a "-5"
        // hit text (TruMau clone) appears.
        Touch(spikes);
        Assert.Equal(Ninja.maxhp - 5, Ninja.hp);
        Touch(spikes);
        Assert.Equal(Ninja.maxhp - 5, Ninja.hp);
        Scenes.Wait(0.3f);
        Assert.Contains(Engine.objects, o => o.name == "TruMau(Clone)" && o.GetComponent<TextMesh>().text == "-5");
        // While the shield is up, the spikes deal no damage.
        Ninja.goShield();
        Touch(spikes);
        Assert.Equal(Ninja.maxhp - 5, Ninja.hp);
        Ninja.endShield();
        var stone = Object.Instantiate(Find("Golem(Clone)").GetComponent<GolemController>().weapon.GetComponent<GolemWeaponController>().arrowPrefab, Vector3.zero, Quaternion.identity);
        // The golem stone is given a direction and flies 0.25 s before it hits for 6.
        stone.GetComponent<StoneController>().getDirection(true);
        Scenes.Wait(0.25f);
        Touch(stone);
        Assert.Equal(Ninja.maxhp - 5 - 6, Ninja.hp);
    }

    /// <summary>
    /// Selects the projectile prefab by enemy name: "archer", "mage", or otherwise the witch.
    /// Spawns it one unit right of the player and sets its damage on whichever of ArrowController
    /// or FireBoldController it carries.
    /// </summary>
    GameObject Shot(string enemy, int damage)
    {
        var list = Get<ItemPrefabList>("GroundCreator");
        var prefab = enemy == "archer" ? list.archerPrefab.GetComponentInChildren<WeaponArcherController>().arrowPrefab
            : enemy == "mage" ? list.magePrefab.GetComponentInChildren<MageWeaponController>().arrowPrefab
            : list.witchPrefab.GetComponentInChildren<WitchWeaponController>().arrowPrefab;
        var shot = Object.Instantiate(prefab, game.player.transform.position + new Vector3(1, 0, 0), Quaternion.identity);
        if (shot.GetComponent<ArrowController>()) shot.GetComponent<ArrowController>().damage = damage;
        else shot.GetComponent<FireBoldController>().damage = damage;
        return shot;
    }

    [Fact]
    public void ShotsHurtByTheLevelsTier()
    {
        Play(15);
        // At level 15 an arrow deals its damage directly: 4.
        Touch(Shot("archer", 4));
        Assert.Equal(Ninja.maxhp - 4, Ninja.hp);

        Play(25);
        // At level 25 a mage shot with damage 2 gives 4 poison stacks, which take 1 hp after a
        // second. A second hit raises poisonLevel to 2, and 3 hp are lost in total after another
        // second.
        Touch(Shot("mage", 2));
        Assert.Equal(4, Ninja.poisonStack);
        Scenes.Wait(1.01f);
        Assert.Equal(Ninja.maxhp - 1, Ninja.hp);
        Touch(Shot("archer", 3));
        Assert.Equal(2, Ninja.poisonLevel);
        Scenes.Wait(1.01f);
        Assert.Equal(Ninja.maxhp - 3, Ninja.hp);

        Play(35);
        // At level 35 the hit deals its 4 and freezes the ninja into a frog with the ice icon.
        // This lasts less than 1.6 s.
        Touch(Shot("archer", 4));
        Assert.Equal(Ninja.maxhp - 4, Ninja.hp);
        Assert.True(Ninja.beCameFrog && Find("IceIcon").activeSelf);
        Scenes.Wait(1.6f);
        Assert.False(Ninja.beCameFrog);

        Play(45);
        Touch(Shot("archer", 4));
        // At level 45 a 4-damage arrow costs between 4 and 7 hp.
        Assert.InRange(Ninja.maxhp - Ninja.hp, 4, 7);
    }

    [Fact]
    public void TheWitchBoltTurnsTheNinjaIntoAFrogForAWhile()
    {
        Play(8);
        Touch(Shot("witch", 1));
        Assert.True(Ninja.beCameFrog && Find("Frog").activeSelf);
        // At level 8 a witch bolt with damage 1 costs 2 hp, and the frog form ends within 2.6 s.
        Assert.Equal(Ninja.maxhp - 2, Ninja.hp);
        Scenes.Wait(2.6f);
        Assert.False(Ninja.beCameFrog || Find("Frog").activeSelf);
    }

    [Fact]
    public void AtZeroHpOrInTheWaterTheGameIsOver()
    {
        Play(2);
        Ninja.takeDamage(100, false);
        Assert.True(Ninja.isDead);
        // After death the game is still in play at 1.9 s and over by 2.1 s.
        Scenes.Wait(1.9f);
        Assert.Equal(2, game.gameStat);
        Scenes.Wait(0.2f);
        Assert.Equal(4, game.gameStat);

        Play(2);
        // Falling into the water spawns one splash, and the game is over within 1.05 s.
        Program.Contact(game.player, Find("WaterDetect"), true);
        Assert.Equal(1, Count("Splash(Clone)"));
        Scenes.Wait(1.05f);
        Assert.Equal(4, game.gameStat);
    }

    [Fact]
    public void EachEventPlaysItsClipOnceWhileSoundIsOn()
    {
        Play(1);
        // Runs the action inside Log and waits 0.02 s. The captured lines that start with "Sound:"
        // must then be exactly the one clip.
        void Plays(string clip, System.Action action)
        {
            string log = Log(() => { action(); Scenes.Wait(0.02f); });
            Assert.Equal(new[] { "Sound: " + clip }, log.Split('\n').Where(l => l.StartsWith("Sound:")));
        }
        Plays("jumpSound", Pad.buttonJumpClick);
        Plays("shurikenSound", Pad.shot);
        Plays("chemSound", Pad.attack);
        Plays("magicSound", Pad.invisible);
        Plays("coinSound", () => Touch(Find("Coin(Clone)")));
        Plays("winSound", () => Touch(Find("Star(Clone)")));
        Plays("hurtSound", () => Ninja.takeDamage(1, true));
        Plays("waterFallSound", () => Touch(Find("WaterDetect")));

        // With SoundOff set to 1, shots, pickups and game over log no sound at all.
        PlayerPrefs.SetInt("SoundOff", 1);
        Assert.DoesNotContain("Sound:", Log(() =>
        {
            Pad.shot();
            Touch(Find("Coin(Clone)"));
            game.gameOver(true);
        }));
    }
}
