// One started game shared by the tests, driven as a player drives it: typed lines through the example's own scenes.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static string Folder;
    static readonly StringWriter screen = new StringWriter();

    static Game()
    {
        Folder = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));
        Engine.Output = screen;
        Program.Start(Folder);
        Play("*30");
    }

    // The game's save, once the game has started.
    public static SteamManager Save { get { return GameManagerScript.steamManager; } }

    // Each argument is one typed line, as the example reads it.
    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Program.RunLine(line);
    }

    // What the screen printed since the last call.
    public static string Shown()
    {
        string s = screen.ToString();
        screen.GetStringBuilder().Clear();
        return s;
    }

    // Back to the world menu on the given world, as the game returns there after a world's last level.
    public static MainMenuScript Menu(string world = "city")
    {
        GameManagerScript.currentWorld = world;
        GameManagerScript.toWorldMenu = true;
        Application.LoadLevel("mainmenu");
        Play("*30");
        Shown();
        return UnityEngine.Object.FindObjectOfType<MainMenuScript>();
    }

    // A level started the way the menu starts it, then played past its ready pause.
    public static void Level(string world = "city", string level = "shooting")
    {
        GameManagerScript.currentWorld = world;
        GameManagerScript.loadLevel(level);
        Play("*3", "AndroidSubmit", "");
        Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
        Shown();
    }

    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}

// The game started anew in a process of its own, on the same save folder: a restart. Its objects are reached by name.
public sealed class Restarted : AssemblyLoadContext
{
    readonly string dir = AppContext.BaseDirectory;
    readonly Assembly example;
    public Restarted() : base(true)
    {
        example = LoadFromAssemblyPath(Path.Combine(dir, "Example.dll"));
        Unity("Engine").GetField("Output").SetValue(null, TextWriter.Null);
        example.GetType("Program").GetMethod("Start").Invoke(null, new object[] { Game.Folder });
        Play("*30");
    }
    protected override Assembly Load(AssemblyName name)
    {
        string path = Path.Combine(dir, name.Name + ".dll");
        return name.Name is "Example" or "Game" or "UnityEngine" ? LoadFromAssemblyPath(path) : null;
    }
    public Type Unity(string type) { return LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine." + type); }
    public Type Type(string type) { return LoadFromAssemblyName(new AssemblyName("Game")).GetType(type); }
    public void Play(params string[] lines)
    {
        foreach (string line in lines)
            example.GetType("Program").GetMethod("RunLine").Invoke(null, new object[] { line });
    }
    public dynamic Find(string name) { return Unity("GameObject").GetMethod("Find").Invoke(null, new object[] { name }); }
}
