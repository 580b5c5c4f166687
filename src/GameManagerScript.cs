/*
 * Holds game-wide static state: the world and level tables, per-world progress counters, shared
 * sound clips played through one AudioSource, and player settings kept in PlayerPrefs. Awake keeps
 * a single instance alive across scene loads. Start then finds the SteamManager component, loads
 * the clips, applies saved settings, builds the tables with initialize and seeds the counters with
 * checkWorldCompletion before setting gameInitialized. Most static helpers read those tables or
 * forward to steamManager, so they depend on Start having run. Level navigation walks the current
 * world's level array and goes through loadLevel, which fades music, plays a sound and loads the
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Read by Start to choose which startup message is logged.
    /// </summary>
    [NonSerialized]
    public static bool developermode;
    [NonSerialized]
    public static WorkingPlatform workingPlatform = WorkingPlatform.Steam;
    /// <summary>
    /// Set to true by gotoNextLevel when play moves past the last level of a world, just before the
    /// main menu scene is loaded.
    /// </summary>
    [NonSerialized]
    public static bool toWorldMenu = true;
    /// <summary>
    /// Recorded by loadLevel. The per-level data and time lookups use Application.loadedLevelName
    /// instead.
    /// </summary>
    [NonSerialized]
    public static string currentLevelName;
    /// <summary>
    /// Cleared at the start of each checkWorldCompletion pass. It ends up holding the world whose
    /// completion bits changed, or the next world once a world reaches its progress threshold. It
    /// stays empty when nothing changed.
    /// </summary>
    [NonSerialized]
    public static string celebrateWorld;
    [NonSerialized]
    public static bool gameInitialized;
    /// <summary>
    /// Restored from the "currentWorld" PlayerPrefs key in Start, defaulting to "city".
    /// gotoNextLevel advances it when a world's last level is passed.
    /// </summary>
    [NonSerialized]
    public static string currentWorld;
    /// <summary>
    /// Maps each world name to its level scene names. Array order is play order for gotoNextLevel,
    /// gotoPrevLevel and getLevelIndexInWorld.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, string[]> worldLevelHashtable;
    /// <summary>
    /// Number of levels with any saved data that a world needs before getWorldProgressed reports it
    /// as progressed.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, int> worldProgressCountHashtable;
    /// <summary>
    /// Per-world AND of every level's data bits. A value of 7 means every level in that world has
    /// bits 1, 2 and 4 set.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, int> worldCompletionHashtable;
    /// <summary>
    /// Per-world count of levels whose data is greater than zero, refreshed by
    /// checkWorldCompletion.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, int> worldCompletionCountHashtable;
    /// <summary>
    /// Per-world total of set bits 1, 2 and 4 across all levels.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, int> worldStarCountHashtable;
    /// <summary>
    /// Starts at -100 so the first call sees at least 100 seconds since the "last" event and is
    /// never caught by the 5 second window.
    /// </summary>
    [NonSerialized]
    public static float lastFallTime = -100f;
    /// <summary>
    /// Same -100 start as lastFallTime. This throttles playStoreBellsSound.
    /// </summary>
    [NonSerialized]
    public static float lastStartTime = -100f;
    [NonSerialized]
    public static GameMusicScript gameMusic;
    [NonSerialized]
    public static SteamManager steamManager;
    [NonSerialized]
    public static AudioSource classAudio;
    [NonSerialized]
    public static AudioClip harpSound;
    [NonSerialized]
    public static AudioClip unfreezeSound;
    [NonSerialized]
    public static AudioClip slutchSound;
    [NonSerialized]
    public static AudioClip sadWhistleSound;
    [NonSerialized]
    public static AudioClip menuItemSound;
    [NonSerialized]
    public static AudioClip menuItemBackSound;
    [NonSerialized]
    public static AudioClip paperSound;
    [NonSerialized]
    public static AudioClip enterMainMenuSound;
    [NonSerialized]
    public static AudioClip punchSound;
    [NonSerialized]
    public static AudioClip yaySound;
    [NonSerialized]
    public static AudioClip sizzleSound;
    [NonSerialized]
    public static AudioClip crashSound;
    [NonSerialized]
    public static AudioClip gongSound;
    [NonSerialized]
    public static AudioClip endJingle;
    [NonSerialized]
    public static AudioClip resetByPlayerSound;
    [NonSerialized]
    public static AudioClip storeBellsSound;
    [NonSerialized]
    public static AudioClip magicChimeSound;
    [NonSerialized]
    public static int cityUnlocksAt = 7;
    /// <summary>
    /// Cached copy of the saved mouse sensitivity. It defaults to 30 and is clamped to 1..500 by
    /// setMouseSensitivity.
    /// </summary>
    [NonSerialized]
    public static float sensitivity = 30f;
    /// <summary>
    /// Either 1 or -1, stored under "mousePotential". invertMousePotential flips the sign.
    /// </summary>
    [NonSerialized]
    public static int mousePotential = 1;
    /// <summary>
    /// Static, so it survives scene loads. It is set by the first Awake and never reset, which
    /// makes every later GameManagerScript destroy itself.
    /// </summary>
    [NonSerialized]
    private static bool created;

    /// <summary>
    /// Replaces every table with fresh ones, so calling it again discards counts that
    /// checkWorldCompletion computed; run checkWorldCompletion afterwards to refill them. All four
    /// count tables get the same five world keys. getWorldProgressed and getWorldUnlockString check
    /// one table and then index another, so the keys must stay in step.
    /// </summary>
    public static void initialize() {
        worldLevelHashtable = new Dictionary<string, string[]>();
        worldCompletionHashtable = new Dictionary<string, int>();
        worldCompletionHashtable.Add("city", 0);
        worldCompletionHashtable.Add("village", 0);
        worldCompletionHashtable.Add("forest", 0);
        worldCompletionHashtable.Add("swamp", 0);
        worldCompletionHashtable.Add("mountains", 0);
        worldProgressCountHashtable = new Dictionary<string, int>();
        // Example: city counts as progressed once 11 of its 20 levels have data. Mountains needs
        // 100 but has 16 levels, so getWorldProgressed cannot return true for it.
        worldProgressCountHashtable.Add("city", 11);
        worldProgressCountHashtable.Add("village", 11);
        worldProgressCountHashtable.Add("forest", 16);
        worldProgressCountHashtable.Add("swamp", 17);
        worldProgressCountHashtable.Add("mountains", 100);
        worldCompletionCountHashtable = new Dictionary<string, int>();
        worldCompletionCountHashtable.Add("city", 0);
        worldCompletionCountHashtable.Add("village", 0);
        worldCompletionCountHashtable.Add("forest", 0);
        worldCompletionCountHashtable.Add("swamp", 0);
        worldCompletionCountHashtable.Add("mountains", 0);
        worldStarCountHashtable = new Dictionary<string, int>();
        worldStarCountHashtable.Add("city", 0);
        worldStarCountHashtable.Add("village", 0);
        worldStarCountHashtable.Add("forest", 0);
        worldStarCountHashtable.Add("swamp", 0);
        worldStarCountHashtable.Add("mountains", 0);
        // Entry 0 is the first level of the world. gotoPrevLevel will not step back from it.
        string[] cityLevels = new string[20]
        {
      "jumping",
      "shooting",
      "straightshooting",
      "twotier",
      "corridors",
      "strafeshooting",
      "roomclear",
      "twovertical",
      "balcony",
      "newgarden",
      "tight",
      "newfishmarket",
      "restaurant",
      "crawlyway",
      "tootight",
      "citysteps",
      "newcatwalk",
      "spiraldrop1",
      "hotel",
      "thewaydown"
        };
        worldLevelHashtable.Add("city", cityLevels);
        string[] villageLevels = new string[20]
        {
      "jumpad",
      "choice",
      "elevation",
      "fork1",
      "jumptest",
      "bombsquad",
      "fork2",
      "trip1",
      "eitherside",
      "platformer1",
      "vantagepoint",
      "fork3",
      "oneeighty",
      "bounce",
      "pingpong",
      "smallgallery",
      "straighthop",
      "plato",
      "reversi1",
      "verticalchase"
        };
        worldLevelHashtable.Add("village", villageLevels);
        string[] forestLevels = new string[22]
        {
      "torpedointro",
      "forestintro",
      "mountain",
      "uturn",
      "deepdrop",
      "thepass",
      "passage",
      "reversi",
      "gallery2",
      "dirty",
      "forestjump",
      "forestdrop",
      "bungee",
      "homingfield",
      "courtyard",
      "ninefire",
      "hominggame",
      "hominggallery",
      "mustparryhard",
      "tightrun",
      "heliintro",
      "juggling"
        };
        worldLevelHashtable.Add("forest", forestLevels);
        string[] swampLevels = new string[22]
        {
      "portals",
      "stareintro",
      "sidedrop",
      "darktight",
      "spiraldrop2",
      "catwalk2",
      "darkbalcony",
      "darkpassage",
      "darkhotel",
      "eighttier",
      "darkmountain",
      "dribble",
      "cliffhanger",
      "cliffhanger2",
      "distract",
      "darkfishmarket",
      "straightfire",
      "graph",
      "bridged2",
      "bringtherain",
      "darkreversi",
      "bridged"
        };
        worldLevelHashtable.Add("swamp", swampLevels);
        string[] mountainsLevels = new string[16]
        {
      "hetro",
      "hirdles",
      "nofloortele",
      "hetro3",
      "newbcrossfire",
      "iceman",
      "platformsjumper2",
      "hetro4",
      "jpclimb2",
      "iciclehop",
      "darkcqc",
      "stepping",
      "tiptoeing",
      "jpclimb",
      "platformer",
      "tolovelyplanet"
        };
        worldLevelHashtable.Add("mountains", mountainsLevels);
    }

    /// <summary>
    /// Linear search that returns the first matching position. It returns -1 when the tables are
    /// not built, the world is unknown or the level is not in that world.
    /// </summary>
    public static int getLevelIndexInWorld(string w, string l) {
        if (GameManagerScript.worldLevelHashtable == null)
            return -1;
        if (GameManagerScript.worldLevelHashtable.ContainsKey(w)) {
            for (int index = 0; index < GameManagerScript.worldLevelHashtable[w].Length; ++index) {
                if (GameManagerScript.worldLevelHashtable[w][index] == l)
                    return index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns an empty string for an unknown world or an index outside 0..Length-1. Unlike
    /// getLevelIndexInWorld it does not check for null tables, so initialize must have run.
    /// </summary>
    public static string getLevelNameAtIndex(string w, int i) {
        return GameManagerScript.worldLevelHashtable.ContainsKey(w) && i >= 0 && i < GameManagerScript.worldLevelHashtable[w].Length
            ? GameManagerScript.worldLevelHashtable[w][i]
            : string.Empty;
    }

    /// <summary>
    /// Returns 0 for an unknown world, the same value as a world where no level has all bits set.
    /// </summary>
    public static int getWorldCompletionStatus(string w) {
        return !GameManagerScript.worldCompletionHashtable.ContainsKey(w)
            ? 0
            : GameManagerScript.worldCompletionHashtable[w];
    }

    public static int getWorldCompletionCount(string w) {
        return !GameManagerScript.worldCompletionCountHashtable.ContainsKey(w)
            ? 0
            : GameManagerScript.worldCompletionCountHashtable[w];
    }

    /// <summary>
    /// Logs the done count and threshold on every call. Example: village with 11 levels done
    /// against a threshold of 11 returns true; 10 returns false.
    /// </summary>
    public static bool getWorldProgressed(string w) {
        bool progressed;
        if (GameManagerScript.worldCompletionCountHashtable.ContainsKey(w)) {
            Debug.Log(w + " -- " + GameManagerScript.worldCompletionCountHashtable[w] + "," +
                      GameManagerScript.worldProgressCountHashtable[w]);
            progressed = GameManagerScript.worldCompletionCountHashtable[w] >=
                         GameManagerScript.worldProgressCountHashtable[w];
        } else
            progressed = false;
        return progressed;
    }

    /// <summary>
    /// Formats done/threshold, e.g. forest with 11 levels done gives "11/16". An unknown world
    /// gives an empty string.
    /// </summary>
    public static string getWorldUnlockString(string w) {
        return !GameManagerScript.worldCompletionCountHashtable.ContainsKey(w)
            ? string.Empty
            : string.Empty + GameManagerScript.worldCompletionCountHashtable[w] + "/" +
              GameManagerScript.worldProgressCountHashtable[w];
    }

    /// <summary>
    /// Unknown names fall back to 0, the same as "city"; use isValidWorldName to tell them apart.
    /// </summary>
    public static int getWorldIndexFromWorld(string w) {
        int index = 0;
        if (w == "city")
            index = 0;
        else if (w == "village")
            index = 1;
        else if (w == "forest")
            index = 2;
        else if (w == "swamp")
            index = 3;
        else if (w == "mountains")
            index = 4;
        else
            index = 0;
        return index;
    }

    public static bool isValidWorldName(string w) {
        bool valid = false;
        if (w == "city" || w == "village" || w == "forest" || w == "swamp" || w == "mountains")
            valid = true;
        return valid;
    }

    /// <summary>
    /// Inverse of getWorldIndexFromWorld for 0..4. Any other index falls back to "city".
    /// </summary>
    public static string getWorldFromWorldIndex(int w) {
        string world = string.Empty;
        switch (w) {
            case 0:
                world = "city";
                break;
            case 1:
                world = "village";
                break;
            case 2:
                world = "forest";
                break;
            case 3:
                world = "swamp";
                break;
            case 4:
                world = "mountains";
                break;
            default:
                world = "city";
                break;
        }

        return world;
    }

    /// <summary>
    /// These players all go through the shared classAudio with PlayOneShot, so clips overlap rather
    /// than cut each other off, and all obey its mute flag set by toggleSFX.
    /// </summary>
    public static void playSlutchSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.slutchSound); }

    public static void playUnfreezeSound() {
        GameManagerScript.classAudio.PlayOneShot(GameManagerScript.unfreezeSound);
    }

    public static void playHarpSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.harpSound); }

    public static void playSadWhistleSound() {
        GameManagerScript.classAudio.PlayOneShot(GameManagerScript.sadWhistleSound);
    }

    public static void playMenuItemBackSound() {
        GameManagerScript.classAudio.PlayOneShot(GameManagerScript.menuItemBackSound);
    }

    public static void playMenuItemSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.menuItemSound); }

    public static void playPaperSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.paperSound); }

    public static void playEnterMainMenuSound() {
        GameManagerScript.classAudio.PlayOneShot(GameManagerScript.enterMainMenuSound);
    }

    public static void playMagicChimeSound() {
        GameManagerScript.classAudio.PlayOneShot(GameManagerScript.magicChimeSound);
    }

    public static void playCrashSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.crashSound); }

    /// <summary>
    /// Plays only if more than 5 seconds have passed since the last accepted call. Example: after a
    /// play at 10.0, a call at 14.0 is ignored and a call at 15.1 plays. loadLevel calls this, so
    /// loads close together share the same window.
    /// </summary>
    public static void playStoreBellsSound() {
        if (Time.time - GameManagerScript.lastStartTime <= 5f)
            return;
        GameManagerScript.lastStartTime = Time.time;
        GameManagerScript.classAudio.PlayOneShot(GameManagerScript.storeBellsSound);
    }

    public static void playEndJingle() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.endJingle); }

    public static void playGongSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.gongSound); }

    public static void playSizzleSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.sizzleSound); }

    public static void playPunchSound() { GameManagerScript.classAudio.PlayOneShot(GameManagerScript.punchSound); }

    /// <summary>
    /// Keeps its own 5 second window in lastFallTime. Inside it, the call falls through to the
    /// throttled store bells. Outside it, the window restarts and Random.value &gt; 0.9 gives
    /// roughly a one in ten chance of the yay clip instead of the bells.
    /// </summary>
    public static void playKilledByDropSound() {
        if (Time.time - GameManagerScript.lastFallTime <= 5f) {
            GameManagerScript.playStoreBellsSound();
        } else {
            GameManagerScript.lastFallTime = Time.time;
            if (UnityEngine.Random.value > 0.9f)
                GameManagerScript.classAudio.PlayOneShot(GameManagerScript.yaySound);
            else
                GameManagerScript.playStoreBellsSound();
        }
    }

    public static void invertMousePotential() {
        // Reads the saved value first, so the flip is based on PlayerPrefs rather than on a
        // possibly stale cached field: 1 becomes -1, and -1 becomes 1.
        GameManagerScript.mousePotential = PlayerPrefs.GetInt("mousePotential", 1);
        GameManagerScript.mousePotential *= -1;
        PlayerPrefs.SetInt("mousePotential", GameManagerScript.mousePotential);
    }

    public static int getMousePotential() {
        GameManagerScript.mousePotential = PlayerPrefs.GetInt("mousePotential", 1);
        return GameManagerScript.mousePotential;
    }

    public static int getGunColor() { return PlayerPrefs.GetInt("guncolor", 0); }

    public static void setGunColor(int c) { PlayerPrefs.SetInt("guncolor", c); }

    public static float getMouseSensitivity() {
        // Also refreshes the cached field, defaulting to 30 when nothing is saved.
        GameManagerScript.sensitivity = PlayerPrefs.GetFloat("sensitivity", 30f);
        return GameManagerScript.sensitivity;
    }

    /// <summary>
    /// Clamps before caching and saving. Example: 0.5 is stored as 1, and 800 is stored as 500.
    /// </summary>
    public static void setMouseSensitivity(float s) {
        GameManagerScript.sensitivity = s;
        if (GameManagerScript.sensitivity < 1f)
            GameManagerScript.sensitivity = 1f;
        if (GameManagerScript.sensitivity > 500f)
            GameManagerScript.sensitivity = 500f;
        PlayerPrefs.SetFloat("sensitivity", GameManagerScript.sensitivity);
    }

    /// <summary>
    /// Converts seconds to whole hundredths, rounding down. Example: 12.345 gives 1234.
    /// </summary>
    public static int convertToNativeTime(float f) { return Mathf.FloorToInt(f * 100f); }

    public static void setMainMenuLB(string s, bool lb) { GameManagerScript.nextLB(); }

    public static void setLB(int i) { GameManagerScript.refreshLeaderboard(); }

    public static int getLBRank() { return 0; }

    public static int getLBWorldRecord() { return 1; }

    public static string getLBText() { return "lel"; }

    public static void nextLB() { GameManagerScript.refreshLeaderboard(); }

    public static string getLBName() { return "Error"; }

    public static int getDataForCurrentLevel() {
        // Keyed by the active scene name, not by currentLevelName.
        return GameManagerScript.steamManager.GetLevelDataForLevel(Application.loadedLevelName);
    }

    public static int getTimeForCurrentLevel() {
        return (int) GameManagerScript.steamManager.GetLevelTimeForLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Saves 1 while sound is on and 0 when muted. Start mutes again when the stored value is 0 or
    /// less.
    /// </summary>
    public static void toggleSFX() {
        GameManagerScript.classAudio.mute = !GameManagerScript.classAudio.mute;
        PlayerPrefs.SetInt("sfx", !GameManagerScript.classAudio.mute ? 1 : 0);
    }

    public static int getDataForLevel(string s) {
        return GameManagerScript.steamManager.GetLevelDataForLevel(s);
    }

    public static int getTimeForLevel(string s) {
        return (int) GameManagerScript.steamManager.GetLevelTimeForLevel(s);
    }

    public static int getSecretUnlocked(string s) { return GameManagerScript.steamManager.GetSecretUnlocked(s) ? 1 : 0; }

    /// <summary>
    /// Records the secret and then persists it through CheckAndSaveUpdates.
    /// </summary>
    public static void updateSecretsUnlocked(string s) {
        GameManagerScript.steamManager.SetSecretUnlocked(s);
        GameManagerScript.CheckAndSaveUpdates();
    }

    public static void updateTimeForCurrentLevel(int t) {
        GameManagerScript.steamManager.SetLevelTimeForLevel(Application.loadedLevelName, (uint) t);
    }

    public static void updateDataForCurrentLevel(int data) {
        GameManagerScript.steamManager.SetLevelDataForLevel(Application.loadedLevelName, data);
    }

    public static void incrementTotalShotsFired() { GameManagerScript.steamManager.IncrementTotalShotsFired(); }

    public static void incrementTotalShotsLanded() { GameManagerScript.steamManager.IncrementTotalShotsLanded(); }

    public static void incrementTotalAttempts() { GameManagerScript.steamManager.IncrementTotalAttempts(); }

    public static void incrementTotalWins() { GameManagerScript.steamManager.IncrementTotalWins(); }

    public static void incrementTotalHardParries() { GameManagerScript.steamManager.IncrementTotalHardParries(); }

    public static void storeStats() { GameManagerScript.steamManager.StoreStats(); }

    public static bool IsSteamEnabled() { return false; }

    public static void CheckAndSaveUpdates() { GameManagerScript.steamManager.CheckAndSaveToFile(); }

    /// <summary>
    /// Order matters here. steamManager must be set and initialize must have built the tables
    /// before checkWorldCompletion reads level data. gameInitialized is set last so that this first
    /// pass only seeds the counters and sets no celebrateWorld.
    /// </summary>
    public virtual void Start() {
        GameManagerScript.steamManager =
            (SteamManager) this.GetComponent(nameof(SteamManager));
        MyStandaloneInputModule.Initialize();
        GameManagerScript.currentWorld = PlayerPrefs.GetString("currentWorld", "city");
        GameManagerScript.sensitivity = PlayerPrefs.GetFloat("sensitivity", 30f);
        GameManagerScript.slutchSound =
            (AudioClip) Resources.Load("slutch", typeof(AudioClip));
        GameManagerScript.unfreezeSound =
            (AudioClip) Resources.Load("crackle", typeof(AudioClip));
        GameManagerScript.harpSound =
            (AudioClip) Resources.Load("harp", typeof(AudioClip));
        GameManagerScript.sadWhistleSound =
            (AudioClip) Resources.Load("sadWhistle", typeof(AudioClip));
        GameManagerScript.menuItemSound =
            (AudioClip) Resources.Load("menuButton", typeof(AudioClip));
        // Loads the same clip as menuItemSound.
        GameManagerScript.menuItemBackSound =
            (AudioClip) Resources.Load("menuButton", typeof(AudioClip));
        GameManagerScript.paperSound =
            (AudioClip) Resources.Load("paper", typeof(AudioClip));
        GameManagerScript.punchSound =
            (AudioClip) Resources.Load("punch", typeof(AudioClip));
        GameManagerScript.sizzleSound =
            (AudioClip) Resources.Load("sizzle", typeof(AudioClip));
        GameManagerScript.crashSound =
            (AudioClip) Resources.Load("fruitSplat3", typeof(AudioClip));
        GameManagerScript.endJingle =
            (AudioClip) Resources.Load("endJingle", typeof(AudioClip));
        GameManagerScript.gongSound =
            (AudioClip) Resources.Load("gong2", typeof(AudioClip));
        GameManagerScript.storeBellsSound =
            (AudioClip) Resources.Load("storeBells", typeof(AudioClip));
        GameManagerScript.magicChimeSound =
            (AudioClip) Resources.Load("magicChime1", typeof(AudioClip));
        GameManagerScript.yaySound =
            (AudioClip) Resources.Load("yay", typeof(AudioClip));
        GameManagerScript.enterMainMenuSound =
            (AudioClip) Resources.Load("smallBell", typeof(AudioClip));
        // The AudioSource is added at runtime. A spatialBlend of 0 makes it 2D, so its volume does
        // not depend on where the listener is.
        GameManagerScript.classAudio = (AudioSource) this.gameObject.AddComponent(typeof(AudioSource));
        // Gives the input module the same source, so its sounds follow the same mute setting.
        MyStandaloneInputModule.classAudio = GameManagerScript.classAudio;
        GameManagerScript.classAudio.spatialBlend = 0.0f;
        // Expects a child transform named "GameMusic". Without one, Find returns null and the
        // .gameObject access throws.
        GameManagerScript.gameMusic =
            this.transform.Find("GameMusic").gameObject.GetComponent(
                nameof(GameMusicScript)) as GameMusicScript;
        // Saved display settings, with defaults of -1 for the frame-rate target, 0 for vSync and 2
        // for antiAliasing.
        Application.targetFrameRate = PlayerPrefs.GetInt("targetframerate", -1);
        QualitySettings.vSyncCount = PlayerPrefs.GetInt("vsync", 0);
        QualitySettings.antiAliasing = PlayerPrefs.GetInt("aa", 2);
        GameManagerScript.classAudio.mute = PlayerPrefs.GetInt("sfx", 1) <= 0;
        MyStandaloneInputModule.x360ControllerOnPC = PlayerPrefs.GetInt("x360ControllerOnPC", 1) == 1;
        GameManagerScript.initialize();
        if (GameManagerScript.developermode)
            Debug.Log("GameManager Initialized in Developer Mode");
        else
            Debug.Log("GameManager Initialized");
        GameManagerScript.checkWorldCompletion();
        GameManagerScript.gameInitialized = true;
    }

    /// <summary>
    /// Fades music back to full level over one second from wherever it is, records the name, plays
    /// the throttled bells and loads the scene by name.
    /// </summary>
    public static void loadLevel(string levelName) {
        GameManagerScript.gameMusic.panVolume(1f, 1f);
        Debug.Log("Loading Level " + levelName);
        GameManagerScript.currentLevelName = levelName;
        GameManagerScript.playStoreBellsSound();
        Application.LoadLevel(levelName);
    }

    public static void sendTimeToLB(int time, bool aced) {
    }

    public static void refreshLeaderboard() {
    }

    /// <summary>
    /// The loop compares entry index-1 with the active scene and loads entry index, so a match on
    /// the last entry is never reached. Example: "jumping" at 0 loads "shooting". "thewaydown" at
    /// 19 finds no match, so the loop ends with index equal to Length; currentWorld becomes
    /// "village" and the main menu loads. A scene not in the world takes the same path. The method
    /// returns false only when currentWorld is not a key.
    /// </summary>
    public static bool gotoNextLevel() {
        if (GameManagerScript.worldLevelHashtable.ContainsKey(GameManagerScript.currentWorld)) {
            int index = 1;
            for (; index < GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld].Length; ++index) {
                if (GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld][index - 1] ==
                    Application.loadedLevelName) {
                    GameManagerScript.loadLevel(GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld][
                        index]);
                    return true;
                }
            }

            if (index >= GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld].Length) {
                GameManagerScript.toWorldMenu = true;
                GameManagerScript.currentWorld =
                    GameManagerScript.getNextWorldForWorld(GameManagerScript.currentWorld);
                Application.LoadLevel("mainmenu");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans down to index 1 and loads the entry before the match. The first level, or a scene not
    /// in the world, returns false without loading.
    /// </summary>
    public static bool gotoPrevLevel() {
        if (GameManagerScript.worldLevelHashtable.ContainsKey(GameManagerScript.currentWorld)) {
            for (int index = GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld].Length - 1;
                 index > 0;
                 --index) {
                if (GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld][index] ==
                    Application.loadedLevelName) {
                    GameManagerScript.loadLevel(GameManagerScript.worldLevelHashtable[GameManagerScript.currentWorld][
                        index - 1]);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// "mountains" and unknown names map to themselves, so advancing past the last world stays on
    /// it.
    /// </summary>
    public static string getNextWorldForWorld(string w) {
        string next;
        switch (w) {
            case "city":
                next = "village";
                break;
            case "village":
                next = "forest";
                break;
            case "forest":
                next = "swamp";
                break;
            case "swamp":
                next = "mountains";
                break;
            default:
                next = w;
                break;
        }

        return next;
    }

    public static void awardAchievement(string s) { GameManagerScript.steamManager.UnlockAchievement(s); }

    /// <summary>
    /// Each world achievement needs status 7, meaning every level there has all three bits set.
    /// Every call requests every achievement whose condition holds, so repeat requests are left to
    /// UnlockAchievement.
    /// </summary>
    public static void checkAndAwardAchievements() {
        if (GameManagerScript.getWorldCompletionStatus("city") == 7)
            GameManagerScript.awardAchievement("ACH_CITY");
        if (GameManagerScript.getWorldCompletionStatus("village") == 7)
            GameManagerScript.awardAchievement("ACH_VILLAGE");
        if (GameManagerScript.getWorldCompletionStatus("forest") == 7)
            GameManagerScript.awardAchievement("ACH_FOREST");
        if (GameManagerScript.getWorldCompletionStatus("swamp") == 7)
            GameManagerScript.awardAchievement("ACH_SWAMP");
        if (GameManagerScript.getWorldCompletionStatus("mountains") == 7)
            GameManagerScript.awardAchievement("ACH_MOUNTAINS");
        if (GameManagerScript.getSecretUnlocked("GUNPART2") != 0 &&
            GameManagerScript.getSecretUnlocked("GUNPART3") != 0 &&
            (GameManagerScript.getSecretUnlocked("GUNPART4") != 0 &&
             GameManagerScript.getSecretUnlocked("GUNPART5") != 0))
            GameManagerScript.awardAchievement("ACH_GUNPART");
        // Counts 23 secret ids, and ACH_SECRETS needs all of them. Adding a secret means changing
        // both the list and the 23 below.
        int secretsFound = 0;
        if (GameManagerScript.getSecretUnlocked("GUNPART2") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GUNPART3") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GUNPART4") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GUNPART5") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GOLDENPURSE") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GOLDPHONE") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("PINKCD") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("PLANETSHRINE") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("COLAGLASS") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("HUNGRYSAMURAI") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GRAVES") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GOLDENBOMBER") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("HIDDENGUN") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("GOLDENKATANA") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("PEARLDAGGER") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("FORESTGUY") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("DRINK") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("SWAMPBUDDY") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("HIDEOUT") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("BIRDSNEST") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("TICKET") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("RITUALDETAILS") != 0)
            ++secretsFound;
        if (GameManagerScript.getSecretUnlocked("RITUAL") != 0)
            ++secretsFound;
        if (secretsFound == 23)
            GameManagerScript.awardAchievement("ACH_SECRETS");
        if (GameManagerScript.getSecretUnlocked("PEARLDAGGER") != 0)
            GameManagerScript.awardAchievement("ACH_PEARLDAGGER");
        if (GameManagerScript.getSecretUnlocked("GRAVES") != 0)
            GameManagerScript.awardAchievement("ACH_GRAVES");
        if (GameManagerScript.getSecretUnlocked("DRINK") != 0)
            GameManagerScript.awardAchievement("ACH_DRINK");
        if (GameManagerScript.getSecretUnlocked("HUNGRYSAMURAI") != 0)
            GameManagerScript.awardAchievement("ACH_HUNGRY");
        // This early return skips only ACH_VISIT; every other check has already run.
        if (GameManagerScript.getSecretUnlocked("PLANETSHRINE") == 0)
            return;
        GameManagerScript.awardAchievement("ACH_VISIT");
    }

    /// <summary>
    /// For each world, reads every level's data int. Bits 1, 2 and 4 each add a star, completion
    /// starts at 7 and is ANDed with each level, and any value above 0 counts as done. Example:
    /// levels with data 7, 3 and 0 give completion 0, stars 5 and levelsDone 2. It needs the tables
    /// built and steamManager set.
    /// </summary>
    public static void checkWorldCompletion() {
        GameManagerScript.celebrateWorld = string.Empty;
        foreach (string world in GameManagerScript.worldLevelHashtable.Keys) {
            int levelData = 0;
            int completion = 7;
            int levelsDone = 0;
            int stars = 0;
            string[] levels = GameManagerScript.worldLevelHashtable[world];
            for (int index = 0; index < levels.Length; ++index) {
                levelData = GameManagerScript.getDataForLevel(levels[index]);
                completion &= levelData;
                if ((levelData & 1) == 1)
                    ++stars;
                if ((levelData & 2) == 2)
                    ++stars;
                if ((levelData & 4) == 4)
                    ++stars;
                if (levelData > 0)
                    ++levelsDone;
            }

            GameManagerScript.worldStarCountHashtable[world] = stars;
            // Any change in the AND value after initialization, up or down, marks this world for
            // celebration.
            if (GameManagerScript.gameInitialized &&
                GameManagerScript.worldCompletionHashtable[world] != completion) {
                GameManagerScript.celebrateWorld = world;
                Debug.Log("Star Earned : " + GameManagerScript.celebrateWorld);
            }

            // Fires only on the crossing, when the stored count is below the threshold and the new
            // count reaches it. Example: city going from 10 to 11 sets celebrateWorld to
            // "village". This overrides the line above for the same world, and later worlds in the
            // loop override earlier ones.
            if (GameManagerScript.gameInitialized &&
                GameManagerScript.worldCompletionCountHashtable[world] <
                GameManagerScript.worldProgressCountHashtable[world] &&
                GameManagerScript.worldProgressCountHashtable[world] <= levelsDone) {
                GameManagerScript.celebrateWorld = GameManagerScript.getNextWorldForWorld(world);
                Debug.Log("World unlocked : " + GameManagerScript.celebrateWorld);
            }

            // Written after both checks because those checks compare against the previous values.
            GameManagerScript.worldCompletionCountHashtable[world] = levelsDone;
            GameManagerScript.worldCompletionHashtable[world] = completion;
        }
    }

    /// <summary>
    /// The first instance survives scene loads. Any later instance destroys its whole GameObject,
    /// including its children.
    /// </summary>
    public virtual void Awake() {
        if (!GameManagerScript.created) {
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            GameManagerScript.created = true;
        } else
            UnityEngine.Object.Destroy(this.gameObject);
    }
}
