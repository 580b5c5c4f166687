// The host's part: picks the save folder, registers the scenes, loads "mainmenu" and runs one
// frame per line of standard input (see Program.RunLine for the line format).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "userdata");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            RunLine(line);
    }

    // Save folder, scenes, first scene.
    public static void Start(string saveFolder)
    {
        Engine.SetSaveFolder(saveFolder);
        Scenes.RegisterAll();
        Application.LoadLevel("mainmenu");
        Engine.RunFrame();
    }

    // One line = what the player holds during one frame. Tokens are separated by spaces or commas:
    // a KeyCode name (RightArrow, Q, Space) is a key; name=value is an axis, where an underscore in
    // the name stands for a space (Mouse_X=0.5, AndroidTriggerL=1); *N repeats the line N frames;
    // any other token is a virtual button (AndroidSubmit, AndroidCancel). An empty line is one idle frame.
    public static void RunLine(string line)
    {
        var keys = new List<KeyCode>();
        var buttons = new List<string>();
        var axes = new Dictionary<string, float>();
        int frames = 1;
        foreach (string t in line.Split(new[] { ' ', ',', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = t.IndexOf('=');
            KeyCode key;
            if (t[0] == '*')
                frames = int.Parse(t.Substring(1));
            else if (eq > 0)
                axes[t.Substring(0, eq).Replace('_', ' ')] = float.Parse(t.Substring(eq + 1), CultureInfo.InvariantCulture);
            else if (char.IsLetter(t[0]) && Enum.TryParse(t, out key))
                keys.Add(key);
            else
                buttons.Add(t);
        }
        Engine.SetInput(keys, buttons, axes);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            Engine.RunFrame();
    }
}
