// The scenes, built in code: just the objects, components and field values the game's scripts look up
// or are given by a scene.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    // The secret ids of each world (from GameManagerScript.checkAndAwardAchievements), in world order.
    static readonly string[][] secrets = {
        new[] { "GUNPART2", "GOLDENPURSE", "GOLDPHONE", "PINKCD", "COLAGLASS" },
        new[] { "GUNPART3", "HUNGRYSAMURAI", "GRAVES", "GOLDENKATANA", "PEARLDAGGER" },
        new[] { "GUNPART4", "FORESTGUY", "GOLDENBOMBER", "HIDDENGUN", "BIRDSNEST" },
        new[] { "GUNPART5", "SWAMPBUDDY", "DRINK", "RITUALDETAILS", "RITUAL" },
        new[] { "PLANETSHRINE", "HIDEOUT", "TICKET" },
    };

    public static void RegisterAll()
    {
        if (GameManagerScript.worldLevelHashtable == null) GameManagerScript.initialize();
        Engine.RegisterScene("mainmenu", MainMenu);
        Engine.RegisterScene("credits", () => { });
        for (int w = 0; w < 5; w++)
        {
            string first = GameManagerScript.worldLevelHashtable[GameManagerScript.getWorldFromWorldIndex(w)][0];
            Engine.RegisterScene("world" + (w + 1) + "Intro", () => Obj("Intro").AddComponent<IntroScript>().level = first);
            foreach (string level in GameManagerScript.worldLevelHashtable[GameManagerScript.getWorldFromWorldIndex(w)])
                Engine.RegisterScene(level, Level);
        }
    }

    // ---- helpers ----
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Box(string name, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1, int layer = 0, bool trigger = false)
    {
        var g = Obj(name, null, x, y, z);
        g.transform.localScale = new Vector3(sx, sy, sz);
        g.layer = layer;
        g.AddComponent<BoxCollider>().isTrigger = trigger;
        return g;
    }

    static AudioClip Clip(string name) { return (AudioClip)Resources.Load(name, typeof(AudioClip)); }
    static AudioClip[] Clips(string name, int n) { var a = new AudioClip[n]; for (int i = 0; i < n; i++) a[i] = Clip(name + i); return a; }
    static TextMesh Mesh(string name, Transform parent) { return Obj(name, parent).AddComponent<TextMesh>(); }
    static Text Label(string name, Transform parent) { return Obj(name, parent).AddComponent<Text>(); }

    static ScorecardScript Scorecard(string name, Transform parent)
    {
        var g = Obj(name, parent);
        foreach (string c in new[] { "CheckNormal", "CheckHard", "CheckSpecial" }) Obj(c, g.transform).AddComponent<MeshRenderer>();
        Mesh("Timer", g.transform);
        Mesh("WR", g.transform);
        return g.AddComponent<ScorecardScript>();
    }

    // A menu button under its menu, laid out downwards, wired as a scene's listener would be.
    static Button Btn(string name, GameObject menu, UnityAction click)
    {
        var b = Obj(name, menu.transform, 0, -menu.transform.childCount).AddComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    static Slider Sld(string name, GameObject menu, float max, UnityAction changed)
    {
        var s = Obj(name, menu.transform, 0, -menu.transform.childCount).AddComponent<Slider>();
        s.maxValue = max;
        s.onValueChanged.AddListener(v => changed());
        return s;
    }

    // ---- main menu ----
    static void MainMenu()
    {
        if (MyStandaloneInputModule.keyMap == null) MyStandaloneInputModule.Initialize();

        // The game manager comes first in every load; its own Awake keeps only the first one.
        var gm = Obj("GameManager");
        gm.AddComponent<GameManagerScript>();
        gm.AddComponent<SteamManager>();
        var music = Obj("GameMusic", gm.transform);
        music.AddComponent<AudioSource>();
        music.AddComponent<GameMusicScript>().musicFiles = Clips("music", 6);

        // World menu and one menu per world, items along x.
        var worldMenu = Obj("WorldMenu");
        for (int w = 0; w < 5; w++) Obj(GameManagerScript.getWorldFromWorldIndex(w), worldMenu.transform, 3 * w);
        worldMenu.AddComponent<MenuScript>();
        for (int w = 0; w < 5; w++)
        {
            var world = Obj("World" + (w + 1), null, 0, 10 * (w + 1));
            string[] levels = GameManagerScript.worldLevelHashtable[GameManagerScript.getWorldFromWorldIndex(w)];
            for (int i = 0; i < levels.Length; i++) Obj(levels[i], world.transform, 3 * i);
            world.AddComponent<MenuScript>().secrets = secrets[w];
        }

        var monitor = Obj("ModeMonitor");
        for (int j = 1; j <= 6; j++)
        {
            Obj("star" + j, monitor.transform, j).AddComponent<MeshRenderer>();
            Obj("star" + j + "Dark", monitor.transform, j).AddComponent<MeshRenderer>();
        }
        var lb = Obj("menuLB");
        var particles = Obj("unlockedParticles").AddComponent<ParticleEmitter>();

        var screen = Obj("ScreenUI");
        var hints = new Transform[6];
        string[] hintNames = { "cntMov", "cntSel", "cntBck", "keyMov", "keySel", "keyBck" };
        for (int i = 0; i < 6; i++)
        {
            var hint = Obj(hintNames[i], screen.transform);
            hint.AddComponent<EnableOnPlatform>().platforms = i < 3 ? new[] { WorkingPlatform.FIRETV } : new[] { WorkingPlatform.PC, WorkingPlatform.Steam };
            hints[i] = hint.transform;
        }
        var ui = screen.AddComponent<ScreenUIScript>();
        ui.cntMov = hints[0]; ui.cntSel = hints[1]; ui.cntBck = hints[2];
        ui.keyMov = hints[3]; ui.keySel = hints[4]; ui.keyBck = hints[5];
        ui.text1 = Obj("Text1", screen.transform).AddComponent<GUIText>();
        ui.text2 = Obj("Text2", screen.transform).AddComponent<GUIText>();
        ui.text3 = Obj("Text3", screen.transform).AddComponent<GUIText>();
        ui.TransStrip = Obj("TransStrip", screen.transform).AddComponent<GUITexture>();

        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var mm = cam.AddComponent<MainMenuScript>();
        mm.menuLB = lb.transform;
        mm.leaderboardText = Mesh("leaderboardText", lb.transform);
        mm.leaderboardData = Mesh("leaderboardData", lb.transform);
        mm.leaderboardName = Mesh("leaderboardName", lb.transform);
        mm.unlockedParticles = particles;
        mm.ModeMonitor = monitor;
        mm.LevelText = Mesh("LevelText", monitor.transform);
        mm.Scorecard = Scorecard("Scorecard", monitor.transform);
        mm.wcsScorecard = Scorecard("WorldScorecard", null);
        mm.ProgressIndicator = Mesh("ProgressIndicator", null);
        mm.ScreenUI = ui;
        mm.OptionsMenu = OptionsUI();

        var es = Obj("EventSystem");
        es.AddComponent<EventSystem>();
        es.AddComponent<MyStandaloneInputModule>();
    }

    static OptionsUIScript OptionsUI()
    {
        var root = Obj("OptionsUI");
        var o = root.AddComponent<OptionsUIScript>();
        o.bgimage = Obj("Background", root.transform).AddComponent<Image>();

        var m = o.optionsMenu = Obj("OptionsMenu", root.transform);
        Btn("Video", m, () => o.switchToMenu("video"));
        Btn("Game", m, () => o.switchToMenu("game"));
        Btn("Controls", m, () => o.switchToMenu("controls"));
        Btn("Credits", m, () => o.switchToMenu("credits"));
        o.exitText = Label("exitText", Btn("Exit", m, o.attemptExit).transform);

        m = o.videoMenu = Obj("VideoMenu", root.transform);
        o.windowedText = Label("windowedText", Btn("Windowed", m, o.toggleWindowedMode).transform);
        o.resolutionSlider = Sld("Resolution", m, 3, o.changeResolution);
        o.resolutionText = Label("resolutionText", Btn("SetRes", m, o.setRes).transform);
        o.vsyncText = Label("vsyncText", Btn("VSync", m, o.toggleVSYNC).transform);
        o.aaText = Label("aaText", Btn("AntiAliasing", m, o.toggleAA).transform);
        o.framelimitText = Label("framelimitText", Btn("FrameLimit", m, () => o.toggleFrameLimiter(1)).transform);

        m = o.gameMenu = Obj("GameMenu", root.transform);
        o.senseiSlider = Sld("Sensitivity", m, 100, o.changeSensitivity);
        o.senseiText = Label("senseiText", o.senseiSlider.transform);
        o.invertText = Label("invertText", Btn("InvertY", m, o.toggleYLook).transform);
        o.musicSlider = Sld("Music", m, 1, o.changeMusicSlider);
        o.musicText = Label("musicText", o.musicSlider.transform);
        Btn("Mute", m, o.toggleMute);
        o.sfxText = Label("sfxText", Btn("SFX", m, o.toggleSFX).transform);
        o.timerDisplayText = Label("timerDisplayText", Btn("TimerDisplay", m, o.toggleTimerDisplay).transform);
        o.readyPauseText = Label("readyPauseText", Btn("ReadyPause", m, o.toggleReadyPause).transform);

        m = o.controlsMenu = Obj("ControlsMenu", root.transform);
        o.cuntconfigText = Label("cuntconfigText", Btn("Controller", m, o.toggleX360Controller).transform);
        o.rebindKeysButton = Btn("RebindKeys", m, () => o.switchToMenu("rebind"));
        o.resetKeysButton = Btn("ResetKeys", m, o.resetKeysToDefault);

        m = o.rebindMenu = Obj("RebindMenu", root.transform);
        foreach (string key in MyStandaloneInputModule.keyMap.Keys)
        {
            string k = key;
            Label("customKey" + k, Btn("Rebind" + k, m, () => o.beginRebind(k)).transform);
        }
        o.rebindMessageText = Label("rebindMessageText", m.transform);

        o.creditsMenu = Obj("CreditsMenu", root.transform);
        return o;
    }

    // ---- a level (the same for every level name) ----
    // The player (a 1x1x1 box walking 6 units/s, eyes 0.4 above its centre) spawns at (0, 0.5, 0) facing +z. The floor
    // "Floor" (layer 11) spans x -20..20, z -10..30 with its top at y = 0; walking back 11 units drops off it, and below
    // y = -20 the level fails. Finishing within 4 s earns the hard mark, within 2 s the special one. Boxes are 1x1x1 unless
    // sized, solid unless a trigger; triggers are on layer 9. Walls block sight and shots, not walking.
    //   ahead:  exit "Exit" (tag end) (0, 1, 10) 2x2x1: walking straight ahead reaches it in about 1.4 s.
    //   left, in front of the wall: forest dude "ForestDude" (-2, 0.5, 2) (stand at (-2, 0.5, 2) and jump to land on it);
    //           dude "Dude" (-2, 0.5, 6) (the auto-aim's pick from the spawn); red acid "RedAcid" (-2, 0.5, 9);
    //           object placer "ObjectPlacer" (-2, 2, -4) 3x1x3 over the floor, placing copies of "Grass" (-2, 0, -4).
    //   left wall "Wall" (-5, 2, 10) 1x4x30; behind it (x < -5.5) three rooms split by walls "WallA" (-12, 2, 8) and
    //           "WallB" (-12, 2, 16), 13x4x1: turret "Turret" (-7, 0.5, 3); friendly turret "FriendlyTurret" (-9, 0.5, 6)
    //           (killing it fails the level; shoot it from (-6, 0.5, 6) facing -x); drone "Drone" (-7, 3, 12) carrying the
    //           homing turret "DroneTurret" (-7, 2, 12); one-shot "OneShot" (-7, 1, 20) (fires 0.5 s after it sees the player).
    //           Turrets hold fire within 5 units, so stepping through the wall next to one (e.g. to (-6, 0.5, 3)) is safe.
    //   right:  portal "PortalA" (3, 1, 2) -> "PortalB" (3, 1, -4) and back (from (3, 0.5, -2) facing +z, your own shot
    //           comes out of PortalB behind you); good dude "GoodDude" (2, 0.5, 6); ninja "Ninja" (4, 0.5, 8);
    //           ritual zone "Ritual" (6, 1, 6) 3x2x3 revealing "RitualReveal" (6, 3, 6); music-off trigger "MusicOff"
    //           (6, 1, 0) 2x2x2; end-game trigger "EndGame" (10, 1, 0) 2x2x2; wall "WallRight" (12, 2, 10) 1x4x30 hiding
    //           the moving acid "MovingAcid" (15, 0.5, 10) (jets at the player in sight; its child "Acid" kills on touch).
    static void Level()
    {
        // Player
        var player = Obj("Player", null, 0, 0.5f, 0);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<CharacterMotor>();
        var input = player.AddComponent<FPSInputController>();
        input.snapTargetCircle = Obj("SnapTarget").transform;
        input.snapTargetCircle.gameObject.AddComponent<MeshRenderer>();
        player.AddComponent<MouseLook>().axes = RotaionAxes.MouseX;
        var cam = Obj("Main Camera", player.transform, 0, 0.4f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<MouseLook>().axes = RotaionAxes.MouseY;
        var gun = Obj("Gun", cam.transform);
        gun.AddComponent<Gun>().muzzle = Obj("Muzzle", gun.transform, 0, 0, 1).transform;
        Obj("Head", player.transform, 0, 0.4f, 0);

        // Level manager, its templates, cameras and texts
        var lm = Obj("LevelManager").AddComponent<LevelManagerScript>();
        lm.fallHeight = -20; lm.ceiling = 40; lm.hardTime = 4; lm.specialTime = 2;
        var bullet = Box("Bullet", 0, 0, 0, 0.2f, 0.2f, 0.2f, 10);
        bullet.tag = "bullet";
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<MeshRenderer>();
        bullet.AddComponent<Bullet>().aimable = bullet.AddComponent<AimableScript>();
        bullet.SetActive(false);
        lm.bulletPrefab = bullet;
        lm.hitMarkerPrefab = Effect("HitMarker", 0.3f, 1);
        lm.defeatPrefab = Effect("Defeat", 0.5f, 3);
        var look = Obj("LookAheadCamera", null, 0, 10, -10);
        look.tag = "MainCamera";
        look.AddComponent<Camera>();
        look.AddComponent<CharacterController>();
        look.AddComponent<FlycamControllerScript>();
        look.SetActive(false);
        lm.lookAheadCamera = look;
        var white = Obj("Whiteness");
        white.AddComponent<MeshRenderer>();
        lm.whitenessEffect = white.AddComponent<FFScript>();
        lm.messageText = Obj("MessageText").AddComponent<GUIText>();
        lm.timerText = Obj("TimerText").AddComponent<GUIText>();

        // Ground, exit, wall
        Box("Floor", 0, -0.5f, 10, 40, 1, 40, 11);
        Box("Exit", 0, 1, 10, 2, 2, 1, 9, true).tag = "end";
        Box("Wall", -5, 2, 10, 1, 4, 30);
        Box("WallRight", 12, 2, 10, 1, 4, 30);

        // Behind the walls
        Box("WallA", -12, 2, 8, 13, 4, 1);
        Box("WallB", -12, 2, 16, 13, 4, 1);
        Turret(Box("Turret", -7, 0.5f, 3));
        Turret(Box("FriendlyTurret", -9, 0.5f, 6)).friendly = true;
        var drone = Box("Drone", -7, 3, 12);
        drone.AddComponent<DroneScript>();
        var dt = Obj("DroneTurret", drone.transform, 0, -1, 0);
        dt.AddComponent<BoxCollider>();
        Turret(dt).homing = true;
        var one = Obj("OneShot", null, -7, 1, 20);
        one.AddComponent<MeshRenderer>();
        one.AddComponent<OneShotScript>().timeout = 0.5f;
        var moving = Obj("MovingAcid", null, 15, 0.5f, 10);
        moving.AddComponent<CharacterController>();
        var ms = moving.AddComponent<MovingRedAcidScript>();
        ms.onSight = true;
        ms.velocity = new Vector3(4, 4, 4);
        var acid = Obj("Acid", moving.transform);
        acid.AddComponent<BoxCollider>();
        acid.AddComponent<AudioSource>().clip = Clip("sizzle");
        acid.AddComponent<RedAcidScript>();

        // Left, in front of the wall
        var dude = Box("Dude", -2, 0.5f, 6);
        dude.AddComponent<AudioSource>().clip = Clip("hurt");
        dude.AddComponent<DudeGuyScript>().aimable = dude.AddComponent<AimableScript>();
        var forest = Box("ForestDude", -2, 0.5f, 2);
        forest.AddComponent<AudioSource>();
        forest.AddComponent<ForestDudeScript>().hurtSounds = Clips("hurt", 2);
        var red = Box("RedAcid", -2, 0.5f, 9);
        red.AddComponent<AudioSource>().clip = Clip("sizzle");
        red.AddComponent<RedAcidScript>();
        var grass = Obj("Grass", null, -2, 0, -4);
        grass.AddComponent<MeshRenderer>();
        var placer = Obj("ObjectPlacer", null, -2, 2, -4);
        placer.transform.localScale = new Vector3(3, 1, 3);
        var op = placer.AddComponent<ObjectPlacerScript>();
        op.@object = grass;
        op.spacing = 1;

        // Right
        var a = Portal("PortalA", 3, 2);
        var b = Portal("PortalB", 3, -4);
        a.linkPortal = b;
        b.linkPortal = a;
        var good = Box("GoodDude", 2, 0.5f, 6);
        good.AddComponent<AudioSource>();
        good.AddComponent<GoodDudeScript>().hurtSound = Clip("hurt");
        var ninja = Box("Ninja", 4, 0.5f, 8);
        ninja.AddComponent<NinjaDudeScript>().aimable = ninja.AddComponent<AimableScript>();
        var ritual = Box("Ritual", 6, 1, 6, 3, 2, 3, 9, true);
        ritual.AddComponent<AudioSource>().clip = Clip("ritual");
        var reveal = Obj("RitualReveal", null, 6, 3, 6);
        reveal.AddComponent<MeshRenderer>();
        ritual.AddComponent<RitualScript>().revalables = new[] { reveal };
        Box("MusicOff", 6, 1, 0, 2, 2, 2, 9, true).AddComponent<MiscScript>().musicOff = true;
        Box("EndGame", 10, 1, 0, 2, 2, 2, 9, true).AddComponent<MiscScript>().endGame = true;
    }

    static GameObject Effect(string name, float life, float scaleTo)
    {
        var g = Obj(name);
        g.AddComponent<MeshRenderer>();
        var e = g.AddComponent<ExplosionScript>();
        e.life = life;
        e.scaleTo = scaleTo;
        g.SetActive(false);
        return g;
    }

    static DudeTurretScript Turret(GameObject g)
    {
        g.AddComponent<AudioSource>();
        g.AddComponent<Light>();
        var t = g.AddComponent<DudeTurretScript>();
        t.aimable = g.AddComponent<AimableScript>();
        t.hurtSounds = Clips("hurt", 2);
        t.proximityDistance = 5;
        return t;
    }

    static PortalScript Portal(string name, float x, float z)
    {
        var g = Box(name, x, 1, z, 1, 2, 1, 9, true);
        g.AddComponent<AudioSource>();
        g.AddComponent<ParticleEmitter>();
        var p = g.AddComponent<PortalScript>();
        p.chewSounds = Clips("chew", 2);
        p.playerTPSound = Clip("teleport");
        return p;
    }
}

// Stands in for a world's intro cut scene: it starts the world's first level.
public class IntroScript : MonoBehaviour
{
    public string level;
    void Start() { GameManagerScript.loadLevel(level); }
}
