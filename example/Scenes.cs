// The scenes that the Unity editor would hold for the scripts, built as objects on the engine
// stand-in: only the objects, names and tags that the scripts look up, with blank placeholder art.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each level's objects for Engine.Load and holds the camera that Host.At projects through.
/// </summary>
public static class Scenes
{
    /// <summary>The levels in build order.</summary>
    public static readonly string[] Names = { "MainMenu", "P_1_scene", "MenuScene", "GameScene" };

    /// <summary>The camera through which the scene's objects are clicked.</summary>
    public static Camera clickCamera;

    /// <summary>
    /// Both hooks are reset on every load, because Engine.Load looks up the level's index in
    /// Application.levels and calls Engine.build after destroying the old objects. A name outside
    /// Names makes Build throw ArgumentException.
    /// </summary>
    public static void Load(string name)
    {
        Application.levels = Names;
        Engine.build = Build;
        Engine.Load(name);
    }

    static void Build(string name)
    {
        // Runs inside Engine.Load while loading is set, so AddComponent and SetActiveRecursively
        // wake nothing here. Every Awake comes afterwards in one pass, when all objects already
        // exist and can be found.
        if (name == "P_1_scene") TriPeaks();
        else if (name == "MainMenu") CardMenu();
        else if (name == "MenuScene") BallMenu();
        else if (name == "GameScene") BallGame();
        else throw new ArgumentException("no scene named " + name);
    }

    static GameObject Go(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var g = new GameObject(name);
        // A null parent leaves the object at the root. The parent is set before the local
        // position, so that position counts from the parent's.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };

    /// <summary>
    /// Names run from prefix plus 0 to prefix plus count-1, so Texs("PINUP ", 53) gives "PINUP 0"
    /// through "PINUP 52".
    /// </summary>
    static Texture2D[] Texs(string prefix, int count) => Enumerable.Range(0, count).Select(i => Tex(prefix + i)).ToArray();

    /// <summary>A drawn object with two materials, the back and the face, as a card's mesh has.</summary>
    static GameObject Face(string name, float x, float y, float z, GameObject parent = null, string texture = null)
    {
        var g = Go(name, x, y, z, parent);
        // Without a texture the face's mainTexture stays null, which Show prints as "-".
        g.AddComponent<Renderer>().materials = new[] { new Material { mainTexture = texture == null ? null : Tex(texture) }, new Material() };
        return g;
    }

    static GameObject Box(GameObject g, float x, float y, float z)
    {
        // Engine.Frame sends OnMouseDown to the object whose collider its mouse ray hits, so
        // objects built by Face without Box, such as tspare, take no clicks.
        g.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
        return g;
    }

    static GameObject Button(string name, float x, float y, GameObject parent = null)
    {
        var g = Box(Face(name, x, y, 0, parent, name), 1.2f, 0.8f, 0.1f);
        g.AddComponent<Animation>();
        return g;
    }

    static TextMesh Text(string name, float x, float y, float z)
    {
        return Go(name, x, y, z).AddComponent<TextMesh>();
    }

    static Camera Camera(string name, Vector3 position, Quaternion rotation, bool main)
    {
        var g = Go(name, position.x, position.y, position.z);
        g.transform.rotation = rotation;
        if (main) g.tag = "MainCamera";
        // Every call overwrites clickCamera, so in a level with two cameras the last one built is
        // kept.
        return clickCamera = g.AddComponent<Camera>();
    }

    /// <summary>The level: three deck styles, the spare, the pile, the score and the 28 board cards.</summary>
    static void TriPeaks()
    {
        // Turned 90 degrees about x, the camera's forward (0, 0, 1) becomes (0, -1, 0), so from
        // height 10 it looks straight down on the x-z plane where the board lies.
        Camera("Main Camera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0), true).gameObject.AddComponent<sendMouseEvent>();
        foreach (var style in new[] { "BELLE", "DEFAULT", "PINUP" })
        {
            // Each style gets its own tag, and its textures and back are named by style, so Show
            // tells the decks apart.
            var deck = Go("deck" + style);
            deck.tag = "cardType" + style;
            var game = deck.AddComponent<tripeaksgame>();
            game.cardsType = style;
            game.cards = Texs(style + " ", 53);
            game.backText = Tex(style + " back");
            game.shuffledCards = new int[53];
            game.hidden = true;
            game.moveSpeed = 2;
        }
        Face("tspare", 0.7f, 0, -3.6f).AddComponent<tripeaksspare>();
        var extra = Box(Face("textra", -0.7f, 0, -3.6f, null, "pile"), 1, 0.02f, 1.4f).AddComponent<tripeaksextra>();
        Go("soundCartaMove").AddComponent<AudioSource>();

        var scene = Go("Scene", 0, 1, 0);
        var points = scene.AddComponent<BBPointController>();
        points.pointValue = 10;
        points.levelCoefficent = 2;
        // BBPointController.Update lowers this by Time.deltaTime. At a time scale of 1 it shows
        // 110 after ten seconds and stops at 0 after 120.
        points.timeBunusStartAt = 120;
        // BBPointController.Update writes pointsText and bonusText on every frame, so both must be
        // set before the first frame.
        points.pointsText = Text("points", -4, 0, 3.5f);
        points.multiplierText = Text("multiplier", 0, 0, 3.5f);
        points.bonusText = Text("bonus", 4, 0, 3.5f);
        scene.AddComponent<tripeaksscene>();

        extra._pointController = points;
        extra._postScore = Go("postscore").AddComponent<postscore>();
        extra.music = Go("music").AddComponent<AudioSource>();
        extra.noMoves = Tex("noMoves");
        extra.leftCards = Text("pileCounter", -2, 0, -3.6f);
        extra.cardsGUI = new GUISkin();
        extra.pinUpVincita = Face("winPanel", 0, 1, 0, null, "winPanel");
        // Switched off while loading, the panel is left out of Engine.Live, so Show skips it and
        // GameObject.Find returns null for it until a script turns it on.
        extra.pinUpVincita.SetActiveRecursively(false);

        // Rows of 3, 6, 9 and 10 cards; each card lies between the two cards of the row below it,
        // which cover its lower corners.
        int[] counts = { 3, 6, 9, 10 };
        for (int level = 0; level < 4; level++)
            for (int i = 0; i < counts[level]; i++)
            {
                // Worked through: row 0 lies at x -3, 0, 3; row 1 at -3.5, -2.5, -0.5, 0.5, 2.5,
                // 3.5; row 2 runs from -4 to 4 and row 3 from -4.5 to 4.5, in steps of 1.
                float x = level == 0 ? -3 + 3 * i : level == 1 ? -3.5f + 3 * (i / 2) + i % 2 : i - 4 - (level - 2) * 0.5f;
                // Each row lies 0.8 lower in z, from 1.2 down to -1.2. All 28 cards share the name
                // card.
                var card = Box(Face("card", x, 0, 1.2f - 0.8f * level), 1, 0.02f, 1.4f);
                var script = card.AddComponent<tripeakscard>();
                script.level = level;
                // The rays' world positions add the card's. For the row-0 card at (-3, 0, 1.2),
                // the first two fall at (-3.4, 0, 0.6) and (-2.6, 0, 0.6). Those points lie inside
                // the boxes of the row-1 cards at x -3.5 and -2.5, whose centres are at z 0.4 and
                // which reach z 1.1.
                script.rays = new[] { Go("ray", -0.4f, 0, -0.6f, card), Go("ray", 0.4f, 0, -0.6f, card), Go("ray", -0.4f, 0, 0.6f, card), Go("ray", 0.4f, 0, 0.6f, card) };
            }
    }

    /// <summary>The card game's menu, with falling cards.</summary>
    static void CardMenu()
    {
        Camera("Main Camera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0), true);
        var menu = Go("mainmenu").AddComponent<mainmenu>();
        menu.cards = Texs("card ", 53);
        menu.cardsSkin = new GUISkin();
        menu.minTime = 0.3f;
        menu.maxTime = 1.2f;
        var prefab = Face("fallingCard", 0, 0, 0);
        prefab.AddComponent<empty>();
        // Engine.Prefab takes the card out of the scene during loading. The wake pass after
        // building therefore skips it, and its script only wakes in each copy that Instantiate
        // makes.
        menu.cardPrefab = Engine.Prefab(prefab);
        Go("deviceSettings").AddComponent<iPhoneDeviceSettings>();
        Face("standingCard", 0, 0, -1).AddComponent<emptycard>().tex = menu.cards[1];
    }

    /// <summary>The ball game's menu: the animated camera, the UI camera, the logo, buttons and options.</summary>
    static void BallMenu()
    {
        var cam = Camera("MenuCamera", new Vector3(0, 0, -10), Quaternion.identity, true).gameObject;
        cam.AddComponent<Animation>().Play("animMainMenuCamera");
        var menu = cam.AddComponent<Mainmenu>();
        cam.AddComponent<CameraShake>();
        Face("FadeIn", 0, 0, 1, cam, "fade");
        // Built after MenuCamera, this camera ends up as clickCamera, though being untagged it is
        // not the main camera.
        menu.UICamera = Camera("UICamera", new Vector3(0, 0, -5), Quaternion.identity, false);
        menu.logo = Face("logo", 0, 2.5f, 0, null, "logo");
        menu.logo.AddComponent<Animation>();
        menu.logo.AddComponent<AudioSource>();
        menu.playButton = Button("buttonPlay", -3, 0);
        menu.optionsButton = Button("buttonOptions", -3, -1.5f);
        menu.gameCenterButton = Button("buttonGameCenter", -3, -3);
        var options = menu.optionsMenu = Face("optionsMenu", 3, 1, 0.5f, null, "optionsMenu");
        // Positions count from the options panel, so buttonVibrationOn lands at world (2.4, 2.5,
        // 0.5).
        Button("buttonVibrationOn", -0.6f, 1.5f, options);
        Button("buttonVibrationOff", 0.6f, 1.5f, options);
        Button("buttonCountdownOn", -0.6f, 0.5f, options);
        Button("buttonCountdownOff", 0.6f, 0.5f, options);
        Button("buttonOK", 0, -2.2f, options);
        Box(Face("Gloves", 0, -1, -0.5f, options, "gloves"), 0.8f, 1, 0.1f);
        // Hides the panel with all six of its children, so Show and Find miss them until a script
        // shows the panel again.
        options.SetActiveRecursively(false);
        menu.music = Go("music").AddComponent<AudioSource>();
    }

    /// <summary>The ball game's play screen: score, balls, pause, countdown and the world best.</summary>
    static void BallGame()
    {
        var cam = Camera("Camera", new Vector3(0, 0, -5), Quaternion.identity, true);
        cam.gameObject.AddComponent<CameraShake>();
        var touch = cam.gameObject.AddComponent<UITouchControls>();
        touch.rayCamera = cam;

        var post = Go("postscore").AddComponent<postscore>();
        // Root locates the stubs folder, so the world best that postscore fetches in Start comes
        // from a local file through a file: URI.
        post.worldBestURL = new Uri(Path.Combine(Root(), "stubs", "worldbest.txt")).AbsoluteUri;
        var score = Text("BBScore", -4, 3.5f, 0).gameObject.AddComponent<ScoreController>();
        score.scoreMultiplier = 2;
        score.gainedScoreText = Text("gainedScore", -4, 3, 0);
        score._postScore = post;
        Text("bestNIK", 2, 3.5f, 0).gameObject.AddComponent<BestNIKController>()._postScore = post;
        Text("bestScore", 2, 3, 0).gameObject.AddComponent<BestScoreController>()._postScore = post;

        var balls = Go("UIBallController").AddComponent<UIBallController>();
        balls.ballsUI = Face("balls", -4, -3.5f, 0);
        balls.ballTextures = Texs("balls", 6);
        balls.gameOverMenu = Face("gameOverMenu", 0, 0, 1, null, "gameOver");
        balls.gameOverMenu.SetActiveRecursively(false);

        // The pause button stands outside pauseMenu, so it stays visible while that menu and its
        // three buttons are hidden.
        Button("PauseButton", 5.5f, 3.5f);
        var pause = touch.pauseMenu = Face("pauseMenu", 0, 0, 1, null, "pauseMenu");
        Button("ResumeButton", 0, 1, pause);
        Button("RestartButton", 0, 0, pause);
        Button("MenuButton", 0, -1, pause);
        pause.SetActiveRecursively(false);

        var countdown = Face("Countdown", 0, 0, 2).AddComponent<CountdownMethods>();
        countdown.countdownTextures = Texs("countdown", 4);
        var shooter = Go("Shooter").AddComponent<Animation>();
        shooter["animShooter"].time = 0; // its one clip, which Play() starts
        countdown.shooterAnimation = shooter;
    }

    /// <summary>The checkout's root, where stubs/ stands.</summary>
    static string Root()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
        return dir.FullName;
    }
}
