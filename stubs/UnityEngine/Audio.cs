// A plain stand-in for the engine: sounds are blank clips; playing one prints "(sound: clip name)".
namespace UnityEngine
{
    public class AudioClip : Object { }

    public static class Resources
    {
        // Every resource is a blank sound clip named after the resource.
        public static Object Load(string path, System.Type type) { return new AudioClip { name = path }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool mute;
        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip c) { if (!mute && c != null) Engine.Output.WriteLine("(sound: " + c.name + ")"); }
    }
}
