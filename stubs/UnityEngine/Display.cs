// A plain stand-in for the engine: screen, quality settings and the visible pieces (renderers, camera, texts), printed as text.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
        public Resolution(int w, int h) { width = w; height = h; refreshRate = 60; }
    }

    public static class Screen
    {
        // Stands in for the monitor's modes.
        static readonly Resolution[] modes = { new Resolution(1280, 720), new Resolution(1600, 900), new Resolution(1920, 1080) };
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }
        public static Resolution currentResolution { get; private set; } = new Resolution(1920, 1080);
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static bool lockCursor { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; currentResolution = new Resolution(w, h); }
    }

    public static class Cursor { public static bool visible { get; set; } = true; }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
    }

    public class Material { public Color color = new Color(1, 1, 1, 1); }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour { public float range = 10; }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class ParticleEmitter : Component { public void Emit() { } }

    public class GUITexture : Behaviour { public Rect pixelInset; }

    // Text shown on screen: a change while the object is active in the hierarchy prints "[object name] text" (newlines as " / ").
    internal static class Shown
    {
        internal static void Set(Component c, ref string field, string value)
        {
            if (field == value) return;
            field = value;
            if (c.gameObject.activeInHierarchy) Engine.Output.WriteLine("[" + c.gameObject.name + "] " + (value ?? "").Replace("\n", " / "));
        }
    }

    public class TextMesh : Component
    {
        string t = "";
        public string text { get { return t; } set { Shown.Set(this, ref t, value); } }
    }

    public class GUIText : Behaviour
    {
        string t = "";
        public string text { get { return t; } set { Shown.Set(this, ref t, value); } }
    }
}
