// A plain stand-in for the engine: screen, quality settings and the visible pieces (renderers, camera, texts), printed as text.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height;
        public Resolution(int w, int h) { width = w; height = h; }
    }

    public static class Screen
    {
        // Stands in for the monitor's modes.
        static readonly Resolution[] modes = { new Resolution(1280, 720), new Resolution(1600, 900), new Resolution(1920, 1080) };
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }
        // The screen mode and size are kept in the player preferences, as the player keeps them, and come back at the next start.
        public static Resolution currentResolution { get { return new Resolution(width, height); } }
        public static int width { get { return PlayerPrefs.GetInt("Screen width", 1920); } }
        public static int height { get { return PlayerPrefs.GetInt("Screen height", 1080); } }
        public static bool fullScreen { get { return PlayerPrefs.GetInt("Screen fullscreen", 1) == 1; } set { PlayerPrefs.SetInt("Screen fullscreen", value ? 1 : 0); } }
        public static bool lockCursor { get; set; }
        public static void SetResolution(int w, int h, bool full) { PlayerPrefs.SetInt("Screen width", w); PlayerPrefs.SetInt("Screen height", h); fullScreen = full; }
    }

    public static class Cursor { public static bool visible { get; set; } = true; }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
    }

    public class Material { public Color color = new Color(1, 1, 1, 1); internal Renderer owner; }

    // Reading material gives this renderer its own copy of the shared one (an Instantiate copy shares it until then).
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        public Material material { get { if (sharedMaterial.owner != this) sharedMaterial = new Material { color = sharedMaterial.color, owner = this }; return sharedMaterial; } }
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

    // Text shown on screen: a change while the text is enabled and active in the hierarchy prints "[object name] text"
    // (newlines as " / "); so does a text that is not empty when it becomes enabled and active (OnEnable).
    internal static class Shown
    {
        internal static void Set(MonoBehaviour c, ref string field, string value)
        {
            if (field == value) return;
            field = value;
            if (c.live) Print(c, value);
        }
        internal static void Print(Component c, string value) { Engine.Output.WriteLine("[" + c.gameObject.name + "] " + (value ?? "").Replace("\n", " / ")); }
    }

    public class TextMesh : MonoBehaviour
    {
        string t = "";
        public string text { get { return t; } set { Shown.Set(this, ref t, value); } }
        void OnEnable() { if (!string.IsNullOrEmpty(t)) Shown.Print(this, t); }
    }

    public class GUIText : MonoBehaviour
    {
        string t = "";
        public string text { get { return t; } set { Shown.Set(this, ref t, value); } }
        void OnEnable() { if (!string.IsNullOrEmpty(t)) Shown.Print(this, t); }
    }
}
