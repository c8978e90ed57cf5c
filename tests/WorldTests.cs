/*
 * Places trap, platform and effect prefabs from ItemPrefabList and GroundCreator into a running
 * level and follows them over simulated time. Play loads and starts a level and stores its
 * controller. Place instantiates a prefab at a chosen x and lets 0.04 s pass before it is read.
 * The level chosen sets the world, and the asserts show that the world changes speeds and damages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Moving traps and platforms, effects.
public class WorldTests : Host
{
    GameNinjaController game;

    void Play(int level)
    {
        Load(level.ToString());
        game = Get<GameNinjaController>("GameControl");
        game.startPlay();
    }

    /// <summary>
    /// Uses x 200 unless another x is given.
    /// </summary>
    static GameObject Place(GameObject prefab, float x = 200)
    {
        var go = Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        Scenes.Wait(0.04f);
        return go;
    }

    ItemPrefabList Items => Get<ItemPrefabList>("GroundCreator");
    GroundCreator Creator => Get<GroundCreator>("GroundCreator");

    [Fact]
    public void SpikesWaitGoDownWaitAndComeUp()
    {
        Play(1);
        var spikes = Place(Items.trapDinh);
        spikes.GetComponent<DinhController>().startMove();
        // The spikes stay up for 1.9 s, are down at about -0.91 by 2.8 s, and are back at 0 by 5.6
        // s.
        Scenes.Wait(1.9f);
        Assert.Equal(0, spikes.transform.position.y, 3);
        Scenes.Wait(0.9f);
        Assert.Equal(-0.91f, spikes.transform.position.y, 1);
        Scenes.Wait(2.8f);
        Assert.Equal(0, spikes.transform.position.y, 1);
    }

    [Fact]
    public void SawsSpinAndMoveAndBoardsTurnAtTheWorldsSpeed()
    {
        Play(15);
        var saw = Place(Items.trapXoay);
        var moving = Place(Items.trapCanxoay);
        var board = Place(Creator.thanhcua);
        Scenes.Wait(4.5f);
        // At level 15 the saw has turned past 300 degrees after 4.5 s, the moving saw has left y
        // 0, and the board does not turn at all.
        Assert.True(saw.transform.localEulerAngles.z > 300);
        Assert.NotEqual(0, moving.transform.position.y);
        Assert.Equal(0, board.transform.localEulerAngles.z);

        Play(35);
        board = Place(Creator.thanhcua);
        Scenes.Wait(1);
        // At level 35 the board turns by 27 to 49 degrees in one second.
        Assert.InRange(board.transform.localEulerAngles.z, 27, 49);
    }

    [Fact]
    public void SetTrapsSwitchEveryThreeSecondsAndHurtANinjaStandingInThem()
    {
        Play(45);
        var pillar = Place(Items.trapCotset);
        var set = pillar.transform.Find("Set").gameObject;
        var ninja = game.player.GetComponent<NinjaController>();
        // Standing in the set trap at level 45 costs 5 hp each second. The trap switches off at 3
        // s and deals nothing while off. It is back on at 6 s.
        Program.Contact(game.player, set, true);
        Scenes.Wait(1.05f);
        Assert.Equal(ninja.maxhp - 5, ninja.hp);
        Scenes.Wait(1);
        Assert.Equal(ninja.maxhp - 10, ninja.hp);
        Scenes.Wait(1);
        Assert.False(set.activeSelf);
        Assert.Equal(ninja.maxhp - 10, ninja.hp);
        Scenes.Wait(3);
        Assert.True(set.activeSelf);
        // After the contact ends, the active trap deals no more damage.
        Program.Contact(game.player, set, false);
        Scenes.Wait(2);
        Assert.Equal(ninja.maxhp - 10, ninja.hp);

        var cloud = Place(Items.trapMayset);
        float x = cloud.transform.position.x;
        Scenes.Wait(3.1f);
        // The cloud trap moves right, and its Set child is off 3.1 s after it is placed.
        Assert.False(cloud.transform.Find("Set").gameObject.activeSelf);
        Assert.True(cloud.transform.position.x > x);
    }

    [Fact]
    public void WoodsTurnBackAndCarryTheNinjaAndARedWoodFallsAway()
    {
        Play(5);
        var wood = Object.Instantiate(Creator.wood, game.player.transform.position + new Vector3(0, -1.2f, 0), Quaternion.identity);
        // A type 1 wood carries the ninja by the same x distance it moves. It has moved right more
        // than a unit by 2 s and is moving back, with negative xSpeed, by 4.5 s.
        wood.GetComponent<WoodController>().type = 1;
        Scenes.Wait(0.04f);
        Program.Contact(game.player, wood, true);
        float x = wood.transform.position.x, ninja = game.player.transform.position.x;
        Scenes.Wait(2);
        Assert.Equal(wood.transform.position.x - x, game.player.transform.position.x - ninja, 3);
        Assert.True(wood.transform.position.x > x + 1);
        Scenes.Wait(2.5f);
        Assert.True(wood.GetComponent<WoodController>().xSpeed < 0);
        Program.Contact(game.player, wood, false);
        ninja = game.player.transform.position.x;
        Scenes.Wait(1);
        // Once the contact ends, the ninja is no longer carried and its x stays put.
        Assert.Equal(ninja, game.player.transform.position.x);

        var red = Object.Instantiate(Creator.wood, game.player.transform.position + new Vector3(0, -1.2f, 0), Quaternion.identity);
        // A type 3 wood uses the redWood sprite, starts its Gone animation on contact and is
        // destroyed within 1.05 s.
        red.GetComponent<WoodController>().type = 3;
        Scenes.Wait(0.04f);
        Program.Contact(game.player, red, true);
        Assert.True(red.GetComponent<Animator>().GetBool("Gone"));
        Assert.Equal("redWood", red.GetComponent<SpriteRenderer>().sprite.name);
        Scenes.Wait(1.05f);
        Assert.False(red);
    }

    [Fact]
    public void BlocksShowTheirSawOnlyWhenEnabledAndLoopingFireBurnsAndRests()
    {
        Play(12);
        var block = Place(Creator.block).GetComponent<BlockController>();
        block.enableCanxoay(false);
        Assert.False(block.canxoay.activeSelf);
        block.enableCanxoay(true);
        Assert.True(block.canxoay.activeSelf);

        var fire = Place(Items.traplua).GetComponent<FireTrapController>();
        // The fire trap starts enabled, turns off after about 4 s and is on again after 4 s more.
        Assert.True(fire.enable && fire.GetComponent<Animator>().GetBool("Enable"));
        Scenes.Wait(4.05f);
        Assert.False(fire.enable || fire.GetComponent<Animator>().GetBool("Enable"));
        Scenes.Wait(4.05f);
        Assert.True(fire.enable);
    }

    [Fact]
    public void EffectsSpawnTheirPiecesWhichMoveAndRemoveThemselves()
    {
        Play(1);
        Get<EffectController>("EffectManager").createEffectInPosition(2, Vector3.zero);
        var pieces = Engine.objects.Where(o => o.name == "EffectUnit(Clone)").ToList();
        // Effect type 2 spawns 8 red pieces. Between 0.6 s and 0.7 s each rises more than 0.15,
        // and all are destroyed by 1.1 s.
        Assert.Equal(8, pieces.Count);
        Assert.All(pieces, p => Assert.Equal("red", p.GetComponent<SpriteRenderer>().sprite.name));
        Scenes.Wait(0.6f);
        var heights = pieces.Select(p => p.transform.position.y).ToList();
        Scenes.Wait(0.1f);
        Assert.All(pieces.Zip(heights), p => Assert.True(p.First.transform.position.y > p.Second + 0.15f));
        Scenes.Wait(0.4f);
        Assert.DoesNotContain(pieces, p => p);

        var boss = Place(Items.bossSamurai);
        // Explosion type 3 on the boss spawns 6 to 9 ice shards. They spread from the origin and
        // are all destroyed by 0.6 s.
        boss.GetComponent<ExploseEffectController>().createEffectTypeInPosition(3, Vector3.zero);
        var shards = Engine.objects.Where(o => o.name == "ExploseUnit(Clone)").ToList();
        Assert.InRange(shards.Count, 6, 9);
        Assert.All(shards, p => Assert.Equal("icePiece", p.GetComponent<SpriteRenderer>().sprite.name));
        Scenes.Wait(0.3f);
        Assert.Contains(shards, p => p.transform.position.x != 0);
        Scenes.Wait(0.3f);
        Assert.DoesNotContain(shards, p => p);
    }

    [Fact]
    public void SkillTrailsFollowTheirShotAndExplosionLightsTakeTheirTypesColour()
    {
        Play(1);
        var blade = Place(game.player.GetComponent<NinjaController>().weapon.GetComponent<WeaponController>().bladePrefab, 0);
        // A blade thrown right leaves at least three sparkle trail pieces within 0.12 s.
        blade.GetComponent<BladeController>().getDirection(true);
        Scenes.Wait(0.12f);
        var trail = Engine.objects.Where(o => o.name == "EffectUnit(Clone)").ToList();
        Assert.True(trail.Count >= 3);
        Assert.All(trail, p => Assert.Equal("sparkle", p.GetComponent<SpriteRenderer>().sprite.name));

        var light = Place(Items.bossDragonFire.GetComponent<DragonController>().explosePrefab);
        // Light type 7 colours the explosion light blue and sets the animator's explose flag.
        light.GetComponent<ExploseLightController>().getTypeAndAnim(7);
        Assert.Equal("blue", light.transform.Find("Light").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(light.GetComponent<Animator>().GetBool("explose"));
    }
}
