/*
 * Loads a numbered level and starts play through GameControl, then places enemies copied from the
 * ground creator's prefab list near the ninja to check their stats, movement, attacks, damage and
 * deaths. Contacts are faked with Program.Contact, which sends the enter or exit messages to both
 * objects, and time moves only through Scenes.Wait. Every assertion therefore follows either a
 * wait or a direct call of a game method. The game field is set by Play, and At, Spawn and
 * Shuriken read it, so each test calls Play first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Common enemies, flowers, dragons, bosses.
public class EnemyTests : Host
{
    GameNinjaController game;
    /// <summary>
    /// Read anew each time, so later spawns follow the ninja wherever he has been moved.
    /// </summary>
    Vector3 At => game.player.transform.position;

    void Play(int level)
    {
        Load(level.ToString());
        game = Get<GameNinjaController>("GameControl");
        game.startPlay();
    }

    // Places a copy of the level's template, as a hand-made scene would hold one.
    GameObject Spawn(string field, float dx, float dy = 0)
    {
        // The template is read by field name from the ItemPrefabList on GroundCreator.
        // Spawn("enemyPrefab", 40) puts the copy 40 units right of the ninja, at his height.
        var prefab = (GameObject)typeof(ItemPrefabList).GetField(field).GetValue(Get<ItemPrefabList>("GroundCreator"));
        var e = Object.Instantiate(prefab, At + new Vector3(dx, dy, 0), Quaternion.identity);
        // A short wait lets the copy run its first frames, so its stats are set before the test
        // reads them.
        Scenes.Wait(0.04f);
        return e;
    }

    // Whether an object of that name appears within the given seconds.
    static bool Spawned(string name, float seconds)
    {
        // Checks before each 0.02 s wait, so an object already present returns true at once. Five
        // seconds allows up to 250 checks.
        for (float t = 0; t < seconds; t += 0.02f)
        {
            if (Count(name) > 0) return true;
            Scenes.Wait(0.02f);
        }
        return false;
    }

    static void Hit(GameObject shot, GameObject target) => Program.Contact(shot, target, true);

    GameObject Shuriken(int damage)
    {
        // Made at the ninja's position and never moved, so only the faked contact counts as a hit.
        // The damage is overwritten so the test sets the size of the hit.
        var s = Object.Instantiate(game.player.GetComponent<NinjaController>().weapon.GetComponent<WeaponController>().shurikenPrefab, At, Quaternion.identity);
        s.GetComponent<ShurikenController>().damage = damage;
        return s;
    }

    [Fact]
    public void EnemiesTakeTheirStatsByIdAndLevel()
    {
        // Level 16 fixes the values read back: a demon with 15 hp and a 7-damage melee, an archer
        // with 9 hp and 5-damage shots, and a witch with 18 hp.
        Play(16);
        var demon = Spawn("enemyPrefab", 40).GetComponent<EnemyBoxController>();
        Assert.Equal(15, demon.maxhp);
        Assert.Equal(7, demon.meleeAttack.GetComponent<MeleeAttackController>().damage);
        var archer = Spawn("archerPrefab", 50).GetComponent<ArcherBoxController>();
        Assert.Equal(9, archer.maxhp);
        Assert.Equal(5, archer.weapon.GetComponent<WeaponArcherController>().damage);
        var witch = Spawn("witchPrefab", 60).GetComponent<WitchController>();
        Assert.Equal(18, witch.maxhp);
    }

    [Fact]
    public void AnEnemyPatrolsAndTurnsAtItsGroundsEdge()
    {
        Play(1);
        // The ground piece lies 60 units right of the ninja and 2 below him, and the demon stands
        // at 66.5. After 2.5 s the demon must face left and still be left of the ground's x plus
        // 7.1, so it turned before the edge.
        var ground = Object.Instantiate(Get<GroundCreator>("GroundCreator").prefabGround7, At + new Vector3(60, -2, 0), Quaternion.identity);
        var demon = Spawn("enemyPrefab", 66.5f).GetComponent<EnemyBoxController>();
        Program.Contact(demon.gameObject, ground, true);
        Scenes.Wait(2.5f);
        Assert.False(demon.facingRight);
        Assert.True(demon.transform.position.x < ground.transform.position.x + 7.1f);
    }

    [Fact]
    public void AnEnemyAttacksANinjaInRangeButNotAnInvisibleOne()
    {
        Play(1);
        // A demon 3 units left of the ninja must detect him within 0.3 s and set its hand's Attack
        // flag. The hit itself lands only when attack() is called after the melee reaches him, and
        // at level 1 it takes 3 hp.
        var demon = Spawn("enemyPrefab", -3).GetComponent<EnemyBoxController>();
        Scenes.Wait(0.3f);
        Assert.True(demon.playerDetected);
        Assert.True(demon.handSprite.GetComponent<Animator>().GetBool("Attack"));
        Program.Contact(demon.meleeAttack, game.player, true);
        var ninja = game.player.GetComponent<NinjaController>();
        demon.handSprite.GetComponent<HandSwordController>().attack();
        Assert.Equal(ninja.maxhp - 3, ninja.hp);

        // With 10 mana the ninja can go invisible, and a new enemy 4 units away must then fail to
        // detect him.
        ninja.mana = 10;
        ninja.goInvisible();
        var other = Spawn("enemyPrefab", -4).GetComponent<EnemyBoxController>();
        Scenes.Wait(0.6f);
        Assert.False(other.playerDetected);
    }

    [Fact]
    public void WeaponsHurtAnEnemyWithAShortGuardUntilItDies()
    {
        Play(1);
        var demon = Spawn("enemyPrefab", 40).GetComponent<EnemyBoxController>();
        var bar = demon.hpBar.GetComponent<EnemyHpController>().currentHpBar.transform;
        // The two shots land back to back, but only 2 hp goes, so the second falls inside the
        // guard. The bar's x scale tracks hp/maxhp.
        Hit(Shuriken(2), demon.gameObject);
        Hit(Shuriken(2), demon.gameObject);
        Assert.Equal(demon.maxhp - 2, demon.hp);
        Assert.Equal((float)demon.hp / demon.maxhp, bar.localScale.x);
        // Waiting 0.12 s ends the guard, so the melee hit counts and the total loss becomes 5.
        Scenes.Wait(0.12f);
        Program.Contact(Find("MeleeAttack"), demon.gameObject, true);
        Get<Console>("Console").attack();
        Assert.Equal(demon.maxhp - 5, demon.hp);
        // A second enemy in reach stays the target when the first leaves.
        var other = Spawn("enemyPrefab", 41).GetComponent<EnemyBoxController>();
        Program.Contact(Find("MeleeAttack"), other.gameObject, true);
        Program.Contact(Find("MeleeAttack"), demon.gameObject, false);
        Get<Console>("Console").attack();
        Assert.Equal(other.maxhp - 3, other.hp);
        Scenes.Wait(0.12f);
        // 99 damage kills the demon at once. Its object is gone after 1.05 s.
        Hit(Shuriken(99), demon.gameObject);
        Assert.True(demon.isDead);
        Scenes.Wait(1.05f);
        Assert.False(demon);
    }

    [Fact]
    public void AGolemSplitsIntoTwoMinisThatDoNotSplit()
    {
        Play(9);
        // Minis already in level 9 are counted first, so only the two new ones are checked. Each
        // new mini has half the golem's maxhp, by integer division.
        int before = Count("MiniGolem(Clone)");
        var golem = Spawn("golemPrefab", 40).GetComponent<GolemController>();
        golem.takeDamage(999);
        Scenes.Wait(0.6f);
        var minis = Engine.objects.Where(o => o.name == "MiniGolem(Clone)").ToList();
        Assert.Equal(before + 2, minis.Count);
        Assert.Equal(golem.maxhp / 2, minis.Last().GetComponent<GolemController>().maxhp);
        // Killing every mini leaves none, so minis do not split again.
        foreach (var m in minis) m.GetComponent<GolemController>().takeDamage(999);
        Scenes.Wait(0.6f);
        Assert.Equal(0, Count("MiniGolem(Clone)"));
    }

    [Fact]
    public void ShootersFireTheirShots()
    {
        Play(12);
        // At level 12 an archer 5 units to the left fires within 0.6 s, and its arrows do 4
        // damage. The mage and the witch are made to fire directly, so each gives exactly one
        // shot.
        Spawn("archerPrefab", -5);
        Scenes.Wait(0.6f);
        Assert.True(Count("Arrow(Clone)") > 0);
        Assert.Equal(4, Find("Arrow(Clone)").GetComponent<ArrowController>().damage);
        Spawn("golemPrefab", -5);
        Scenes.Wait(0.6f);
        Assert.True(Count("Stone(Clone)") > 0);
        Spawn("magePrefab", 30).GetComponentInChildren<MageWeaponController>().shotWithDelay();
        Assert.Equal(1, Count("FireBold(Clone)"));
        Spawn("witchPrefab", 40).GetComponentInChildren<WitchHandController>().shot();
        Assert.Equal(1, Count("WitchBold(Clone)"));
    }

    [Fact]
    public void TheShootingFlowerFiresAtANinjaInRangeAndStopsWhenHeLeaves()
    {
        Play(22);
        Spawn("flowerShot", 5);
        // A flower 5 units right of the ninja fires within 2.5 s. Its ball moves left more than
        // 0.5 units in 0.2 s.
        Scenes.Wait(2.5f);
        int balls = Count("DragonBall(Clone)");
        Assert.True(balls > 0);
        var ball = Find("DragonBall(Clone)").transform;
        float x = ball.position.x;
        Scenes.Wait(0.2f);
        Assert.True(ball.position.x < x - 0.5f);
        // Lifting the ninja 5 units takes him out of range. The count taken 1.2 s later must not
        // grow over the next 2.5 s, so no new balls are fired.
        game.player.transform.position += new Vector3(0, 5, 0);
        Scenes.Wait(1.2f);
        int after = Engine.objects.Count(o => o.name == "DragonBall(Clone)");
        Scenes.Wait(2.5f);
        Assert.True(Count("DragonBall(Clone)") <= after);
    }

    [Fact]
    public void TheEatingFlowerRisesAndSinksAndTheJumpingFlowerThrowsTheNinjaUp()
    {
        Play(2);
        var eat = Spawn("flowerEat", 30);
        float y = eat.transform.position.y;
        Scenes.Wait(4);
        // The eating flower rises more than 1.5 units within 4 s, and after another 4 s it is back
        // within 0.2 of where it started.
        Assert.True(eat.transform.position.y > y + 1.5f);
        Scenes.Wait(4);
        Assert.InRange(eat.transform.position.y, y - 0.2f, y + 0.2f);

        var jump = Spawn("flowerJump", 0, -1);
        var body = game.player.GetComponent<Rigidbody2D>();
        // The jumping flower sits 1 unit below the ninja, and touching it must give him an upward
        // speed above 10.
        Program.Contact(game.player, jump, true);
        Assert.True(body.velocity.y > 10);
    }

    [Fact]
    public void ADragonsElementFollowsItsTagAndTheSwordShurikenAndNinjaMeetEach()
    {
        Play(1);
        // Each prefab field is paired with the dragonType it must report.
        var kinds = new (string field, int type)[] { ("bossDragonEarth", 1), ("bossDragonFire", 2), ("bossDragonPoison", 4), ("bossDragonIce", 7), ("bossDragonYellow", 5) };
        foreach (var (field, type) in kinds)
        {
            var dragon = Spawn(field, 100).GetComponent<DragonController>();
            Assert.Equal(type, dragon.dragonType);
            // Contacts are faked, so the dragon being 100 units away does not matter. Each dragon
            // must take melee damage, destroy the shuriken within one step, stop a ninja holding
            // right (xDirection 0), and count one more sword hit.
            Program.Contact(Find("MeleeAttack"), dragon.gameObject, true);
            Get<Console>("Console").attack();
            Assert.True(dragon.hp < dragon.maxhp, field);
            var shuriken = Shuriken(1);
            Hit(shuriken, dragon.gameObject);
            Get<Console>("Console").moveRightHold();
            Program.Contact(game.player, dragon.gameObject, true);
            Assert.Equal(0, game.player.GetComponent<NinjaController>().xDirection);
            Scenes.Wait(0.02f);
            Assert.False(shuriken, field);
            var sword = game.player.GetComponent<NinjaController>().sword;
            Program.Contact(sword, dragon.gameObject, true);
            int hits = dragon.takeDamageStack;
            sword.GetComponent<SwordController>().startAttact();
            Assert.Equal(hits + 1, dragon.takeDamageStack);
        }
    }

    [Fact]
    public void TheDragonShootsItsBallsAndDiesOpeningTheNextBlock()
    {
        Play(14);
        var dragon = Find("Dragon(Clone)").GetComponent<DragonController>();
        // Level 14 already holds a dragon. Putting the ninja 4 units left of it makes it fire
        // within 1.5 s: a ball with damageType 2 that leaves one BallFire where it hits the
        // ground.
        game.player.transform.position = dragon.transform.position + new Vector3(-4, 0, 0);
        Scenes.Wait(1.5f);
        var ball = Find("DragonBall(Clone)");
        Assert.Equal(2, ball.GetComponent<DragonBallController>().damageType);
        Hit(ball, Find("FirstGround"));
        Assert.Equal(1, Count("BallFire(Clone)"));

        // A shot equal to the remaining hp kills the dragon. This opens NextBlock at once with one
        // explosion light, and the dragon's object is gone 0.2 s later.
        Hit(Shuriken(dragon.hp), dragon.gameObject);
        Assert.True(Find("NextBlock").activeSelf);
        Assert.Equal(1, Count("ExploseLight(Clone)"));
        Scenes.Wait(0.2f);
        Assert.False(dragon);
    }

    [Fact]
    public void EachBossTakesItsStatsAndHuntsTheNinja()
    {
        var bosses = new (int level, string name, int hp, string shot)[]
        {
            (10, "Samurai(Clone)", 33, "Blade(Clone)"), (20, "Diablo(Clone)", 175, "DragonBall(Clone)"),
            (30, "PoisonWitch(Clone)", 237, "DragonBall(Clone)"), (40, "IceQueen(Clone)", 300, "DragonBall(Clone)"),
            (50, "Zeus(Clone)", 67, "IcePiece(Clone)"),
        };
        foreach (var (level, name, hp, shot) in bosses)
        {
            Play(level);
            var boss = Find(name);
            // The boss controllers are of different types, so maxhp is read by reflection from
            // whichever component has that public field.
            var controller = boss.GetComponents<MonoBehaviour>().First(c => c.GetType().GetField("maxhp") != null);
            Assert.Equal(hp, (int)controller.GetType().GetField("maxhp").GetValue(controller));
            game.player.transform.position = boss.transform.position + new Vector3(-3, 0, 0);
            UnityEngine.Random.InitState(7); // the attack's kind is drawn at random
            foreach (var hand in new[] { "Hand", "HandLeft" })
                Find(name.Replace("(Clone)", "") + hand).GetComponent<HandSkillController>()?.weaponBossAttack();
            Assert.True(Spawned(shot, 5), name);
            var shuriken = Shuriken(1);
            // Each boss must destroy a shuriken that hits it within one step.
            Hit(shuriken, boss);
            Scenes.Wait(0.02f);
            Assert.False(shuriken, name);
        }
    }

    [Fact]
    public void ABossTrapRaisesAStoneUnderTheNinjaThatHurtsAndSinks()
    {
        Play(20);
        // The stone rises at the ninja's x. Touching it takes 7 hp, and it is gone after 2.05 s.
        Find("DiabloWeapon1").GetComponent<BossWeaponController>().trap();
        var stone = Find("BossTrap(Clone)");
        Assert.Equal(At.x, stone.transform.position.x);
        var ninja = game.player.GetComponent<NinjaController>();
        Program.Contact(game.player, stone, true);
        Assert.Equal(ninja.maxhp - 7, ninja.hp);
        Scenes.Wait(2.05f);
        Assert.False(stone);
    }

    [Fact]
    public void TheBossShieldRisesAfterEveryFifthHitAndItsDeathOpensTheNextBlock()
    {
        Play(10);
        var samurai = Find("Samurai(Clone)").GetComponent<SamuraiController>();
        // Five 1-damage hits, each 0.22 s apart, raise the shield and make one BossShield object.
        // The 10 damage that follows is then fully absorbed, so hp stays at maxhp minus 5.
        for (int i = 0; i < 5; i++) { samurai.takeDamage(1); Scenes.Wait(0.22f); }
        Assert.True(samurai.GetComponent<BossShieldController>().isShield);
        Assert.Equal(1, Count("BossShield(Clone)"));
        samurai.takeDamage(10);
        Assert.Equal(samurai.maxhp - 5, samurai.hp);
        Scenes.Wait(3);
        Assert.Equal(0, Count("BossShield(Clone)"));
        // Once the shield is gone after 3 s, lethal damage opens NextBlock within 1.55 s, and the
        // samurai is destroyed 0.2 s after that.
        samurai.takeDamage(samurai.hp);
        Scenes.Wait(1.55f);
        Assert.True(Find("NextBlock").activeSelf);
        Assert.True(Count("ExploseUnit(Clone)") > 0);
        Scenes.Wait(0.2f);
        Assert.False(samurai);
    }
}
