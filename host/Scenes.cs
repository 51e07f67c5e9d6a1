// Builds the game's three scenes in code, as the Unity editor would have saved them: only the objects that the
// scripts use (by field, Find or FindWithTag), the field values that they read, and blank placeholder art
// (named empty textures, audio clips and animation states).
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Host loads this name first, and Build maps each of the three names to its builder.
    /// </summary>
    public const string First = "start";
    /// <summary>
    /// Layer numbers that Box writes to go.layer. BuildSmash turns them into masks as 1 &lt;&lt;
    /// layer, so Proxy 8 gives 256 and Bull 12 gives 4096.
    /// </summary>
    public const int Proxy = 8, Runner = 9, Barrier = 10, Track = 11, Bull = 12, Ambulance = 13;
    /// <summary>
    /// A straight's floor is 2 × 0.8888 = 1.7776 wide. Walls sit at LaneEdge + 0.05 = 0.75 from the
    /// middle, so a 0.1-thick wall spans 0.7 to 0.8 and stays inside the floor.
    /// </summary>
    const float RoadHalfWidth = 0.8888f, LaneEdge = 0.7f;

    public static void Build(string level)
    {
        switch (level)
        {
            case First: BuildStart(); break;
            case "menu": BuildMenu(); break;
            case "smash": BuildSmash(); break;
            // Engine.Load has already killed the old scene's objects when this runs, so an unknown
            // name leaves only the objects kept on load.
            default: Debug.LogError($"Level '{level}' couldn't be loaded"); break;
        }
    }

    // ---- placeholders and helpers ----
    static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };
    /// <summary>
    /// Names count from 0: Texs("bull", 3) gives bull0, bull1 and bull2.
    /// </summary>
    static Texture2D[] Texs(string name, int n) => Enumerable.Range(0, n).Select(i => Tex(name + i)).ToArray();
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static AudioClip[] Clips(string name, int n) => Enumerable.Range(0, n).Select(i => Clip(name + i)).ToArray();

    /// <summary>
    /// SetParent with false keeps the child's local values, so x, y and z are offsets from the
    /// parent. With no parent they are world positions.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    /// <summary>
    /// Puts a GUITexture on a root object. x and y are fractions of the screen, which GetScreenRect
    /// scales by 1024 × 768 before adding pixelInset.
    /// </summary>
    static GameObject Picture(string name, string texture, float x = 0, float y = 0, Rect inset = default)
    {
        var go = Obj(name, null, x, y);
        var g = Add<GUITexture>(go);
        g.texture = Tex(texture);
        g.pixelInset = inset;
        return go;
    }

    /// <summary>
    /// Places a GUIText the same way. With the default empty text, Host prints nothing for it until
    /// a script sets some.
    /// </summary>
    static GameObject Text(string name, float x, float y, string text = "", Vector2 offset = default)
    {
        var go = Obj(name, null, x, y);
        var t = Add<GUIText>(go);
        t.text = text;
        t.pixelOffset = offset;
        return go;
    }

    /// <summary>
    /// Each named state gets its own clip. The default clip is a new clip named after the first
    /// state, so Play() with no name plays that state by its name. An empty state list fails at
    /// states[0].
    /// </summary>
    static Animation Anim(GameObject go, params string[] states)
    {
        var a = Add<Animation>(go);
        foreach (var s in states) a.AddClip(new AnimationClip { name = s }, s);
        a.clip = new AnimationClip { name = states[0] };
        return a;
    }

    /// <summary>
    /// The layer is set on the whole object because Physics.Raycast filters by the object's layer,
    /// not by the collider.
    /// </summary>
    static BoxCollider Box(GameObject go, int layer, Vector3 center, Vector3 size)
    {
        go.layer = layer;
        var b = Add<BoxCollider>(go);
        b.center = center;
        b.size = size;
        return b;
    }

    /// <summary>
    /// Plays only when a clip is given; without one, the AudioSource stays silent.
    /// </summary>
    static GameObject Sound(string name, string clip = null)
    {
        var go = Obj(name);
        var a = Add<AudioSource>(go);
        if (clip != null) { a.clip = Clip(clip); a.Play(); }
        return go;
    }

    static GameObject Fader()
    {
        var go = Picture("fader", "black");
        // The fader starts as opaque black (alpha 1).
        Add<faderScript>(go).guiTexture.color = new Color(0, 0, 0, 1);
        return go;
    }

    // ---- the first scene ----
    static void BuildStart()
    {
        // SOC gets startUpScript and highscoreScript here. The menu and game scenes look it up
        // with GameObject.Find instead of building it, so they depend on it still being in the
        // scene after a load.
        var adMob = Obj("adMob");
        Add<AdStandIn>(adMob);
        var soc = Obj("SOC");
        Add<startUpScript>(soc).adMob = adMob;
        // highscoreScript's gameCam is SOC itself.
        Add<highscoreScript>(soc).gameCam = soc;
        Add<AdStandIn>(soc);
    }

    // ---- the menu ----
    static void BuildMenu()
    {
        var soc = GameObject.Find("SOC");
        var cam = Obj("menuCam");
        Add<Camera>(cam);
        var menu = Obj("menu");
        Add<AudioSource>(menu);
        var m = Add<menuScript>(menu);
        // m.cam is read through the camera property, so the Add<Camera> above must come first.
        m.cam = cam.camera;
        m.gameCam = soc;
        m.soc = soc;
        m.fader = Fader();
        m.logo = Picture("logo", "logo");
        m.logoText = Picture("logoText", "logoText");
        m.playButton = Picture("playButton", "playButton_en");
        m.playButton2 = Picture("playButton2", "starModeButton_en");
        m.playButtonTxt = Tex("starModeButton_es");
        m.playBtex = new[] { Tex("playButton_en"), Tex("playButton_es") };
        m.bullSelect = Picture("bullSelect", "bull0");
        m.bullTypes = Texs("bull", 3);
        m.bullUnlock = new[] { Tex("bullUnlock1"), Tex("bullUnlock2") };
        m.stores = new[] { Picture("store0", "store0"), Picture("store1", "store1") };
        m.licensedLogo = Picture("licensedLogo", "licensedLogo");
        m.leader = Picture("leader", "leaderboard");
        m.bar = Picture("bar", "statBar", 0, 0.1f, new Rect(-36, 0, 0, 0));
        m.statGos = new[] { Text("distance", 0.5f, 0.22f), Text("stats", 0.5f, 0.1f) };
        m.copyright = Text("copyright", 0.5f, 0.03f);
        m.star = Picture("star", "achievements");
        m.helpButton = Picture("helpButton", "help");
        m.helpBox = Picture("helpBox", "helpText_en", 0, 0, new Rect(0, 192, 0, 0));
        m.helpText = new[] { Tex("helpText_en"), Tex("helpText_es") };
        m.quitb = Tex("quit");
        m.advert = Picture("advert", "advert");
        m.sounds = new[] { Clip("unlock") };
        // Nine default Rects, all zero.
        m.rects = new Rect[9];
        // The English and Spanish tables line up entry by entry, so an entry added to one needs
        // its counterpart at the same index in the other.
        m.eng = new[] { "New best distance!", "best ", "top score ", "last ", "", "Tip: hold an arrow key to take a corner" };
        m.esp = new[] { "¡Nueva mejor distancia!", "mejor ", "récord ", "última ", "", "Consejo: mantén una flecha para girar en la esquina" };
    }

    // ---- the game ----
    static GameObject Straight()
    {
        var road = Obj("road");
        // The floor's top is at −0.1 + 0.09 = −0.01, and it runs 6 long, from z −3 to 3.
        Box(Obj("floor", road), Proxy, new Vector3(0, -0.1f, 0), new Vector3(2 * RoadHalfWidth, 0.18f, 6));
        Box(Obj("edge", road, LaneEdge + 0.05f), Proxy, new Vector3(0, 0.2f, 0), new Vector3(0.1f, 0.6f, 6));
        // The Track-layer crossing sits at z −2.95 and is 0.1 thick, so it spans −3.0 to −2.9 at
        // the near end of the straight.
        Box(Obj("crossing", road, 0, 0, -2.95f), Track, new Vector3(0, 0.2f, 0), new Vector3(2 * RoadHalfWidth, 0.6f, 0.1f));
        // Prefab recurses, so the road and its three children all become templates, and none is in
        // the scene until copied.
        return Engine.Prefab(road);
    }

    // A corner's root is turned to the new direction by setupScript; its outer wall, straight ahead of a bull
    // coming in, shares that rotation, so a turn takes the wall's rotation and going straight on crashes.
    static GameObject Corner(string name, int side)
    {
        var corner = Obj(name);
        // The corner's floor is a 1.7776 square. The wall sits at side × 0.75, so leftCorner (side
        // 1) has it at x +0.75 and rightCorner (side −1) at x −0.75.
        Box(Obj("corner", corner), Proxy, new Vector3(0, -0.1f, 0), new Vector3(2 * RoadHalfWidth, 0.18f, 2 * RoadHalfWidth));
        Box(Obj("wall", corner, side * (LaneEdge + 0.05f)), Proxy, new Vector3(0, 0.2f, 0), new Vector3(0.1f, 0.6f, 2 * RoadHalfWidth));
        return Engine.Prefab(corner);
    }

    static GameObject RunnerPrefab(string name, params string[] states)
    {
        var man = Obj(name);
        Add<manHookScript>(man);
        Add<AudioSource>(man);
        // The box goes on the runner's root, so the Runner layer, the collider and the animations
        // all sit on one object.
        Box(man, Runner, new Vector3(0, 0.3f, 0), new Vector3(0.2f, 0.6f, 0.2f));
        Anim(man, states);
        return Engine.Prefab(man);
    }

    /// <summary>
    /// RunnerStates("man") gives man_run, man_hit1, man_lookLeft, man_lookRight and man_jump, so
    /// Anim's default clip is the run.
    /// </summary>
    static string[] RunnerStates(string sex) => new[] { "run", "hit1", "lookLeft", "lookRight", "jump" }.Select(s => sex + "_" + s).ToArray();

    static GameObject Banner(string name)
    {
        var b = Obj(name);
        Add<Renderer>(b).material.mainTexture = Tex(name);
        return Engine.Prefab(b);
    }

    static void BuildSmash()
    {
        var soc = GameObject.Find("SOC");
        var fader = Fader();
        // Masks built from the layer constants: proxy 256, runner 512, barrier 1024, track 2048,
        // bull 4096.
        LayerMask proxy = 1 << Proxy, runner = 1 << Runner, barrier = 1 << Barrier, track = 1 << Track, bullMask = 1 << Bull;

        // the bull and the player that steers it
        var bull = Obj("bull", null, 0, 0.05f, -2.7f);
        // The bull's 0.6-long box, centred on its position at z −2.7, spans z −3.0 to −2.4, short
        // of the doors at z −2.2.
        Add<AudioSource>(bull);
        Anim(bull, "bull_run", "bull_charge", "bull_stop", "bull_toss1", "bull_tired", "bull_win");
        Box(bull, Bull, new Vector3(0, 0.15f, 0), new Vector3(0.3f, 0.3f, 0.6f));
        var bullModel = Obj("bullModel", bull);
        Add<Renderer>(bullModel);
        // Both fireworks are children of the bull, so they move with it. The array holds their
        // ParticleSystems.
        var fireWorks = new[] { Obj("fireWork0", bull), Obj("fireWork1", bull) }.Select(Add<ParticleSystem>).ToArray();

        var player = Obj("player");
        // Tags on the player, setup and main camera let scripts find them by tag.
        player.tag = "Player";
        Add<AudioSource>(player);
        var ps = Add<playerScript>(player);
        Add<swipeScript>(player).playerGo = player;

        var setup = Obj("setup");
        setup.tag = "setup";
        var ss = Add<setupScript>(setup);

        var camTarget = Obj("camTarget");
        var gameCamera = Obj("Main Camera");
        gameCamera.tag = "MainCamera";
        Add<Camera>(gameCamera);
        var cs = Add<cameraScript>(gameCamera);
        cs.target = player;
        cs.transformer = camTarget;

        var starCam = Obj("starCam");
        Add<Camera>(starCam);
        var cutSceneCam = Obj("cutSceneCam");
        // The cut-scene camera starts disabled.
        Add<Camera>(cutSceneCam).enabled = false;

        var music = Obj("musicPlayer");
        Add<AudioSource>(music);
        var ms = Add<musicScript>(music);
        ms.setup = setup;
        ms.music = Clips("music", 2);

        var doors = Obj("doors", null, 0, 0, -2.2f);
        Anim(doors, "Default LW Animation");
        Add<Renderer>(Obj("doorLeft", doors));
        Add<Renderer>(Obj("doorRight", doors));

        var help = Text("help", 0.5f, 0.6f);
        // While disabled, the help text is skipped by Host's printing until a script enables it.
        help.guiText.enabled = false;

        ps.gameState = "gameStart";
        ps.setup = setup;
        ps.bull = bull;
        ps.bullModel = bullModel;
        ps.bullTextures = Texs("bullSkin", 3);
        ps.doors = doors;
        // crack, hat, the power-ups, manShadow and pointer are prefabs with a name and nothing
        // else.
        ps.crack = Engine.Prefab(Obj("crack"));
        ps.gameCamera = gameCamera;
        ps.cutSceneCamera = cutSceneCam.camera;
        ps.playerLight = new[] { Obj("dayLight"), Obj("crashLight") };
        foreach (var l in ps.playerLight) Add<Light>(l);
        ps.musicPlayer = music;
        ps.proxyMask = proxy;
        ps.runnerMask = runner;
        ps.barrierMask = barrier;
        ps.trackMask = track;
        ps.growls = Clips("growl", 2);
        ps.sounds = Clips("bullSound", 8);
        ps.soundFX = Sound("soundFX");
        ps.toss = Clips("toss", 2);
        ps.crashSound = Clip("crash");
        ps.arrow = Picture("arrow", "arrowRight", 0, 0, new Rect(12, 300, 64, 64));
        ps.dirs = new Texture[] { Tex("arrowLeft"), Tex("arrowRight") };
        ps.bullRay = Obj("bullRay");
        ps.hat = Engine.Prefab(Obj("hat"));
        ps.fader = fader;
        ps.fireWorks = fireWorks;
        ps.ambient = Sound("ambient", "crowd");
        ps.help = help.guiText;
        // Plays from the scene's start; no field refers to it.
        Sound("vacaSong", "smashSong");

        // the street
        var man = RunnerPrefab("man", RunnerStates("man"));
        // Eight stars, Rival 1 to Rival 8. Each has the five man_ states followed by eight more,
        // 13 in all, with man_run as the default clip.
        var stars = Enumerable.Range(1, 8).Select(i => RunnerPrefab("Rival " + i,
            RunnerStates("man").Concat(new[] { "rajoyRun", "pedroIntro", "lotus", "albertIntro", "tossed", "escape", "man_clap", "man_clap2" }).ToArray())).ToArray();
        var manP = Obj("runner");
        Add<AudioSource>(manP);
        var mans = Add<manScript>(manP);
        // Index 0 is the man and index 1 the woman, each a separate runner prefab.
        mans.manPrefab = new[] { man, RunnerPrefab("woman", RunnerStates("woman")) };
        mans.starPrefab = stars;
        mans.proxyMask = proxy;
        mans.runnerMask = runner;
        mans.barrierMask = barrier;
        mans.sounds = Clips("scream", 9);
        mans.pups = new[] { Engine.Prefab(Obj("rocket")), Engine.Prefab(Obj("hatPowerUp")) };
        mans.manShadow = Engine.Prefab(Obj("manShadow"));
        mans.pointer = Engine.Prefab(Obj("pointer"));

        // The barrier's animation is on the root, and its script, sound and box are on the child
        // body. Prefab recurses, so ss.barrier makes both templates.
        var barrierRoot = Obj("barrier");
        Anim(barrierRoot, "barrier_hit");
        var barrierBody = Obj("barrierBody", barrierRoot);
        Add<AudioSource>(barrierBody);
        Add<barrierScript>(barrierBody).bash = Clip("bash");
        Box(barrierBody, Barrier, new Vector3(0, 0.2f, 0), new Vector3(0.3f, 0.6f, 0.1f));

        var ambulance = Obj("ambulance");
        var ambuBody = Obj("ambulanceBody", ambulance);
        Add<AudioSource>(ambuBody);
        var amb = Add<ambuScript>(ambuBody);
        amb.proxyMask = proxy;
        amb.barrierMask = barrier;
        amb.runnerMask = runner;
        amb.bullMask = bullMask;
        amb.smash = Clip("ambulanceSmash");
        Box(ambuBody, Ambulance, new Vector3(0, 0.2f, 0), new Vector3(0.35f, 0.4f, 0.8f));

        ss.road = new[] { Straight() };
        ss.leftCorner = new[] { Corner("leftCorner", 1) };
        ss.rightCorner = new[] { Corner("rightCorner", -1) };
        ss.barrier = Engine.Prefab(barrierRoot);
        // manP becomes a prefab only after its manScript fields are filled. When it is copied,
        // references into its own hierarchy are remapped, but the runner and star prefabs lie
        // outside it and stay shared.
        ss.manP = Engine.Prefab(manP);
        ss.sounds = Clips("street", 2);
        ss.ambulance = Engine.Prefab(ambulance);
        ss.lastBanner = Banner("lastBanner");
        ss.bestBanner = Banner("bestBanner");
        ss.banTex = new[] { Tex("lastBanner_es"), Tex("bestBanner_es") };

        // the HUD
        var gui = Obj("Gui");
        Add<AudioSource>(gui);
        var gs = Add<guiScript>(gui);
        // HUD pictures at y 1 sit on the screen's top edge, where GetScreenRect gives y = 768 plus
        // any inset.
        gs.bar = Picture("bar", "energyBar", 0, 1);
        gs.life = Picture("life", "energy", 0, 1);
        gs.player = player;
        ps.gameGui = gui;
        gs.bullIcons = new[] { Picture("bullIcon0", "tiredBull", 0, 1), Picture("bullIcon1", "frenzyBull", 0, 1) };
        gs.scoreBack = Picture("scoreBack", "scorePlate", 0, 1);
        gs.charBack = Texs("plate", 4);
        gs.distance = Text("distance", 0, 1);
        gs.info = Picture("info", "info1", 0, 1);
        gs.info2 = Tex("info2"); gs.info3 = Tex("info3"); gs.info4 = Tex("info4"); gs.info5 = Tex("info5"); gs.info6 = Tex("info6");
        gs.sounds = new[] { Clip("cheer"), Clip("smashLoop") };
        gs.message = Text("message", 0.5f, 0.5f);
        gs.pauseb = Picture("pause", "pause", 0, 1);
        gs.quitb = Picture("quit", "quit", 0, 1);
        gs.fader = fader;
        gs.dir = Picture("dir", "dir", 0, 1);
        gs.pauseTxt = new[] { Tex("pause"), Tex("play") };
        // Two default Rects, all zero.
        gs.rects = new Rect[2];
        gs.gameCam = soc;
        gs.starCam = starCam.camera;

        var smash = Picture("smash", "smashBanner", 0, 1);
        Add<smashAnim>(smash);

        // the cut scenes, set well below the street
        var intro = Obj("intro");
        Add<AudioSource>(intro);
        var its = Add<introScript>(intro);
        // At y −50 the cut-scene set is far from the street. camPod, offset (0, 0.3, −1), ends up
        // at world (0, −49.7, −1).
        its.scene = Obj("cutSceneSet", null, 0, -50, 0);
        its.shadow = Obj("shadow", its.scene, 0, 0, 0);
        its.camPod = Obj("camPod", its.scene, 0, 0.3f, -1);
        its.cutSceneCam = cutSceneCam;
        its.sounds = Clips("rivalTheme", 8);
        its.fxs = Clips("fx", 4);
        its.fader = fader;
        // These are the same man prefab and the same star array that manScript holds.
        its.man = man;
        its.stars = stars;
    }
}
