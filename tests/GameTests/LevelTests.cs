// Playing a level, failing and retrying, the level's effects, progress kept over a restart.
// The level layout is the comment on the example's level builder; the player starts at (0, 0.5, 0) facing +z.
using System.Globalization;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Looked up by name on each read, so they follow whichever level scene is loaded at the time
    /// rather than holding an object from an earlier load.
    /// </summary>
    internal static Transform Player { get { return GameObject.Find("Player").transform; } }
    internal static string Message { get { return Game.Get<GUIText>("MessageText").text; } }

    // A mouse line that turns the player by deg degrees in one frame, at the current sensitivity.
    internal static string Turn(float deg)
    {
        // The value typed is deg / 15 / sensitivityModifier, so with a modifier of 1 a 90-degree
        // turn types Mouse_X=6; this relies on one frame of Mouse_X = v turning the player by v ×
        // 15 × modifier degrees.
        return "Mouse_X=" + (deg / 15 / Game.Get<MouseLook>("Player").sensitivityModifier).ToString(CultureInfo.InvariantCulture);
    }

    // The restart button, then start playing again.
    internal static void Again() { Game.Play("AndroidRestart", "", "AndroidSubmit", ""); }

    // The level restarted after a failure with this message: ready again, the player back at the start.
    internal static void Failed(string why)
    {
        // Shown also empties the screen buffer, so only text printed since the previous call is
        // searched, and the next call starts clean.
        Assert.Contains("[MessageText] " + why, Game.Shown());
        Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
        Assert.True(Vector3.Distance(new Vector3(0, 0.5f, 0), Player.position) < 0.15f);   // a fall is caught in the input's own frame, whose move still follows
    }

    /// <summary>
    /// Reads the first space-separated word of a shown time as seconds and rounds it to hundredths,
    /// so a first word of 12.34 gives 1234, the unit the stored level times are compared in.
    /// </summary>
    static int Hundredths(string shown) { return (int)System.Math.Round(float.Parse(shown.Split(' ')[0], CultureInfo.InvariantCulture) * 100); }

    [Fact]
    public void Play_ReadyStartLookJumpReachTheExit_SavesTimeAndChecksAndGoesOn()
    {
        Game.Menu();
        // From the world menu, two submits choose the open world and then its first level, which
        // is jumping.
        Game.Play("AndroidSubmit", "", "AndroidSubmit", "*3");
        Assert.Equal("jumping", Application.loadedLevelName);
        Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
        Assert.Contains("[MessageText] Ready", Game.Shown());
        // While Ready, ten frames of UpArrow leave the player exactly at z = 0: moving waits for
        // the start.
        Game.Play("UpArrow *10");
        Assert.Equal(0f, Player.position.z);
        // The submit starts play and the Turn line turns the player to face +x in one frame, hence
        // the yaw of 90.
        Game.Play("AndroidSubmit", "", Turn(90));
        Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
        Assert.Equal(90f, Player.eulerAngles.y, 2);
        Game.Play("AndroidTriggerL=1", "*10");
        // Held ten frames, the jump lifts the player above 1.2, and sixty more frames bring it
        // back to its standing height of 0.5.
        Assert.True(Player.position.y > 1.2f);
        Game.Play("*60");
        Assert.Equal(0.5f, Player.position.y, 3);
        Game.Play("LeftArrow *95");   // facing +x, the player's left is the way to the exit
        Assert.Equal(GameState.gsFinished, LevelManagerScript.gameState);
        // The message printed on finishing is the same text that Message reads afterwards, the
        // finish time.
        Assert.Contains("[MessageText] " + Message, Game.Shown());
        Assert.Equal(Hundredths(Message), GameManagerScript.getTimeForLevel("jumping"));
        // Level data is a set of bit flags; masking with 3 keeps bits 1 and 2, both of which this
        // finish must set.
        Assert.Equal(3, GameManagerScript.getDataForLevel("jumping") & 3);
        // Submitting on the finished level loads the next level of the world, shooting.
        Game.Play("AndroidSubmit", "");
        Assert.Equal("shooting", Application.loadedLevelName);
    }

    [Fact]
    public void Play_TheLastLevelOfAWorldGoesToTheMenuOnTheNextWorldAndCelebratesItOpened()
    {
        Game.Level("forest", "juggling");   // the forest's last level; all but one of the levels it needs finished
        string[] forest = GameManagerScript.worldLevelHashtable["forest"];
        // Marks the first count − 1 forest levels finished through bit 1, so finishing juggling
        // itself is the last finish the count asks for.
        for (int i = 0; i < GameManagerScript.worldProgressCountHashtable["forest"] - 1; i++)
            Game.Save.SetLevelDataForLevel(forest[i], 1);
        Game.Play("UpArrow *95", "AndroidSubmit");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.Equal("swamp", GameManagerScript.currentWorld);
        // celebrateWorld is only seen after one more line runs on the menu, which then also prints
        // the unlock message.
        Game.Play("");
        Assert.Equal("swamp", GameManagerScript.celebrateWorld);
        Assert.Contains("World unlocked : swamp", Game.Shown());
    }

    [Fact]
    public void Fail_FallShotAcidOrFriendlyFireRestartTheLevel_AsDoesTheRestartButton_BackGoesToTheMenu()
    {
        Game.Level();
        // Walking backwards from the start for 230 frames drops the player off the level.
        Game.Play("DownArrow *230");
        Failed("You fell");
        // Each Failed leaves the level Ready, so every round begins with a submit to play again
        // before the next route.
        Game.Play("AndroidSubmit", "", "UpArrow *30", "LeftArrow *60", "DownArrow *60", "*60");
        Failed("You were shot");
        Game.Play("AndroidSubmit", "", "LeftArrow *20", "UpArrow *85");
        Failed("Acid got you");
        Game.Play("AndroidSubmit", "", "RightArrow *20", "", "AndroidShoulderR", "*40");
        Failed("Friendly fire");
        // The restart button while playing restarts just as a failure does, but with the plain
        // Ready message.
        Game.Play("AndroidSubmit", "", "UpArrow *20", "AndroidRestart", "");
        Failed("Ready");
        // Cancel while playing leaves for the menu scene, which has loaded two frames later.
        Game.Play("AndroidSubmit", "", "AndroidCancel", "", "*2");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.Equal("city", GameManagerScript.currentWorld);   // back on the level's world, not on the world menu
    }

    [Fact]
    public void Effects_PlacedOnTheGroundLookAheadWhileReadyFallEffectMusicAndTheEndGame()
    {
        Game.Level("forest", "mountain");
        Transform grass = GameObject.Find("GrassManager").transform;
        Assert.Equal(4, grass.childCount);   // a 2x2 grid inside the placer's 3x3 area, dropped onto the floor
        // The first placed piece sits at x −2.5, z −4.5, and every piece ends at y 0, the floor
        // height.
        Assert.Equal(new Vector3(-2.5f, 0, -4.5f), grass.GetChild(0).position);
        foreach (Transform g in grass) Assert.Equal(0f, g.position.y);
        // Once it has placed its pieces, the placer object is gone from the scene.
        Assert.Null(GameObject.Find("ObjectPlacer"));

        // Restart returns to Ready, where LookAhead switches to the look-ahead camera; five frames
        // of Horizontal=1 move it to x = 1.
        Game.Play("AndroidRestart", "", "AndroidLookAhead", "", "Horizontal=1 *5");
        GameObject look = GameObject.Find("LookAheadCamera");
        Assert.False(Game.Get<Camera>("Main Camera").enabled);
        Assert.Equal(1f, look.transform.position.x, 3);
        // Starting play and pressing LookAhead again hide that camera and give the view back to
        // the main camera.
        Game.Play("AndroidSubmit", "", "AndroidLookAhead", "");
        Assert.False(look.activeSelf);
        Assert.True(Game.Get<Camera>("Main Camera").enabled);

        Transform white = LevelManagerScript.whiteness.transform;
        // The fall effect shows 30 frames after animate is called, lowered below its parent's
        // origin and tilted past 30 degrees about z, and is hidden again 40 frames later.
        LevelManagerScript.whiteness.animate();
        Game.Play("*30");
        Assert.True(white.GetComponent<Renderer>().enabled);
        Assert.True(white.localPosition.y < 0 && white.localEulerAngles.z > 30);
        Game.Play("*40");
        Assert.False(white.GetComponent<Renderer>().enabled);

        AudioSource music = GameManagerScript.gameMusic.GetComponent<AudioSource>();
        Assert.Equal("music3", music.clip.name);
        float before = music.volume;
        // Walking right toward the exit lowers the music by at least 0.1 without reaching 0.01;
        // finishing loads the credits, and 150 frames of credits bring the volume to 0.
        Game.Play("RightArrow *47", "*60");
        Assert.InRange(music.volume, 0.01f, before - 0.1f);
        Game.Play("RightArrow *40");
        Assert.Equal("credits", Application.loadedLevelName);
        Game.Play("*150");
        Assert.Equal(0f, music.volume);
    }

    [Fact]
    public void Progress_IsReadBackFromTheSaveFileAtTheNextStart()
    {
        Game.Level("mountains", "hetro");
        Game.Play("UpArrow *95");
        int time = GameManagerScript.getTimeForLevel("hetro");
        Assert.True(time < 999999);
        // Restarted loads its own copies of the game's assemblies on the same save folder, so
        // these values can only come from what the first game saved; its types differ from this
        // test's, hence reflection.
        var again = new Restarted();
        var game = again.Type("GameManagerScript");
        Assert.Equal(time, game.GetMethod("getTimeForLevel").Invoke(null, new object[] { "hetro" }));
        // 7 is bits 1, 2 and 4 together, all three checks.
        Assert.Equal(7, game.GetMethod("getDataForLevel").Invoke(null, new object[] { "hetro" }));
    }

    [Fact]
    public void Finish_ASlowerFinishKeepsTheBestTimeAndTheChecksEarned()
    {
        Game.Level("mountains", "hirdles");
        Game.Play("UpArrow *95");
        int best = GameManagerScript.getTimeForLevel("hirdles");
        Assert.Equal(7, GameManagerScript.getDataForLevel("hirdles"));
        Again();
        // Waiting 150 frames before running makes this finish take over 4 seconds, slower than the
        // first, yet the best time and the data 7 stay.
        Game.Play("*150", "UpArrow *95");
        Assert.True(Hundredths(Message) > 400);
        Assert.Equal(best, GameManagerScript.getTimeForLevel("hirdles"));
        Assert.Equal(7, GameManagerScript.getDataForLevel("hirdles"));
    }

    [Fact]
    public void Fail_CountsOnlyWhilePlaying()
    {
        Game.Level();
        // Restarting puts the level in Ready before the failure is reported, and Shown clears the
        // restart's output.
        Game.Play("AndroidRestart", "");
        Game.Shown();
        // A failure while Ready changes nothing: the state stays Ready and the message stays
        // Ready.
        LevelManagerScript.restartAfterFailure(CauseOfDeath.codFall);
        Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
        Assert.Equal("Ready", Message);
        Game.Play("AndroidSubmit", "", "UpArrow *95");
        string time = Message;
        // After the finish, a failure leaves the state Finished and the time message in place, and
        // prints no acid message.
        LevelManagerScript.restartAfterFailure(CauseOfDeath.codAcid);
        Assert.Equal(GameState.gsFinished, LevelManagerScript.gameState);
        Assert.Equal(time, Message);
        Assert.DoesNotContain("Acid", Game.Shown());
    }
}
