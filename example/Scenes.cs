// The scenes "Start", "Main" and the tutorial, built in code from the scripts of src/ because the
// engine (and its scene files) is a stand-in here. Art is a blank placeholder: a sprite is the letter
// that the text view prints, a sound clip is only a name. Inspector values keep the scripts' field
// defaults unless a job needs another.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene is built from code when it loads. The builders wire components to each other by
/// setting their public fields directly, so a builder must create an object before handing it to
/// another.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register maps this scene name to the battle builder with the lessons added. "Main" gets the
    /// same battle without them.
    /// </summary>
    public const string Tutorial = "Solrotia_tutorial";

    // Stat values that the displays read from HPManager.maxHP in their Start, as InfoKeeper holds them.
    static readonly Dictionary<string, int> maxHP = new Dictionary<string, int>
        { ["Saber"] = 15, ["Archer"] = 6, ["Assasin"] = 8, ["Mage"] = 6, ["ArcherTower"] = 25, ["Base"] = 50 };

    /// <summary>
    /// No scene object is made here, only the builders for later loads. The Bounty Ball prefab is
    /// the one thing built now, and it is stored under the path Prefabs/Bounty Ball.
    /// </summary>
    public static void Register()
    {
        EnginePlayer.AddScene("Start", BuildStart);
        EnginePlayer.AddScene("Main", () => BuildBattle(false));
        EnginePlayer.AddScene(Tutorial, () => BuildBattle(true));

        // The ball is built once at registration rather than per scene, so every scene's code sees
        // the same one.
        GameObject ball = EnginePlayer.Prefab("Bounty Ball", typeof(TrailRenderer), typeof(BountyBallController));
        Sprite(ball, "o", 7);
        EnginePlayer.AddResource("Prefabs/Bounty Ball", ball);
    }

    /// <summary>
    /// Makes a plain object, optionally under a parent, sets its local position to (x, y, 0) and
    /// adds the listed components in the given order.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, params Type[] types)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The constructor gives every UI object a RectTransform. Passing active false starts it
    /// hidden, as the end panel, lesson hints and stats panels do.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // A new object starts active, so only false changes anything here.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The sprite is a fresh Sprite named by the letter the text view prints. The orders used in
    /// this file run from -1 (the hero's aura) up to 10 (the hero).
    /// </summary>
    static SpriteRenderer Sprite(GameObject go, string letter, int order)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(letter);
        r.sortingOrder = order;
        return r;
    }

    // What every scene holds: the camera with its music, the transition and the gamepads.
    static void Common(string music)
    {
        // The MainCamera tag lets Camera.main find this object. BuildBattle reads Camera.main
        // right after this call to attach its music controller.
        GameObject camera = Obj("Main Camera", null, 0, 0, typeof(Camera));
        camera.tag = "MainCamera";
        camera.AddComponent<AudioSource>().clip = new AudioClip(music);
        // Only the battle scenes get the frost and distortion effects, and both are added switched
        // off.
        if (music == "battle_music")
        {
            camera.AddComponent<FrostEffect>().enabled = false;
            camera.AddComponent<Distortion>().enabled = false;
        }
        // The transition holds a black-hole prefab made with EnginePlayer.Prefab, plus a Canvas
        // object of its own.
        GameObject blackhole = EnginePlayer.Prefab("Black Hole", typeof(Image), typeof(rotate_scripte));
        var transition = Obj("Transition", null).AddComponent<TransitionController>();
        transition.blackhole = blackhole;
        transition.canvas = Ui("Canvas", null);
        Obj("XboxController", null, 0, 0, typeof(XboxController));
    }

    static void BuildStart()
    {
        Common("menu_music");
        GameObject canvas = Ui("Menu", null);
        var menu = Obj("Start Menu", null).AddComponent<StartMenuController>();
        menu.selectionImage = new Image[2];
        string[] items = { "> Battle <", "> Tutorial <" };
        for (int i = 0; i < 2; i++)
        {
            // Only Selection 0 starts active, so the first item shows as chosen. Each item label
            // is a child of its image's object, so hiding an image hides its text too.
            menu.selectionImage[i] = Ui("Selection " + i, canvas, i == 0).AddComponent<Image>();
            Label("Item " + i, menu.selectionImage[i].gameObject, items[i]);
        }
        Label("Prompt", canvas, "Up/Down to choose, Space to start").gameObject.AddComponent<FlashingText>();
        // The intro movie is only a named MovieTexture.
        Obj("Intro Movie", null).AddComponent<StartAnimation>().m_movieTexture = new MovieTexture("intro");
        // The Rigidbody and MeshRenderer are added before the controller, so the GetComponent call
        // two lines down finds the renderer.
        var wheel = Obj("Wheel", null, 0, 0, typeof(Rigidbody), typeof(MeshRenderer)).AddComponent<ExampleWheelController>();
        wheel.acceleration = 1;
        wheel.motionVectorRenderer = wheel.GetComponent<MeshRenderer>();
        Label("Title", canvas, "Ice vs Fire").gameObject.AddComponent<Rigidbody2D>().gameObject.AddComponent<Test_ready_to_delete>();
    }

    /// <summary>
    /// Main and the tutorial share this build; the tutorial only adds the lessons at the end. Order
    /// matters here: Common must create the camera before Camera.main is read, and both heroes must
    /// exist before their gold labels are looked up.
    /// </summary>
    static void BuildBattle(bool tutorial)
    {
        Common("battle_music");
        GameObject canvas = Ui("Canvas UI", null);

        var game = Obj("GameController", null).AddComponent<GameController>();
        game.fire_win = new AudioClip("fire_win");
        game.fire_steady = new AudioClip("fire_steady");
        game.ice_win = new AudioClip("ice_win");
        game.ice_steady = new AudioClip("ice_steady");
        game.warmWin = EnginePlayer.Prefab("Flame Border", typeof(FlameBoarderController));
        Sprite(game.warmWin, "~", 4);
        // The end panel starts hidden. Its end and prompt texts are its children, so they appear
        // together with it.
        game.endPanel = Ui("End Panel", canvas, false).AddComponent<Image>();
        game.endText = Label("End Text", game.endPanel.gameObject);
        game.promptText = Label("Prompt", game.endPanel.gameObject, "Press any key");
        game.promptText.gameObject.AddComponent<FlashingText>();

        // Camera.main is the camera Common just made. Its AudioSource already holds battle_music,
        // which is handed to BgmController. playOnAwake is turned off so the source does not start
        // the clip by itself.
        var bgm = Camera.main.gameObject.AddComponent<BgmController>();
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        music.playOnAwake = false;
        bgm.bgm = music.clip;
        bgm.gc = game;
        bgm.needAdjust = true;
        // The four stage times rise in steps of 30: 30, 60, 90 and 120.
        bgm.first_stage_time = 30;
        bgm.second_stage_time = 60;
        bgm.third_stage_time = 90;
        bgm.final_stage_time = 120;

        var map = Obj("Map", null).AddComponent<MapController>();
        GameObject floor = EnginePlayer.Prefab("Floor");
        Sprite(floor, ".", 0);
        GameObject border = EnginePlayer.Prefab("Border", typeof(BoxCollider2D));
        Sprite(border, "#", 0);
        // Floor is index 0 and the border index 1 in gridPrefab. Only the border has a
        // BoxCollider2D.
        map.gridPrefab = new[] { floor, border };
        map.mapSplitter = EnginePlayer.Prefab("Splitter", typeof(ScrollingUVs_Layers));
        Sprite(map.mapSplitter, "|", 1);

        var spawn = Obj("SpawnController", null).AddComponent<SpawnController>();
        // Both sides' prefab arrays come from this one list, so an index names the same kind for
        // ice and fire: 0 Saber, 1 Archer, 2 Assasin, 3 Mage, 4 ArcherTower.
        string[] order = { "Saber", "Archer", "Assasin", "Mage", "ArcherTower" };
        spawn.coldPrefab = Array.ConvertAll(order, tag => Unit(tag, true));
        spawn.warmPrefab = Array.ConvertAll(order, tag => Unit(tag, false));
        spawn.coldHomePrefab = Home(true);
        spawn.warmHomePrefab = Home(false);

        Obj("InfoKeeper", null, 0, 0, typeof(InfoKeeper));
        var resources = Obj("ResourceController", null).AddComponent<ResourceController>();
        // The cold hero starts at (3, 4) and the warm hero at (12, 4), both sharing one
        // ResourceController.
        GameObject coldHero = Hero(true, canvas, resources, 3, 4);
        GameObject warmHero = Hero(false, canvas, resources, 12, 4);
        // Each gold label is found by searching the hero's children. This works because the label
        // was made active; the search skips inactive objects such as the hero's board.
        resources.coldGoldText = coldHero.GetComponentInChildren<GoldTextController>().GetComponent<Text>();
        resources.warmGoldText = warmHero.GetComponentInChildren<GoldTextController>().GetComponent<Text>();

        if (tutorial) Lessons(canvas, coldHero, warmHero);
    }

    // A piece or tower, named and tagged as InfoKeeper names it; cold letters are capitals.
    static GameObject Unit(string tag, bool cold)
    {
        // Prefab names read like "Saber Ice" or "Archer Fire". The tag stays the bare kind name,
        // which also keys maxHP and picks the behaviour below.
        GameObject go = EnginePlayer.Prefab(tag + (cold ? " Ice" : " Fire"), typeof(Rigidbody2D), typeof(TrailRenderer));
        go.tag = tag;
        // Archer, Assasin and ArcherTower all start with A, so Assasin becomes X and ArcherTower
        // becomes T, while Saber gives S and Mage M. Fire units use lower case, so a fire tower is
        // t.
        string letter = tag == "Assasin" ? "X" : tag == "ArcherTower" ? "T" : tag.Substring(0, 1);
        Sprite(go, cold ? letter : letter.ToLower(), 5);

        GameObject bar = Obj("HP Bar", go);
        GameObject blood = Obj("Blood", bar);
        Sprite(blood, "-", 3);
        var hp = go.AddComponent<HPManager>();
        // maxHP is indexed by tag, so a kind missing from the dictionary would throw
        // KeyNotFoundException. Every name in BuildBattle's order list is present.
        hp.maxHP = maxHP[tag];
        hp.ps = Obj("Hit", go, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The tower's health display has two bars: the blood bar at sorting order 3 and a
        // lost-blood bar at order 2. Every other unit gets the single-bar updater.
        if (tag == "ArcherTower")
        {
            var display = go.AddComponent<AnimationBloodContent>();
            display.child_blood_content = blood;
            display.child_blood_content_outer = Obj("Lost Blood", bar);
            Sprite(display.child_blood_content_outer, "-", 2);
        }
        else
        {
            go.AddComponent<AnimationBloodUpdate>().child_blood_content = blood;
        }

        var chess = go.AddComponent<ChessController>();
        chess.isTower = tag == "ArcherTower";
        // The sound name comes from the tag, so Saber gives saber_attack. The tower shares
        // archer_attack with the Archer.
        chess.attackSound = new AudioClip((tag == "ArcherTower" ? "archer" : tag.ToLower()) + "_attack");
        // Each unit kind gets its own Death Blast and Bounty prefabs, built here.
        chess.deathBlastPrefab = EnginePlayer.Prefab("Death Blast", typeof(ParticleSystem), typeof(DeathBlastController));
        Sprite(chess.deathBlastPrefab, "*", 6);
        chess.bountyPrefab = EnginePlayer.Prefab("Bounty", typeof(BountyController));
        Label("Bounty Text", chess.bountyPrefab);

        // Archer and ArcherTower both fall to default and share ArcherController, whose beam
        // LineRenderer starts disabled.
        switch (tag)
        {
            case "Saber":
                go.AddComponent<SaberController>();
                go.AddComponent<Spawn_saber>();
                go.AddComponent<saber_attack_script>();
                break;
            case "Assasin":
                var assasin = go.AddComponent<AssasinAttack>();
                // blue_or_red is +1 for ice and -1 for fire.
                assasin.blue_or_red = cold ? 1 : -1;
                // The three blocks are identical children placed at the unit's centre.
                assasin.child_block_1 = Obj("Block 1", go, 0, 0, typeof(MeshRenderer), typeof(Assain_block_sorting));
                assasin.child_block_2 = Obj("Block 2", go, 0, 0, typeof(MeshRenderer), typeof(Assain_block_sorting));
                assasin.child_block_3 = Obj("Block 3", go, 0, 0, typeof(MeshRenderer), typeof(Assain_block_sorting));
                break;
            case "Mage":
                var mage = go.AddComponent<MageAttack>();
                mage.child = Obj("Wave", go, 0, 0, typeof(Attack_magic_action_delete_when_use));
                break;
            default:
                var archer = go.AddComponent<ArcherController>();
                archer.beam = Obj("Beam", go, 0, 0, typeof(LineRenderer));
                archer.beam.GetComponent<LineRenderer>().enabled = false;
                break;
        }
        return go;
    }

    /// <summary>
    /// Builds a base tagged Base, with 50 max HP from maxHP, a health slider 5 units above it and
    /// four lightning anchor points.
    /// </summary>
    static GameObject Home(bool cold)
    {
        GameObject go = EnginePlayer.Prefab(cold ? "Ice Base" : "Fire Base", typeof(home_script));
        go.tag = "Base";
        Sprite(go, cold ? "B" : "b", 3);
        var hp = go.AddComponent<HPManager>();
        hp.maxHP = maxHP["Base"];
        hp.ps = Obj("Hit", go, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        go.AddComponent<BaseController>();
        go.AddComponent<slider_manager>().slider = Obj("Health Slider", go, 0, 5, typeof(Slider)).GetComponent<Slider>();
        var lightning = go.AddComponent<LighteningBaseBlood>();
        lightning.ifCold = cold;
        // The lightning anchors, local to the base, span 7.23 units: ice runs from -0.5 to 6.73
        // and fire from -7.73 to -0.5. The second begin and end points sit 0.2 higher than the
        // first.
        float left = cold ? -0.5f : -7.73f, right = left + 7.23f;
        lightning.lightening_begin1 = Obj("Lightning Begin 1", go, left, 5);
        lightning.lightening_begin2 = Obj("Lightning Begin 2", go, left, 5.2f);
        lightning.lightening_end1 = Obj("Lightning End 1", go, right, 5);
        lightning.lightening_end2 = Obj("Lightning End 2", go, right, 5.2f);
        return go;
    }

    /// <summary>
    /// Builds a hero at (x, y) with a gold label, a hidden board carrying a four-part wheel, and an
    /// info panel on the shared canvas.
    /// </summary>
    static GameObject Hero(bool cold, GameObject canvas, ResourceController resources, float x, float y)
    {
        string side = cold ? "Cold" : "Warm";
        GameObject go = Obj(side + " Hero", null, x, y, typeof(Rigidbody2D), typeof(BoxCollider2D));
        Sprite(go, cold ? "I" : "F", 10);
        var hero = go.AddComponent<HeroController>();
        hero.isCold = cold;
        hero.resourceController = resources;

        // The label is made active so BuildBattle's GetComponentInChildren lookup can reach it.
        Label(side + " Gold", go, "", true).gameObject.AddComponent<GoldTextController>();
        hero.board = Obj("Board", go);
        // The board starts hidden, and with it the arrow and the wheel parts made under it.
        hero.board.SetActive(false);
        hero.boardSpriteRenderer = Sprite(hero.board, "o", 2);
        // boardSprites[0] is the plain o, and entries 1 to 4 are S, A, X, M: capitals for cold,
        // lower case for warm. A warm board therefore holds o, s, a, x, m.
        hero.boardSprites = Array.ConvertAll(new[] { "o", "S", "A", "X", "M" }, n => new Sprite(cold ? n : n.ToLower()));
        hero.arrow = Obj("Arrow", hero.board);
        Sprite(hero.arrow, "^", 9);
        var wheel = hero.board.AddComponent<HeroWheelController>();
        wheel.isCold = cold;
        wheel.resourceController = resources;
        wheel.wheelParts = new List<GameObject>();
        // Offsets for the four wheel parts around the board's centre: up (0,1), right (1,0), down
        // (0,-1) and left (-1,0).
        float[,] at = { { 0, 1 }, { 1, 0 }, { 0, -1 }, { -1, 0 } };
        for (int i = 0; i < 4; i++)
        {
            // The names index hero.chessNames from 0 to 3, so that array needs at least four
            // entries.
            GameObject part = Obj("Wheel " + hero.chessNames[i], hero.board, at[i, 0], at[i, 1]);
            part.SetActive(false);
            // The i + 1 skips the plain o, so part 0 (up) shows S, 1 shows A, 2 shows X and 3
            // shows M. Each part gets a fresh Sprite with that letter, not the board's own Sprite
            // object.
            Sprite(part, hero.boardSprites[i + 1].name, 8);
            wheel.wheelParts.Add(part);
        }

        GameObject info = Ui(side + " Info", canvas);
        // The cast holds because Ui always adds a RectTransform.
        hero.textRectTransform = (RectTransform)info.transform;
        hero.nameText = Label(side + " Name", info);
        hero.hpText = Label(side + " HP", info);
        hero.dmgText = Label(side + " Damage", info);
        hero.rangeText = Label(side + " Range", info);
        hero.costSaber = Label(side + " Saber Cost", info);
        hero.costArcher = Label(side + " Archer Cost", info);
        hero.costAssasin = Label(side + " Assasin Cost", info);
        hero.costMage = Label(side + " Mage Cost", info);
        hero.square = EnginePlayer.Prefab("Range");
        Sprite(hero.square, "+", 1);

        // The aura is drawn at order -1, the lowest in this file, far under the hero's 10.
        Sprite(Obj("Aura", go, 0, 0), "(", -1).gameObject.AddComponent<AuraController>();
        // Only the ice hero gets echo_effect and its Echo prefab.
        if (cold)
        {
            var echo = go.AddComponent<echo_effect>();
            echo.echo = EnginePlayer.Prefab("Echo", typeof(hide_control));
            Sprite(echo.echo, ":", 1);
        }
        return go;
    }

    // The tutorial's lesson texts, markers, hints and stat panels.
    static void Lessons(GameObject canvas, GameObject coldHero, GameObject warmHero)
    {
        var lessons = Obj("InteractionController", null).AddComponent<InteractionController>();
        lessons.introText = Label("Intro", canvas);
        lessons.coldHero = coldHero;
        lessons.warmHero = warmHero;
        lessons.panelBlinkSpeed = 2;
        lessons.blueArrow = EnginePlayer.Prefab("Blue Arrow");
        // Both arrows start one unit above their origin.
        lessons.blueArrow.transform.localPosition = new Vector3(0, 1, 0);
        Sprite(lessons.blueArrow, "v", 9);
        lessons.redArrow = EnginePlayer.Prefab("Red Arrow");
        lessons.redArrow.transform.localPosition = new Vector3(0, 1, 0);
        Sprite(lessons.redArrow, "v", 9);
        lessons.blueSquare = EnginePlayer.Prefab("Blue Square");
        Sprite(lessons.blueSquare, "_", 1);
        lessons.redSquare = EnginePlayer.Prefab("Red Square");
        Sprite(lessons.redSquare, "_", 1);

        // Every hint label and the button panel start hidden.
        lessons.arrows = Label("Arrows", canvas, "^ base health ^", false).gameObject;
        lessons.leftStick = Label("Left Stick", canvas, "[left stick]", false).gameObject;
        lessons.rightStick = Label("Right Stick", canvas, "[right stick]", false).gameObject;
        lessons.rightBumper = Label("Right Bumper", canvas, "[right bumper]", false).gameObject;
        lessons.shortcutPanel = Label("Shortcuts", canvas, "[Y saber, B archer, A assasin, X mage]", false).gameObject;
        lessons.A = Label("A", canvas, "[A]", false).gameObject;
        lessons.X = Label("X", canvas, "[X]", false).gameObject;
        lessons.OR = Label("OR", canvas, "[or]", false).gameObject;
        lessons.Y = Label("Y", canvas, "[Y]", false).gameObject;
        lessons.buttonPanel = Ui("Button Panel", canvas, false);
        lessons.buttonPanel.AddComponent<Image>();

        // The images run saber, archer, mage, assasin, which differs from the unit order, where
        // Assasin comes before Mage. The extras hold nothing for the first two and blast and blink
        // for the last two.
        Sprite[] images = Array.ConvertAll(new[] { "saber", "archer", "mage", "assasin" }, n => new Sprite(n));
        Sprite[] extras = { null, null, new Sprite("blast"), new Sprite("blink") };
        // Both sides share the same two arrays, so changing an entry changes it for both.
        lessons.soldierImageListCold = lessons.soldierImageListWarm = images;
        lessons.soldierImageExtraListCold = lessons.soldierImageExtraListWarm = extras;
        // The two stats panels share one layout and differ only in their Ice or Fire prefix and
        // which side's fields they fill.
        foreach (bool cold in new[] { true, false })
        {
            string side = cold ? "Ice" : "Fire";
            GameObject panel = Ui(side + " Stats Panel", canvas, false);
            panel.AddComponent<Image>();
            Image image = Ui(side + " Soldier Image", panel).AddComponent<Image>();
            Image extra = Ui(side + " Soldier Extra", panel).AddComponent<Image>();
            Text name = Label(side + " Soldier", panel);
            Text stats = Label(side + " Stats", panel);
            if (cold)
            {
                lessons.soldierStatsPanelCold = panel;
                lessons.soldierImageCold = image;
                lessons.soldierImageExtraCold = extra;
                lessons.soldierNameTextCold = name;
                lessons.soldierStatsTextCold = stats;
            }
            else
            {
                lessons.soldierStatsPanelWarm = panel;
                lessons.soldierImageWarm = image;
                lessons.soldierImageExtraWarm = extra;
                lessons.soldierNameTextWarm = name;
                lessons.soldierStatsTextWarm = stats;
            }
        }
    }
}
