// The host's part (what Unity's scene and prefab files would hold): builds in code the objects of
// HomeScene and of the level scenes "1".."50", and the prefab templates their scripts instantiate.
// Blank placeholder sprites with a size; tags, layers, children and fields wired as the scripts expect.
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register has to run before any of these scenes is loaded, because it is what fills
/// SceneManager.loaders. Home and Level each build a whole scene from nothing. Wait is the only
/// member here that advances frames.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer index given to every ground piece, block, wood and board. NextBlock, the stones and
    /// the traps keep the default layer, even where they share the CanBeGround tag.
    /// </summary>
    const int Ground = 8;

    /// <summary>
    /// All fifty level names share the one Level builder, so nothing built here depends on which
    /// number was loaded.
    /// </summary>
    public static void Register()
    {
        SceneManager.loaders["HomeScene"] = Home;
        // Names are plain integers from "1" to "50", so a name such as "01" or "51" gets no loader
        // from here.
        for (int i = 1; i <= 50; i++) SceneManager.loaders[i.ToString()] = Level;
    }

    // Runs frames for the given seconds, playing the end event of the effect pieces' animation clips and of a red wood's Gone clip (1 s).
    public static void Wait(float seconds)
    {
        // Time advances 0.02 s per step. The 0.0001 margin absorbs float drift, so Wait(1) runs
        // exactly 50 steps (t = 0, 0.02 … 0.98) instead of a 51st when the sum lands just under 1.
        // Zero or negative seconds run no frame.
        for (float t = 0; t < seconds - 0.0001f; t += 0.02f)
        {
            Engine.Step();
            // A destroyed Unity object converts to false, so this drops dead behaviours and keeps
            // the static set from holding entries left by earlier waits.
            played.RemoveWhere(b => !b);
            // Loops over a copy of the object list, so the loop is not disturbed if that list
            // changes while it runs.
            foreach (var o in Engine.objects.ToList())
            {
                // Picks at most one behaviour per object, in this order: an effect piece, then an
                // explosion light, then a wood. A wood counts only once its Animator's Gone bool
                // is true. An object with none of these is skipped this frame.
                MonoBehaviour b = o.GetComponent<EffectObjectController>() ?? (MonoBehaviour)o.GetComponent<ExploseLightController>()
                    ?? (o.GetComponent<Animator>()?.GetBool("Gone") == true ? o.GetComponent<WoodController>() : null);
                // HashSet.Add returns false for a behaviour already seen, so each behaviour gets a
                // single remove call, scheduled 1 s later, however many frames it survives.
                if (b != null && played.Add(b)) b.Invoke("remove", 1);
            }
        }
    }
    /// <summary>
    /// Static, so it is shared by all Wait calls: a behaviour scheduled in one call is not
    /// scheduled again in the next.
    /// </summary>
    static readonly HashSet<MonoBehaviour> played = new HashSet<MonoBehaviour>();

    // ---- helpers: plain objects, placeholder art, UI parts
    static GameObject Obj(string name, GameObject parent = null, string tag = null, float w = 0, float h = 0, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        // Set after parenting, so x and y are measured from the parent when there is one, and from
        // the world origin otherwise.
        go.transform.localPosition = new Vector3(x, y, 0);
        if (w > 0) go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, w, h);
        return go;
    }

    // An object with a sprite and a box collider of its size.
    static GameObject Body(string name, GameObject parent, string tag, float w, float h, bool trigger, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, tag, w, h, x, y);
        var c = go.AddComponent<BoxCollider2D>();
        // The collider matches the sprite's size, so a Body's visible and physical extents agree.
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return go;
    }

    static GameObject Prefab(GameObject go) => Engine.Prefab(go);

    // Every Sprite field of the component gets a blank placeholder named after the field.
    static T Look<T>(T c, float w = 1, float h = 1) where T : Component
    {
        // GetFields() without flags lists public fields only, so private Sprite fields stay unset.
        // Every placeholder gets the same w by h size. The component is returned so calls can be
        // chained.
        foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(c, new Sprite(f.Name, w, h));
        return c;
    }

    static void Wire(object c, params (string field, object value)[] fields)
    {
        // Sets public fields by name. This is used where the component's type is only known at run
        // time or where the fields are numbered. A name that is missing or not public makes
        // GetField return null and SetValue throw. A value of the wrong type also throws.
        foreach (var (f, v) in fields) c.GetType().GetField(f).SetValue(c, v);
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Width zero, so the Image gets no SpriteRenderer; x offsets it from its parent.
    /// </summary>
    static Image Img(string name, GameObject parent, float x = 0) => Obj(name, parent, null, 0, 0, x).AddComponent<Image>();

    static Button Btn(string name, GameObject parent, string label = "")
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        // The label is a child named after the button plus "Text". LevelCanvas reads it back
        // through GetComponentInChildren<Text>.
        Txt(name + "Text", go, label);
        return go.AddComponent<Button>();
    }

    static GameObject Canvas(string name, GameObject parent = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<Canvas>();
        return go;
    }

    // ---- HomeScene
    static void Home()
    {
        SoundManager();
        Obj("AdManager", null, "AdManager").AddComponent<AdManager>();
        var upgrade = UpgradeCanvas("PlayerUpgradeCanvas");
        var store = StoreCanvas("StoreCanvas", upgrade);
        var gem = Canvas("FreeGemCanvas");
        gem.AddComponent<FreeGemController>();
        var home = Obj("HomeControl").AddComponent<HomeControl>();
        home.playerUpgradeCanvas = upgrade;
        home.storeCanvas = store;
        home.freeGemCanvas = gem;
        home.levelCanvas = LevelCanvas();
        // Fills every public Sprite field of HomeControl with a 1 by 1 placeholder. The canvas
        // fields set above are not Sprites and stay as wired.
        Look(home);
        // The sound button is a child of HomeControl, not of any canvas.
        home.soundButton = Btn("SoundButton", home.gameObject);
    }

    static void SoundManager()
    {
        var s = Obj("SoundManager", null, "SoundManager").AddComponent<SoundEffectController>();
        // Each public AudioClip field gets a clip named after the field, the same pattern Look
        // uses for Sprites.
        foreach (var f in typeof(SoundEffectController).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(s, new AudioClip(f.Name));
    }

    /// <summary>
    /// Shared by HomeScene and every level. It builds a stat canvas with its data controller and
    /// six stat boxes, typed 1, 2, 3, 5, 6 and 7; no box gets type 4.
    /// </summary>
    static GameObject UpgradeCanvas(string name, GameObject parent = null)
    {
        var go = Canvas(name, parent);
        go.AddComponent<DataMangerController>();
        var p = go.AddComponent<PlayerStatCanvasController>();
        p.coinLb = Txt("Gold", go);
        p.buyCoin = Btn("BuyGold", go);
        p.inAppView = Img("InAppView", go);
        // Each box is an Image carrying PlayerStatBoxController, with six children named from its
        // prefix. For example, "HpBox" gives HpBoxName, HpBoxCurrent, HpBoxNext, HpBoxUpgrade,
        // HpBoxValue and HpBoxType.
        Image Box(string n, int type)
        {
            var b = Img(n, go);
            var c = b.gameObject.AddComponent<PlayerStatBoxController>();
            c.mytype = type;
            c.statName = Txt(n + "Name", b.gameObject);
            c.current = Txt(n + "Current", b.gameObject);
            c.next = Txt(n + "Next", b.gameObject);
            c.upgrade = Btn(n + "Upgrade", b.gameObject);
            c.damageOrDuration = Txt(n + "Value", b.gameObject);
            c.statType = Txt(n + "Type", b.gameObject);
            return b;
        }
        p.hpBox = Box("HpBox", 1);
        p.manaBox = Box("ManaBox", 2);
        p.damageBox = Box("MeleeBox", 3);
        p.blastBox = Box("BlastBox", 5);
        p.invisibleBox = Box("InvisibleBox", 6);
        p.shieldBox = Box("ShieldBox", 7);
        return go;
    }

    /// <summary>
    /// Links the store and the stat view both ways. statView must already carry a
    /// PlayerStatCanvasController, as UpgradeCanvas gives it; otherwise GetComponent returns null
    /// and the assignment throws.
    /// </summary>
    static GameObject StoreCanvas(string name, GameObject statView, GameObject parent = null)
    {
        var go = Canvas(name, parent);
        var s = go.AddComponent<StoreController>();
        go.AddComponent<Purchaser>();
        s.goldLabel = Txt("StoreGold", go);
        s.buyRemoveAds = Btn("BuyRemoveAds", go, "Remove ads");
        s.buyUnlockLevel = Btn("BuyUnlockLevel", go, "Unlock levels");
        s.buyed = new Sprite("buyed");
        s.playerStatView = statView;
        statView.GetComponent<PlayerStatCanvasController>().storeView = go;
        return go;
    }

    static GameObject LevelCanvas()
    {
        var go = Canvas("LevelCanvas");
        go.AddComponent<Animator>();
        var lc = go.AddComponent<LevelController>();
        // A single LevelManager object is shared by the level controller and all fifty level
        // boxes.
        var manager = Obj("LevelManager");
        manager.AddComponent<LevelManager>();
        lc.levelManager = manager;
        lc.levelGroupIn = Img("LevelGroupIn", go);
        // The in group sits at x 0, while the out group and all five level groups sit at x 100.
        lc.levelGroupOut = Img("LevelGroupOut", go, 100);
        var groups = new Image[5];
        for (int g = 0; g < 5; g++)
        {
            groups[g] = Img("LevelGroup" + (g + 1), go, 100);
            for (int i = 1; i <= 10; i++)
            {
                // Boxes are numbered n = g * 10 + i. For g = 2 and i = 3 that gives LevelBox23
                // inside LevelGroup3, with button label "23".
                int n = g * 10 + i;
                var box = Obj("LevelBox" + n, groups[g].gameObject).AddComponent<LevelBoxController>();
                box.levelManager = manager;
                box.levelBtn = Btn("Level" + n, box.gameObject, n.ToString());
                // The button object holds only an Image, so the Text found is the child label made
                // by Btn.
                box.levelText = box.levelBtn.GetComponentInChildren<Text>();
                box.starImage = Img("Star" + n, box.gameObject);
            }
        }
        // The fields levelGroup1 to levelGroup5 are numbered, so they are set by name; groups[0]
        // goes to levelGroup1.
        Wire(lc, ("levelGroup1", groups[0]), ("levelGroup2", groups[1]), ("levelGroup3", groups[2]), ("levelGroup4", groups[3]), ("levelGroup5", groups[4]));
        return go;
    }

    // ---- a level scene "N"
    static void Level()
    {
        // This one GameControl object is handed as gameControl to both ninjas, the console and the
        // water controller.
        var control = Obj("GameControl", null, "GameControl");
        control.AddComponent<AudioSource>();
        control.AddComponent<DataMangerController>();
        var gnc = Look(control.AddComponent<GameNinjaController>());
        var layer = Obj("GameLayer");
        var effects = Obj("EffectManager");
        effects.AddComponent<EffectController>().effectUnit = EffectUnit();
        gnc.effectManager = effects;
        // TruMau template: the mesh renderer, text mesh and controller are added to the object
        // that Prefab returned.
        gnc.trumauPrefab = Prefab(Obj("TruMau"));
        gnc.trumauPrefab.AddComponent<MeshRenderer>();
        gnc.trumauPrefab.AddComponent<TextMesh>();
        gnc.trumauPrefab.AddComponent<TruMauController>();
        gnc.gameLayer = layer;
        gnc.startPoint = Obj("StartPoint", layer, null, 0, 0, -2, 2);
        // Builds two separate ninjas: a template with no parent, and the live player under
        // GameLayer. Each call builds its own weapon, shuriken and blade templates.
        gnc.playerPrefab = Prefab(Ninja(control, null));
        gnc.player = Ninja(control, layer);
        // StartPoint sits at local (-2, 2) under GameLayer, which stays at the origin, so the
        // player starts at world (-2, 2).
        gnc.player.transform.position = gnc.startPoint.transform.position;

        // canvases
        var canvases = Obj("GameCanvas");
        // GameCanvasParentController ends up holding every canvas built below, and each of them is
        // a child of GameCanvas.
        var parent = canvases.AddComponent<GameCanvasParentController>();
        var hud = Canvas("Console", canvases);
        var console = Look(hud.AddComponent<Console>());
        console.charactorObject = gnc.player;
        console.gameControl = control;
        console.hpBar = Img("HpBar", hud);
        console.manaBar = Img("ManaBar", hud);
        console.coinLb = Txt("CoinLabel", hud);
        console.hpLb = Txt("HpLabel", hud);
        console.manaLb = Txt("ManaLabel", hud);
        console.levelLb = Txt("LevelLabel", hud);
        console.shurikenLastLb = Txt("ShurikenLabel", hud);
        console.keyLb = Txt("KeyLabel", hud);
        console.starCollect = Img("StarCollect", hud);
        console.tutText = Txt("TutText", hud);
        gnc.consoleCanvas = hud.GetComponent<Canvas>();

        var start = Canvas("StartCanvas", canvases);
        start.AddComponent<Animator>();
        var scc = Look(start.AddComponent<StartCanvasController>());
        scc.levelStartLb = Txt("LevelStart", start);
        scc.levelMission = Txt("LevelMission", start);
        scc.missionDescription = Txt("MissionDescription", start);
        scc.missionIcon = Img("MissionIcon", start);
        scc.soundBtn = Btn("SoundButton", start);
        gnc.gameStartCanvas = start.GetComponent<Canvas>();

        var over = Canvas("GameOverCanvas", canvases);
        // The game-over canvas carries its own LevelManager. In HomeScene, the LevelManager lives
        // on a separate object.
        over.AddComponent<LevelManager>();
        var goc = over.AddComponent<GameOverController>();
        goc.buttonRetry = Btn("Retry", over);
        goc.buttonNext = Btn("Next", over);
        goc.titleSucces = Txt("Title", over);
        goc.starImage = Img("StarImage", over);
        goc.lightImage = Img("Light", over);
        goc.starBonus = Txt("StarBonus", over);
        goc.killBonus = Txt("CoinBonus", over);
        goc.controlPanel = Img("ControlPanel", over);
        goc.controlPanelOut = Img("ControlPanelOut", over, -100);
        goc.controlPanelIn = Img("ControlPanelIn", over);
        gnc.gameOverCanvas = over.GetComponent<Canvas>();

        // Built before the store, which links itself into this canvas.
        var stats = UpgradeCanvas("PlayerStatCanvas", canvases);
        parent.gameConsoleCanvas = hud;
        parent.gameStartCanvas = start;
        parent.gameOverCanvas = over;
        parent.gamePlayerStatCanvas = stats;
        parent.gameStoreCanvas = StoreCanvas("StoreCanvas", stats, canvases);
        parent.unlockLevelCanvas = Canvas("UnlockLevelCanvas", canvases);
        parent.unlockLevelCanvas.AddComponent<LockCanvasController>();
        parent.askRateCanvas = Canvas("AskRateCanvas", canvases);
        parent.askRateCanvas.AddComponent<FreeGemController>();
        // Chained assignment: the parent controller and GameNinjaController get the same
        // RevivalCanvas object.
        parent.revivalCanvas = gnc.gameRevivalCanvas = Canvas("RevivalCanvas", canvases);

        // map limits, water, camera, background
        gnc.limitLeft = Obj("LimitLeft", null, null, 1, 20, -12, 0);
        gnc.limitRight = Obj("LimitRight", null, null, 1, 20, 20, 0);
        gnc.limitmap = Obj("LimitMap", null, null, 32, 20, 4, 2);
        // Water is 32 by 2 at y -9, covering y -10 to -8, just under the map's bottom edge.
        // EmptyGround below spans y -9 to -7 and overlaps it.
        var water = Obj("Water", null, null, 32, 2, 4, -9);
        var front = Look(water.AddComponent<WaterFrontController>(), 32, 2);
        front.waterFront = Obj("WaterFront", water, null, 32, 2);
        // Only this child has a collider: a solid box tagged Water that carries WaterController.
        // Water and WaterFront are bare sprites.
        front.waterDetect = Body("WaterDetect", water, "Water", 32, 2, false);
        var wc = front.waterDetect.AddComponent<WaterController>();
        wc.gameControl = control;
        wc.nuocbanlen = Prefab(Obj("Splash", null, null, 1, 1));
        Look(wc.nuocbanlen.AddComponent<NuocbanlenController>());
        gnc.water = water;
        var background = Obj("Background", null, null, 32, 20);
        Look(Obj("EmptyGround", null, null, 32, 2, 4, -8).AddComponent<EmtygroundController>(), 32, 2);
        // Tagged MainCamera and placed at (0, 2), level with the map's vertical centre.
        var cam = Obj("MainCamera", null, "MainCamera", 0, 0, 0, 2);
        cam.AddComponent<Camera>();
        var cc = Look(cam.AddComponent<CameraController>());
        cc.target = gnc.player.transform;
        cc.background = background;
        cc.limitMap = gnc.limitmap;
        gnc.camera = cam;

        var tut = Body("TutBox", null, null, 1, 2, true, 1, 2);
        tut.AddComponent<TutBoxController>().step = 1;
        // Here console is the HUD GameObject, not the Console component.
        tut.GetComponent<TutBoxController>().console = hud;

        // the generated level
        var creator = Obj("GroundCreator");
        var items = Items();
        var gc = creator.AddComponent<GroundCreator>();
        var list = creator.AddComponent<ItemPrefabList>();
        // Every public field of ItemPrefabList needs a key in items with the same name. A field
        // with no entry makes the dictionary indexer throw KeyNotFoundException; extra keys are
        // ignored.
        foreach (var f in typeof(ItemPrefabList).GetFields()) f.SetValue(list, items[f.Name]);
        // The first ground is a live object under GameLayer, not a template. It is 10 wide with no
        // enemy places.
        gc.firstGround = GroundPiece("FirstGround", 10, 0, false, layer);
        gc.firstGround.transform.position = new Vector3(0, 0, 0);
        gc.camapPrefab = Trap("Camap", "Dont_touch", 1, 1, typeof(CamapController));
        float[] widths = { 6, 6, 10, 10, 10, 12, 16, 16, 18, 20 };
        for (int i = 1; i <= 10; i++)
        {
            // Regular template i gets width widths[i - 1], an enemy count of i from 3 on (0 for 1
            // and 2), and options from 6 on. For i = 4: width 10 and count 4, so only enemy1Pos.
            // For i = 8: width 16 and count 8, so all three places plus options.
            Wire(gc, ("prefabGround" + i, Prefab(GroundPiece("Ground" + i, widths[i - 1], i >= 3 ? i : 0, i >= 6))));
            // Special grounds 1 and 2 are 6 wide with count 4 and no children. Grounds 3 to 8 are
            // 12 wide with no enemies and one upper ground. Grounds 9 and 10 get two upper
            // grounds.
            Wire(gc, ("specialprefabGround" + i, Prefab(GroundPiece("SpecialGround" + i, i <= 2 ? 6 : 12, i >= 3 ? 0 : 4, false, null, i >= 3 ? (i >= 9 ? 2 : 1) : 0))));
        }
        gc.keyGround = GroundPiece("KeyGround", 8, 0, false);
        var keyLock = Body("KeyLock", gc.keyGround, null, 1, 3, true, 0, 2);
        var gate = Obj("Gate", keyLock, null, 1, 3);
        gate.AddComponent<KeyPassController>();
        // The lock is a 1 by 3 trigger sitting 2 above the key ground's centre. Its Gate child is
        // what unlockObject points to.
        keyLock.AddComponent<KeyLockController>().unlockObject = gate;
        // The return value is dropped, so keyGround keeps the object built here, lock and gate
        // included.
        Prefab(gc.keyGround);
        // Healing and mana grounds differ only in the stone's name and tag; both stones carry
        // HealingStoneController.
        gc.prefabGroundHealing = Prefab(Stone(GroundPiece("HealingGround", 8, 0, false), "HealingStone"));
        gc.prefabGroundMana = Prefab(Stone(GroundPiece("ManaGround", 8, 0, false), "ManaStone"));
        gc.prefabBossGround = GroundPiece("BossGround", 16, 0, false);
        // BossGround is 16 wide, so its right edge is at x 8. NextBlock, 2 wide at x 9, spans 8 to
        // 10, so it starts exactly at that edge and stands 6 high. It has the CanBeGround tag but
        // not the Ground layer.
        gc.prefabBossGround.AddComponent<BossGroundController>().nextBlock = Body("NextBlock", gc.prefabBossGround, "CanBeGround", 2, 6, false, 9, 3);
        Prefab(gc.prefabBossGround);
        gc.finalGround = GroundPiece("FinalGround", 10, 0, false);
        // The target is a trigger 3 right of centre and 2 up, and it goes into the final ground's
        // template below.
        Body("Target", gc.finalGround, null, 1, 3, true, 3, 2).AddComponent<TargetController>();
        Prefab(gc.finalGround);
        gc.block = Body("Block", null, "CanBeGround", 2, 1, false);
        gc.block.layer = Ground;
        // The saw is given the block as parent, so Trap does not make it a separate template; it
        // is part of the block's template.
        gc.block.AddComponent<BlockController>().canxoay = Trap("Saw", "Dont_touch", 1, 1, typeof(BanhRangXoayController), gc.block);
        Prefab(gc.block);
        gc.wood = Body("Wood", null, "CanBeGround", 3, 0.5f, false);
        gc.wood.layer = Ground;
        // Wait watches this Animator's Gone bool to schedule WoodController's remove.
        gc.wood.AddComponent<Animator>();
        Look(gc.wood.AddComponent<WoodController>(), 3, 0.5f);
        Prefab(gc.wood);
        gc.giantblock = Trap("GiantBlock", "Dont_touch", 3, 3, typeof(GiantBlockController));
        gc.thanhcua = Body("Board", null, "CanBeGround", 4, 0.5f, false);
        gc.thanhcua.layer = Ground;
        gc.thanhcua.AddComponent<ThanhCuaController>();
        Prefab(gc.thanhcua);
    }

    // A ground: sprite, collider on the Ground layer, GroundManager with its theme sprites, enemy places and child grounds.
    static GameObject GroundPiece(string name, float w, int enemies, bool options, GameObject parent = null, int children = 0)
    {
        // Every ground is 2 high, so its top edge is at local y 1, which Stone relies on.
        var go = Body(name, parent, "CanBeGround", w, 2, false);
        go.layer = Ground;
        var gm = Look(go.AddComponent<GroundManager>(), w, 2);
        // Enemy places unlock at counts 3, 5 and 8. A count of 4 gives only the first place, 5
        // gives the first two, and 8 or more gives all three.
        gm.enemy1Pos = enemies >= 3;
        gm.enemy2Pos = enemies >= 5;
        gm.enemy3Pos = enemies >= 8;
        // Upper grounds are built with no children of their own, so recursion stops one level
        // down. Up1 (8 wide, count 5, first two places) sits at local (-2, 4). Up2 (count 3, first
        // place only) sits at (4, 8).
        if (children > 0) gm.groundChildren1 = GroundPiece(name + "Up1", 8, 5, false, go);
        if (children > 0) gm.groundChildren1.transform.localPosition = new Vector3(-2, 4, 0);
        if (children > 1) gm.groundChildren2 = GroundPiece(name + "Up2", 8, 3, false, go);
        if (children > 1) gm.groundChildren2.transform.localPosition = new Vector3(4, 8, 0);
        // The options are given this ground as parent, so the two traps stay part of it rather
        // than becoming templates. Option3 is a plain 2 by 1 sprite with no collider or script.
        if (options)
        {
            var o = go.AddComponent<GroundOptionController>();
            o.option1 = Trap("Option1", "Dont_touch", 1, 1, typeof(DinhController), go);
            o.option2 = Trap("Option2", "Dont_touch", 1, 1, typeof(BanhRangMoveController), go);
            o.option3 = Obj("Option3", go, null, 2, 1);
        }
        return go;
    }

    static GameObject Stone(GameObject ground, string tag)
    {
        // The 1 by 1 stone at local y 1.5 has its bottom at 1, on the top edge of the 2-high
        // ground. The method returns the ground, not the stone, so the caller's Prefab takes the
        // ground with its stone.
        var s = Body(tag, ground, tag, 1, 1, false, 0, 1.5f);
        Look(s.AddComponent<HealingStoneController>());
        return ground;
    }

    // A trap or moving part: trigger sprite with its controller; a prefab unless it has a parent.
    static GameObject Trap(string name, string tag, float w, float h, System.Type controller, GameObject parent = null)
    {
        var go = Body(name, parent, tag, w, h, true);
        go.AddComponent(controller);
        return parent == null ? Prefab(go) : go;
    }

    // ---- the ninja: root with body parts, weapon, sword, melee reach and groundCheck
    static GameObject Ninja(GameObject control, GameObject layer)
    {
        var n = Body("Ninja", layer, "Player", 1, 2, false);
        n.AddComponent<Rigidbody2D>();
        // The body is 2 high, with its bottom at local y -1; groundCheck sits 0.1 below that.
        Obj("groundCheck", n, null, 0, 0, 0, -1.1f);
        var nc = n.AddComponent<NinjaController>();
        nc.gameControl = control;
        GameObject Part(string name)
        {
            var p = Obj(name, n, null, 0.5f, 0.5f);
            p.AddComponent<Animator>();
            return p;
        }
        nc.headSprite = Part("Head");
        nc.legSprite = Part("Leg");
        nc.handSwordSprite = Part("HandSword");
        nc.handShurikenSprite = Part("HandShuriken");
        nc.bodySprite = Obj("Body", n, null, 1, 1);
        // The sword and the melee reach are triggers in front of the body, at x 0.6 and 0.8.
        nc.sword = Body("Sword", n, "Player Sword", 1, 0.2f, true, 0.6f);
        Look(nc.sword.AddComponent<SwordController>());
        nc.meleeAttack = Body("MeleeAttack", n, "MeleeAttack", 1.5f, 2, true, 0.8f);
        var mac = nc.meleeAttack.AddComponent<MeleeAttackController>();
        mac.owner = n;
        nc.weapon = Blades(n, "Shuriken", "Player Blade");
        nc.shield = Obj("Shield", n, null, 2, 2);
        nc.frog = Obj("Frog", n, null, 1, 1);
        // The status icons sit at y 1.3, which is 0.3 above the top of the 2-high body.
        nc.iceIcon = Obj("IceIcon", n, null, 0.3f, 0.3f, 0, 1.3f);
        nc.poisonIcon = Obj("PoisonIcon", n, null, 0.3f, 0.3f, 0, 1.3f);
        return n;
    }

    // A thrower of shurikens and air blades for its owner.
    static GameObject Blades(GameObject owner, string shurikenTag, string bladeTag)
    {
        // Called for the ninja with player tags, and for the Samurai with Enemy_Blade for both.
        // Each call makes new shuriken and blade templates.
        var weapon = Obj("Weapon", owner);
        var wc = weapon.AddComponent<WeaponController>();
        wc.player = owner;
        wc.shurikenPrefab = Trap("Shuriken", shurikenTag, 0.3f, 0.3f, typeof(ShurikenController));
        wc.bladePrefab = Trap("Blade", bladeTag, 1, 2, typeof(BladeController));
        // The blade gets its own effect-unit template, separate from the EffectManager's.
        wc.bladePrefab.AddComponent<SkillEffecController>().effectSkillUnit = EffectUnit();
        return weapon;
    }

    // ---- effect pieces
    static GameObject EffectUnit()
    {
        // Each call makes a fresh template; Wait schedules remove on its EffectObjectController.
        var go = Obj("EffectUnit", null, null, 0.3f, 0.3f);
        go.AddComponent<Animator>();
        Look(go.AddComponent<EffectObjectController>());
        return Prefab(go);
    }

    static ExploseEffectController Explosions(GameObject go)
    {
        var unit = Obj("ExploseUnit", null, null, 0.3f, 0.3f);
        Look(unit.AddComponent<ExploseUnitController>());
        // Adds the explosion controller to the given object, with a fresh ExploseUnit template on
        // each call.
        var x = go.AddComponent<ExploseEffectController>();
        x.effectSkillUnit = Prefab(unit);
        return x;
    }

    static GameObject ExploseLight()
    {
        var go = Obj("ExploseLight", null, null, 2, 2);
        go.AddComponent<Animator>();
        // Wait picks this object up through ExploseLightController and schedules its remove.
        var l = Look(go.AddComponent<ExploseLightController>());
        l.mylight = Obj("Light", go, null, 2, 2);
        return Prefab(go);
    }

    // ---- projectiles
    static GameObject Shot(string name, string tag, System.Type controller)
    {
        var go = Trap(name, tag, 0.6f, 0.3f, controller);
        // GetComponent<MonoBehaviour>() finds the controller that Trap added, since it is the
        // object's only script; its Sprite fields then get placeholders.
        Look(go.GetComponent<MonoBehaviour>());
        return go;
    }

    /// <summary>
    /// Each call builds a new ball with its own fire-trap, effect-unit and explosion templates.
    /// Dragon, BossWeapon and FlowerShot each get a separate one.
    /// </summary>
    static GameObject DragonBall()
    {
        var go = Body("DragonBall", null, "DragonBall", 0.8f, 0.8f, true);
        var b = Look(go.AddComponent<DragonBallController>());
        b.lightColor = Obj("LightColor", go, null, 1, 1);
        var fire = Trap("BallFire", "Dont_touch", 1, 1, typeof(FireTrapController));
        // This fire trap keeps the default isLoop, unlike the traplua item, which sets it to true.
        fire.AddComponent<Animator>();
        b.fireTrapPrefab = fire;
        go.AddComponent<SkillEffecController>().effectSkillUnit = EffectUnit();
        Explosions(go);
        return Prefab(go);
    }

    static GameObject Rain()
    {
        var go = Body("IcePiece", null, "Enemy_Blade", 0.5f, 0.8f, true);
        go.AddComponent<IcePieceController>();
        go.AddComponent<SkillEffecController>().effectSkillUnit = EffectUnit();
        Explosions(go);
        return Prefab(go);
    }

    // ---- enemies: the shared rig (root sprite and body, groundCheck, head, leg, hand, hp bar)
    static GameObject Rig(string name, string tag, float w = 1, float h = 2)
    {
        // For h = 2, groundCheck is at y -1.1 and the hp bar at (-0.38, 1.3). For the 2.5-high
        // bosses they are at -1.35 and 1.55.
        var e = Body(name, null, tag, w, h, false);
        e.AddComponent<Rigidbody2D>();
        Obj("groundCheck", e, null, 0, 0, 0, -h / 2 - 0.1f);
        // Parts are named after the rig, such as DemonHead, and Part finds them by that name.
        foreach (var part in new[] { "Head", "Leg", "Hand", "HandLeft" }) Obj(name + part, e, null, 0.5f, 0.5f).AddComponent<Animator>();
        var hp = Obj("hpBar", e, null, 0, 0, -0.38f, h / 2 + 0.3f);
        hp.AddComponent<EnemyHpController>().currentHpBar = Obj("currentHp", hp, null, 1, 0.1f);
        return e;
    }

    /// <summary>
    /// Transform.Find returns null for a missing name, and reading gameObject from null then
    /// throws, so the name must match what Rig made.
    /// </summary>
    static GameObject Part(GameObject e, string part) => e.transform.Find(e.name + part).gameObject;

    static T Enemy<T>(GameObject e) where T : MonoBehaviour
    {
        var c = e.AddComponent<T>();
        // Wired by name because T is generic, so T must declare public fields headSprite,
        // legSprite, handSprite and hpBar.
        Wire(c, ("headSprite", Part(e, "Head")), ("legSprite", Part(e, "Leg")), ("handSprite", Part(e, "Hand")), ("hpBar", e.transform.Find("hpBar").gameObject));
        return c;
    }

    // Melee: a trigger reach owned by the enemy, struck by the hand's animation event.
    static void Melee(GameObject e, MonoBehaviour c)
    {
        var reach = Body(e.name + "Reach", e, null, 1.5f, 2, true, 0.8f);
        reach.AddComponent<MeleeAttackController>().owner = e;
        Part(e, "Hand").AddComponent<HandSwordController>().meleeAttack = reach;
        // The controller must declare public meleeAttack and sword fields. Here the sword is a
        // plain sprite with no collider, unlike the ninja's.
        Wire(c, ("meleeAttack", reach), ("sword", Obj("sword", e, null, 1, 0.2f)));
    }

    static GameObject Shooter(GameObject e, string name, GameObject shot, System.Type weaponType)
    {
        var w = Obj(name, e, null, 0.5f, 0.5f, 0.5f);
        var c = w.AddComponent(weaponType);
        // Every weapon type must declare public player, archerDefault and arrowPrefab fields. The
        // method returns the weapon object, not its component.
        Wire(c, ("player", e), ("archerDefault", Obj("archerDefault", w, null, 0.5f, 0.5f)), ("arrowPrefab", shot));
        return w;
    }

    static GameObject BossWeapon(GameObject go)
    {
        // Adds the controller to the given object and returns that object. Each call builds new
        // ball, rain and trap templates, so a caster's two hands get separate ones.
        var b = go.AddComponent<BossWeaponController>();
        b.ballPrefab = DragonBall();
        b.rainPrefab = Rain();
        b.trapPrefab = Trap("BossTrap", "Dont_touch", 1, 1, typeof(StoneRaiseController));
        return go;
    }

    static void Boss(GameObject e)
    {
        e.AddComponent<AudioSource>();
        var shield = Obj("BossShield", null, null, 2, 3);
        Look(shield.AddComponent<ShieldController>());
        e.AddComponent<BossShieldController>().shieldPrefab = Prefab(shield);
        Explosions(e);
        var die = e.AddComponent<BossDieController>();
        // The dead-body child is named lowercase "body", and bodyDieSprite reuses the rig's Head
        // part.
        die.bodySprite = Obj("body", e, null, 1, 2);
        die.bodyDieSprite = Part(e, "Head");
        die.explosePrefab = ExploseLight();
    }

    static GameObject Dragon(string tag)
    {
        // Dragons do not use Rig: there is no Rigidbody2D, groundCheck or limb part, only a 4 by 3
        // body, an hp bar 2 above centre and a weapon. The five dragons differ only by tag.
        var e = Body("Dragon", null, tag, 4, 3, false);
        e.AddComponent<AudioSource>();
        var hp = Obj("hpBar", e, null, 0, 0, 0, 2);
        hp.AddComponent<EnemyHpController>().currentHpBar = Obj("currentHp", hp, null, 1, 0.1f);
        var d = e.AddComponent<DragonController>();
        d.hpBar = hp;
        d.weapon = Shooter(e, "DragonWeapon", DragonBall(), typeof(DragonWeaponController));
        var piece = Obj("DragonPiece", null, null, 0.5f, 0.5f);
        piece.AddComponent<Rigidbody2D>();
        d.destroyPrefab = Prefab(piece);
        d.explosePrefab = ExploseLight();
        return Prefab(e);
    }

    // Everything ItemPrefabList names, by field name.
    static Dictionary<string, GameObject> Items()
    {
        var p = new Dictionary<string, GameObject>();
        var tree = Obj("Tree", null, null, 2, 4);
        Look(tree.AddComponent<TreeController>(), 2, 4);
        p["tree1Prefab"] = Prefab(tree);

        var demon = Rig("Demon", "Enemy");
        Melee(demon, Enemy<EnemyBoxController>(demon));
        p["enemyPrefab"] = Prefab(demon);

        var archer = Rig("Archer", "Enemy_Archer");
        Enemy<ArcherBoxController>(archer).weapon = Shooter(archer, "Bow", Shot("Arrow", "EnemyArrow", typeof(ArrowController)), typeof(WeaponArcherController));
        p["archerPrefab"] = Prefab(archer);

        var giant = Rig("Giant", "Enemy_Giant", 1.5f, 2);
        // The giant carries a circle collider of default size beside its box, plus an Animator on
        // the root.
        giant.AddComponent<CircleCollider2D>();
        giant.AddComponent<Animator>();
        Melee(giant, Enemy<GiantController>(giant));
        p["giantPrefab"] = Prefab(giant);

        var mage = Rig("Mage", "Enemy_Mage");
        var mageWeapon = Shooter(mage, "Staff", Shot("FireBold", "EnemyFireBall", typeof(FireBoldController)), typeof(MageWeaponController));
        mageWeapon.AddComponent<Animator>();
        // Finds the archerDefault child that Shooter created, by that name.
        mageWeapon.transform.Find("archerDefault").gameObject.AddComponent<Animator>();
        Look(mageWeapon.GetComponent<MageWeaponController>()).lightBall = Obj("lightBall", mageWeapon, null, 0.3f, 0.3f);
        Enemy<MageController>(mage).weapon = mageWeapon;
        p["magePrefab"] = Prefab(mage);

        GameObject Golem(string name, string tag, GameObject mini)
        {
            var golem = Rig(name, tag, 1.5f, 2);
            // The stone is not a Body: it has a Rigidbody2D and a trigger polygon collider instead
            // of a box.
            var stone = Obj("Stone", null, "EnemyStone", 0.6f, 0.6f);
            stone.AddComponent<Rigidbody2D>();
            stone.AddComponent<PolygonCollider2D>().isTrigger = true;
            stone.AddComponent<StoneController>();
            Explosions(stone);
            var g = Enemy<GolemController>(golem);
            g.weapon = Shooter(golem, "GolemHand", Prefab(stone), typeof(GolemWeaponController));
            g.miniGolemPrefab = mini;
            return Prefab(golem);
        }
        // The inner call runs first and builds the mini golem with no mini template of its own;
        // the big golem then gets it as miniGolemPrefab. Each golem has its own stone template.
        p["golemPrefab"] = Golem("Golem", "Enemy_Golem", Golem("MiniGolem", "Enemy_Golem_Mini", null));

        var witch = Rig("Witch", "Enemy_Witch");
        var wand = Shooter(witch, "Wand", Shot("WitchBold", "WitchBold", typeof(FireBoldController)), typeof(WitchWeaponController));
        Enemy<WitchController>(witch).weapon = wand;
        // The hand and the controller share the same wand object.
        Part(witch, "Hand").AddComponent<WitchHandController>().weapon = wand;
        p["witchPrefab"] = Prefab(witch);

        p["bossDragonEarth"] = Dragon("Enemy_Dragon_Earth");
        p["bossDragonFire"] = Dragon("Enemy_Dragon_Fire");
        p["bossDragonPoison"] = Dragon("Enemy_Dragon_Poison");
        p["bossDragonIce"] = Dragon("Enemy_Dragon_Ice");
        p["bossDragonYellow"] = Dragon("Enemy_Dragon_Lightning");

        var samurai = Rig("Samurai", "Enemy_Boss_Samurai", 1.5f, 2.5f);
        Boss(samurai);
        var sc = Enemy<SamuraiController>(samurai);
        Melee(samurai, sc);
        sc.weapon = Blades(samurai, "Enemy_Blade", "Enemy_Blade");
        p["bossSamurai"] = Prefab(samurai);

        GameObject Caster<T>(string name, string tag) where T : MonoBehaviour
        {
            var boss = Rig(name, tag, 1.5f, 2.5f);
            Boss(boss);
            var c = Enemy<T>(boss);
            // Two boss weapons sit at x 0.5 and -0.5. Hand fires weapon1 and HandLeft fires
            // weapon2, each through its HandSkillController.
            var w1 = BossWeapon(Obj(name + "Weapon1", boss, null, 0.5f, 0.5f, 0.5f));
            var w2 = BossWeapon(Obj(name + "Weapon2", boss, null, 0.5f, 0.5f, -0.5f));
            Wire(c, ("handLeftSprite", Part(boss, "HandLeft")), ("weapon1", w1), ("weapon2", w2));
            Part(boss, "Hand").AddComponent<HandSkillController>().weapon = w1;
            Part(boss, "HandLeft").AddComponent<HandSkillController>().weapon = w2;
            return boss;
        }
        var diablo = Caster<DiabloController>("Diablo", "Enemy_Boss_Diablo");
        diablo.AddComponent<Animator>();
        p["bossDiablo"] = Prefab(diablo);
        p["bossIceQueen"] = Prefab(Caster<IceQueenController>("IceQueen", "Enemy_Boss_IceQueen"));
        p["bossPoisonWitch"] = Prefab(Caster<PoisonWitchController>("PoisonWitch", "Enemy_Boss_PoisonWitch"));

        var zeus = Rig("Zeus", "Enemy_Boss_Zeus", 1.5f, 2.5f);
        // Zeus carries the boss weapon on its root object rather than on a hand child.
        Boss(BossWeapon(zeus));
        var zc = Enemy<ZeusController>(zeus);
        Melee(zeus, zc);
        p["bossZeus"] = Prefab(zeus);

        // Pickups are 0.6 by 0.6 trigger templates. Each is tagged with its own name, except Star
        // (tagged StarItem) and Key (tagged ItemKey).
        GameObject Item(string name, string tag, System.Type controller) => Trap(name, tag, 0.6f, 0.6f, controller);
        p["itemHealing"] = Item("HealingPotion", "HealingPotion", typeof(HealingPotionController));
        p["itemMana"] = Item("ManaPotion", "ManaPotion", typeof(ManaPotionController));
        p["itemCoin"] = Item("Coin", "Coin", typeof(CoinController));
        p["itemShuriken"] = Item("ShurikenPack", "ShurikenPack", typeof(ShurikenPackController));
        p["itemStar"] = Item("Star", "StarItem", typeof(StarItemController));
        p["itemKey"] = Item("Key", "ItemKey", typeof(KeyItemController));
        var checkpoint = Body("CheckPoint", null, null, 0.5f, 2, true);
        checkpoint.AddComponent<CheckPointController>().flag = Obj("Flag", checkpoint, null, 0.5f, 0.5f, 0, 1);
        p["itemCheckPoint"] = Prefab(checkpoint);

        p["trapDinh"] = Trap("Spikes", "Dont_touch", 1, 0.5f, typeof(DinhController));
        p["trapCua"] = Trap("Crab", "Dont_touch", 1, 0.5f, typeof(CamapController));
        p["trapXoay"] = Trap("SpinningSaw", "Dont_touch", 1.5f, 1.5f, typeof(BanhRangXoayController));
        p["trapCanxoay"] = Trap("MovingSaw", "Dont_touch", 1, 1, typeof(BanhRangMoveController));
        // Ice spikes differ from trapDinh only by name: same tag, size and DinhController.
        p["trapbang"] = Trap("IceSpikes", "Dont_touch", 1, 0.5f, typeof(DinhController));
        p["traplua"] = Trap("FireTrap", "Dont_touch", 1, 1, typeof(FireTrapController));
        p["traplua"].AddComponent<Animator>();
        p["traplua"].GetComponent<FireTrapController>().isLoop = true;
        GameObject Set(string name, System.Type controller)
        {
            // A 1 by 3 root sprite without a collider. The trigger is the 1 by 2 Set child, which
            // the root controller gets as setObject.
            var go = Obj(name, null, null, 1, 3);
            var set = Body("Set", go, null, 1, 2, true);
            set.AddComponent<SetController>();
            Wire(go.AddComponent(controller), ("setObject", set));
            return Prefab(go);
        }
        p["trapCotset"] = Set("SetPillar", typeof(CotSetController));
        p["trapMayset"] = Set("SetCloud", typeof(MayController));

        var flower = Obj("FlowerShot", null, null, 1, 1.5f);
        var fs = Look(flower.AddComponent<FlowerShotController>());
        fs.prefabBullet = DragonBall();
        // The flower's ball is its own DragonBall template, with xSpeed 4.
        fs.prefabBullet.GetComponent<DragonBallController>().xSpeed = 4;
        fs.daubonghoa = Obj("FlowerHead", flower, null, 0.6f, 0.6f, 0, 0.5f);
        // The mouth is an empty point at (-0.3, 0.5) with no sprite.
        fs.weapon = Obj("FlowerMouth", flower, null, 0, 0, -0.3f, 0.5f);
        p["flowerShot"] = Prefab(flower);
        p["flowerEat"] = Trap("FlowerEat", "Dont_touch", 1, 1.5f, typeof(FlowerEatController));
        // A solid, non-trigger body, unlike the flowers built with Trap.
        var jump = Body("FlowerJump", null, "FlowerJump", 1, 1, false);
        jump.AddComponent<FlowerJumpController>();
        p["flowerJump"] = Prefab(jump);
        return p;
    }
}
