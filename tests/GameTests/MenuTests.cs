// The start, the world menu, the options, as a player types them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Name of the object the event system has selected, used to check where the cursor lands.
    /// </summary>
    static string Selected() { return EventSystem.current.currentSelectedGameObject.name; }

    static OptionsUIScript OpenOptions(MainMenuScript menu, params string[] path)
    {
        // On the world menu Cancel opens the options; 30 frames pass before the first step, and
        // each step is followed by an empty line.
        Game.Play("AndroidCancel", "", "*30");
        foreach (string step in path)
            Game.Play(step, "");
        return menu.OptionsMenu;
    }

    [Fact]
    public void Start_KeepsOneGameManagerAndShowsTheOpenWorldsAndTheProgress()
    {
        SteamManager save = Game.Save;
        string[] city = GameManagerScript.worldLevelHashtable["city"];
        // ORing in bit 1 marks the first eight city levels finished while keeping whatever other
        // bits they had.
        for (int i = 0; i < 8; i++)
            save.SetLevelDataForLevel(city[i], GameManagerScript.getDataForLevel(city[i]) | 1);
        var menu = Game.Menu();
        // Menu reloads the menu scene on the game started once for all tests, yet only one game
        // manager and one save component exist afterward.
        Assert.Single(Object.FindObjectsOfType<GameManagerScript>());
        Assert.Single(Object.FindObjectsOfType<SteamManager>());
        // The music object is found by name as a child of the game manager.
        Assert.NotNull(GameObject.Find("GameManager").transform.Find("GameMusic").GetComponent<GameMusicScript>());
        // With this progress only one world is open, while the city lists all its levels.
        Assert.Equal(1, menu.menusHashtable["world"].getActiveLength());
        Assert.Equal(city.Length, menu.menusHashtable["city"].getActiveLength());
        // The indicator shows the 8 levels marked above over a total of 11, and sits at the world
        // menu's item 1.
        Assert.Equal("8/11", menu.ProgressIndicator.text);
        Assert.Equal(menu.menusHashtable["world"].getItemPosition(1), menu.ProgressIndicator.transform.position);
    }

    [Fact]
    public void Browse_TheHighlightCarriesLevelNumberScorecardAndStars()
    {
        foreach (string level in new[] { "jumping", "shooting", "straightshooting" })
            Game.Save.SetLevelDataForLevel(level, GameManagerScript.getDataForLevel(level) | 1);
        // Data 3 is bits 1 and 2, which show CheckNormal and CheckHard; bit 4 is clear, so
        // CheckSpecial stays hidden.
        Game.Save.SetLevelDataForLevel("twotier", 3);
        // Times are kept in hundredths of a second: 1234 shows on the scorecard as 12.34s.
        Game.Save.SetLevelTimeForLevel("twotier", 1234);
        var menu = Game.Menu();
        Game.Play("RightArrow", "");
        Assert.Equal(0, menu.menusHashtable["world"].getHighlight());   // the village is locked: the cursor stays
        // Submitting enters the city, and three RightArrows move from its first level to its
        // fourth, shown as 1-4 and holding twotier's data.
        Game.Play("AndroidSubmit", "", "RightArrow", "", "RightArrow", "", "RightArrow", "");
        Assert.Equal("city", GameManagerScript.currentWorld);
        Assert.Equal("1-4", menu.LevelText.text);
        Transform card = menu.Scorecard.transform;
        Assert.True(card.Find("CheckNormal").gameObject.activeSelf);
        Assert.True(card.Find("CheckHard").gameObject.activeSelf);
        Assert.False(card.Find("CheckSpecial").gameObject.activeSelf);
        Assert.Equal("12.34s", card.Find("Timer").GetComponent<TextMesh>().text);
        int secrets = menu.menusHashtable["city"].secrets.Length;
        // Star j's dark renderer is on exactly when j is at most the city menu's secret count,
        // checked for all six stars.
        for (int j = 1; j <= 6; j++)
            Assert.Equal(j <= secrets, GameObject.Find("star" + j + "Dark").GetComponent<Renderer>().enabled);
        // Cancel in a world goes back to the world list rather than opening the options.
        Game.Play("AndroidCancel", "");
        Assert.Equal("world", GameManagerScript.currentWorld);
        Assert.False(menu.OptionsMenu.gameObject.activeSelf);
    }

    [Fact]
    public void StartLevel_TheFirstLevelGoesThroughTheIntroTheOthersDirectly()
    {
        Game.Save.SetLevelDataForLevel("jumping", GameManagerScript.getDataForLevel("jumping") | 1);
        Game.Menu();
        // Even with jumping finished, starting the world's first level loads the world1Intro scene
        // first, and jumping three frames later.
        Game.Play("AndroidSubmit", "", "AndroidSubmit");
        Assert.Equal("world1Intro", Application.loadedLevelName);
        Game.Play("*3");
        Assert.Equal("jumping", Application.loadedLevelName);
        // Starting the second level from the menu loads shooting straight away, with no intro
        // scene in between.
        Game.Play("Q", "", "*30", "RightArrow", "", "AndroidSubmit", "*2");
        Assert.Equal("shooting", Application.loadedLevelName);
        Assert.Equal("shooting", GameManagerScript.currentLevelName);
    }

    [Fact]
    public void DeveloperUnlockAndControllerReset_TakeThreeSecondsHeld()
    {
        var menu = Game.Menu();
        try
        {
            // The test places three seconds of hold between 170 frames, which do nothing, and 190
            // frames, which turn developer mode on.
            Game.Play("Semicolon *170");
            Assert.False(GameManagerScript.developermode);
            Game.Play("Semicolon *20", "");
            Assert.True(GameManagerScript.developermode);
            // Developer mode opens five worlds and lists 20 city levels.
            Assert.Equal(5, menu.menusHashtable["world"].getActiveLength());
            Assert.Equal(20, menu.menusHashtable["city"].getActiveLength());
            // Jump is moved off its default first, so the controller reset can be seen restoring
            // Space and saving it under customKeyJump.
            MyStandaloneInputModule.keyMap["Jump"] = KeyCode.E;
            Game.Play("Quote *190", "");
            Assert.False(MyStandaloneInputModule.x360ControllerOnPC);
            Assert.Equal(KeyCode.Space, MyStandaloneInputModule.keyMap["Jump"]);
            Assert.Equal((int)KeyCode.Space, PlayerPrefs.GetInt("customKeyJump"));
        }
        finally
        {
            // developermode and x360ControllerOnPC are static and the game is shared by every
            // test, so they are put back even when an assertion fails.
            GameManagerScript.developermode = false;
            MyStandaloneInputModule.x360ControllerOnPC = true;
        }
    }

    [Fact]
    public void Options_OpenWithBackOrLookMoveThroughAndLeaveWithBack()
    {
        var menu = Game.Menu();
        // Opening the options hides the menu's ScreenUI and selects Video first.
        var options = OpenOptions(menu);
        Assert.True(options.gameObject.activeSelf);
        Assert.False(menu.ScreenUI.gameObject.activeSelf);
        Assert.Equal("Video", Selected());
        // The entry below Video opens the game submenu; Cancel there returns to the main options
        // list, and a second Cancel closes the options.
        Game.Play("DownArrow", "", "AndroidSubmit", "");
        Assert.True(options.gameMenu.activeSelf);
        Game.Play("AndroidCancel", "");
        Assert.True(options.optionsMenu.activeSelf);
        Assert.False(options.gameMenu.activeSelf);
        Game.Play("AndroidCancel", "");
        Assert.False(options.gameObject.activeSelf);
        Assert.True(menu.ScreenUI.gameObject.activeSelf);
        // LookAhead opens the options too; the last Cancel closes them again.
        Game.Play("AndroidLookAhead", "");
        Assert.True(options.gameObject.activeSelf);
        Game.Play("AndroidCancel", "");
    }

    [Fact]
    public void VideoOptions_AreAppliedSavedAndShown()
    {
        var menu = Game.Menu();
        bool full = Screen.fullScreen;
        int vsync = QualitySettings.vSyncCount;
        // The steps toggle windowed mode, move the resolution to 1600x900 and submit the next
        // entries down the list, changing vsync among them.
        var options = OpenOptions(menu, "AndroidSubmit", "AndroidSubmit", "DownArrow", "LeftArrow", "DownArrow", "AndroidSubmit",
            "DownArrow", "AndroidSubmit", "DownArrow", "AndroidSubmit", "DownArrow", "AndroidSubmit");
        Assert.Equal(!full, Screen.fullScreen);
        Assert.Equal(1600, Screen.width);
        Assert.Equal("1600x900", options.resolutionText.text);
        // vSyncCount flips between 0 and 1, so 1 − vsync is its new value, and the text names the
        // new state.
        Assert.Equal(1 - vsync, QualitySettings.vSyncCount);
        Assert.Equal(QualitySettings.vSyncCount, PlayerPrefs.GetInt("vsync"));
        Assert.Equal("vsync " + (vsync == 0 ? "on" : "off"), options.vsyncText.text);
        Assert.Equal(QualitySettings.antiAliasing, PlayerPrefs.GetInt("aa"));
        Assert.Equal("anti-aliasing " + QualitySettings.antiAliasing + "x", options.aaText.text);
        Assert.Equal(Application.targetFrameRate, PlayerPrefs.GetInt("targetframerate"));
        // The Text stub prints as "[name] text" when its text changes, so the frame-limit text
        // shown on screen matches the one it holds.
        Assert.Contains("[framelimitText] " + options.framelimitText.text, Game.Shown());
        Game.Play("AndroidCancel", "", "AndroidCancel", "");

        // The restarted game opens the options and its video submenu, and its texts, read back
        // from the saved settings, match this game's.
        var again = new Restarted();
        again.Play("AndroidCancel", "", "*30", "AndroidSubmit", "");
        // The restarted game's types are separate copies, so its objects are dynamic and
        // components are fetched by type name.
        Assert.Equal(options.windowedText.text, again.Find("windowedText").GetComponent("Text").text);
        Assert.Equal("1600x900", again.Find("resolutionText").GetComponent("Text").text);
    }

    [Fact]
    public void GameOptions_AreAppliedSavedShownAndInForceAfterARestart()
    {
        var menu = Game.Menu();
        float sensitivity = GameManagerScript.getMouseSensitivity();
        var options = OpenOptions(menu, "DownArrow", "AndroidSubmit", "AndroidSubmit", "UpArrow", "RightArrow", "DownArrow",
            "DownArrow", "DownArrow", "AndroidSubmit", "DownArrow", "AndroidSubmit", "DownArrow", "AndroidSubmit", "DownArrow", "AndroidSubmit",
            "AndroidCancel", "DownArrow", "DownArrow", "AndroidSubmit", "AndroidSubmit");
        try
        {
            // −1 is the inverted look, matching "look inverted".
            Assert.Equal(-1, GameManagerScript.getMousePotential());
            Assert.Equal(sensitivity + 5, GameManagerScript.getMouseSensitivity());
            Assert.Equal(0f, GameManagerScript.gameMusic.getSlider());
            Assert.Equal(0f, GameManagerScript.gameMusic.GetComponent<AudioSource>().volume);
            Assert.True(GameManagerScript.classAudio.mute);
            Assert.False(MyStandaloneInputModule.x360ControllerOnPC);
            Assert.Equal("look inverted", options.invertText.text);
            Assert.Equal("music off", options.musicText.text);
            Assert.Equal("sound effects off", options.sfxText.text);
            Assert.Equal("timer on", options.timerDisplayText.text);
            Assert.Equal("ready pause off", options.readyPauseText.text);
            Assert.Equal("controller off", options.cuntconfigText.text);

            // Every setting is read again from the restarted game by reflection, showing it was
            // saved rather than only held in memory.
            var again = new Restarted();
            var game = again.Type("GameManagerScript");
            Assert.Equal(-1, game.GetMethod("getMousePotential").Invoke(null, null));
            Assert.Equal(sensitivity + 5, game.GetField("sensitivity").GetValue(null));
            Assert.True(((dynamic)game.GetField("classAudio").GetValue(null)).mute);
            Assert.Equal(0f, ((dynamic)game.GetField("gameMusic").GetValue(null)).getSlider());
            Assert.False((bool)again.Type("UnityEngine.EventSystems.MyStandaloneInputModule").GetField("x360ControllerOnPC").GetValue(null));
            // GetInt is overloaded, so the (string, int) form is picked by its parameter types; a
            // stored 1 means the timer display stays on.
            Assert.Equal(1, again.Unity("PlayerPrefs").GetMethod("GetInt", new[] { typeof(string), typeof(int) }).Invoke(null, new object[] { "timerdisplay", 0 }));
        }
        finally
        {
            // Each toggle is flipped once more to undo the single flip made above, and the
            // sensitivity and music slider are set back, since the game and its saved settings are
            // shared with later tests and restarts.
            options.toggleYLook();
            options.toggleSFX();
            options.toggleTimerDisplay();
            options.toggleReadyPause();
            options.toggleX360Controller();
            GameManagerScript.setMouseSensitivity(sensitivity);
            GameManagerScript.gameMusic.setSlider(1);
            Game.Play("AndroidCancel", "", "AndroidCancel", "");
        }
    }

    [Fact]
    public void Rebind_RefusesReservedAndAssignedKeysKeepsTheBindingAndEscapeRestoresDefaults()
    {
        var menu = Game.Menu();
        var options = OpenOptions(menu, "DownArrow", "DownArrow", "AndroidSubmit", "DownArrow", "AndroidSubmit");
        // The path opens the rebind list with Up selected.
        Assert.Equal("RebindUp", Selected());
        Game.Play("AndroidSubmit", "");
        // Submitting on an entry waits for a key, shown as "?" in its text.
        Assert.Equal("Up - ?", options.rebindKeysText["customKeyUp"].text);
        // Return is refused as reserved and S as already assigned, both leaving the binding alone;
        // E is accepted and saved.
        Game.Play("*30", "Return", "");
        Assert.Equal("Return\nreserved", options.rebindMessageText.text);
        Game.Play("S", "");
        Assert.Equal("S\nalready assigned", options.rebindMessageText.text);
        Game.Play("E", "");
        Assert.Equal("Up\nE", options.rebindMessageText.text);
        Assert.Equal("Up - E", options.rebindKeysText["customKeyUp"].text);
        Assert.Equal(KeyCode.E, MyStandaloneInputModule.keyMap["Up"]);

        var again = new Restarted();
        // keyMap is read from the restarted game, where KeyCode is a different type, so the value
        // is compared by name.
        dynamic keys = again.Type("UnityEngine.EventSystems.MyStandaloneInputModule").GetField("keyMap").GetValue(null);
        Assert.Equal("E", keys["Up"].ToString());

        // Escape while waiting for a key restores the default bindings, putting Up back on W and
        // the message back to its prompt.
        Game.Play("*30", "AndroidSubmit", "", "*30", "Escape", "");
        Assert.Equal(KeyCode.W, MyStandaloneInputModule.keyMap["Up"]);
        Assert.Equal("select key\nto rebind", options.rebindMessageText.text);
        Assert.Equal("Up - W", options.rebindKeysText["customKeyUp"].text);

        // Fire is bound to Z directly, and the later lines bring it back to its default Mouse0
        // through the menu.
        MyStandaloneInputModule.keyMap["Fire"] = KeyCode.Z;
        Game.Play("*30", "AndroidCancel", "", "DownArrow", "", "DownArrow", "", "AndroidSubmit", "");
        Assert.Equal(KeyCode.Mouse0, MyStandaloneInputModule.keyMap["Fire"]);
        Assert.Equal("Fire - Mouse0", options.rebindKeysText["customKeyFire"].text);
        // Two Cancels leave the rebind list and then the options.
        Game.Play("AndroidCancel", "", "AndroidCancel", "");
    }

    [Fact]
    public void Exit_AsksForASecondPressWhichAnyOtherOptionDisarms()
    {
        // The exit is tried in a restarted copy, so a quit request is seen through that copy's
        // Engine.QuitRequested and never reaches the shared game.
        var again = new Restarted();
        // Four DownArrows reach the exit entry; one submit only arms it.
        again.Play("AndroidCancel", "", "*30", "DownArrow", "", "DownArrow", "", "DownArrow", "", "DownArrow", "", "AndroidSubmit", "");
        dynamic exitText = again.Find("exitText").GetComponent("Text");
        Assert.Equal("really exit?", exitText.text);
        // Going back up and submitting another entry disarms it, restoring the text to exit.
        again.Play("UpArrow", "", "UpArrow", "", "UpArrow", "", "UpArrow", "", "AndroidSubmit", "", "AndroidSubmit", "");
        Assert.Equal("exit", exitText.text);
        // Armed again, the exit has not quit yet; only the second submit sets QuitRequested.
        again.Play("AndroidCancel", "", "DownArrow", "", "DownArrow", "", "DownArrow", "", "DownArrow", "", "AndroidSubmit", "");
        var quit = again.Unity("Engine").GetProperty("QuitRequested");
        Assert.False((bool)quit.GetValue(null));
        again.Play("AndroidSubmit", "");
        Assert.True((bool)quit.GetValue(null));
    }

    [Fact]
    public void Leaderboard_StaysHiddenWhileThePlatformServiceIsOff()
    {
        var menu = Game.Menu();
        // With the platform service off, entering a world and waiting 200 frames still leaves the
        // leaderboard hidden and both world-record texts empty.
        Game.Play("AndroidSubmit", "", "*200");
        Assert.False(GameManagerScript.IsSteamEnabled());
        Assert.False(menu.menuLB.gameObject.activeSelf);
        Assert.False(menu.leaderboardText.gameObject.activeSelf);
        Assert.Equal("", menu.Scorecard.transform.Find("WR").GetComponent<TextMesh>().text);
        Assert.Equal("", menu.wcsScorecard.transform.Find("WR").GetComponent<TextMesh>().text);
    }
}
