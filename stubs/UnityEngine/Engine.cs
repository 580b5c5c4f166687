// A plain stand-in for the engine: the host API, the frame loop, scene loading, time, the application and the log.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static long frames;

        // The "screen": Debug.Log and text changes print here.
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested { get; internal set; }

        // The builder creates the scene's objects; their Awake/OnEnable run after it returns.
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void SetSaveFolder(string path) { Directory.CreateDirectory(path); Application.persistentDataPath = path; }

        // Held from the next RunFrame on, until changed.
        public static void SetInput(IEnumerable<KeyCode> keys, IEnumerable<string> buttons, IDictionary<string, float> axes) { Input.SetHeld(keys, buttons, axes); }

        // One frame of 1/60 s: input, time, Start, Update, event system, physics, destroy queue, pending scene load.
        public static void RunFrame()
        {
            Input.BeginFrame();
            frames++;
            // deltaTime is fixed at 1/60 and time counts frames at that rate, unlike Unity, where
            // both follow measured frame times.
            Time.deltaTime = 1f / 60;
            Time.time = Time.unscaledTime = (float)(frames / 60.0);
            foreach (MonoBehaviour m in behaviours.ToArray()) if (m.Runs && !m.started) { m.started = true; m.Send("Start"); }
            foreach (MonoBehaviour m in behaviours.ToArray()) if (m.Runs && m.started) m.Send("Update");
            EventSystem es = EventSystem.current;
            if (es != null && es.gameObject.activeInHierarchy) es.Tick();
            // Physics moves once per frame, after Update; Unity runs its fixed physics steps
            // before Update.
            Physics.Step(Time.deltaTime);
            Flush();
            if (pendingLevel != null) Load();
        }

        internal static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) Object.Kill(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(m => m.destroyed);
        }

        static void Load()
        {
            string name = pendingLevel;
            pendingLevel = null;
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.par == null && !g.keep) Object.Kill(g);
            Flush();
            Application.loadedLevelName = name;
            building = true;
            try { build(); } finally { building = false; }
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.comps.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed && g.activeInHierarchy) m.Wake();
            Flush();
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath { get; internal set; } = "";
        /// <summary>
        /// Never read here; in Unity it caps the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        // Happens at the end of the current frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>
        /// Only raises QuitRequested for the host; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output.WriteLine(message); }
        public static void LogError(object message) { Engine.Output.WriteLine("Error: " + message); }
    }
}
