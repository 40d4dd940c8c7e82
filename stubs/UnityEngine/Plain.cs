// Stand-in for the Unity engine, not the engine itself: input, time, application, sound, sprites,
// the UI text and scene loading, written from the calls that src/ and example/ make. Sound and
// art are blank: nothing plays or draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        Z,
    }

    // The keys held in this frame, by name: "left", "right", "space", "z".
    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> before = new HashSet<string>();

        internal static void Hold(string[] keys)
        {
            before = held;
            held = new HashSet<string>(keys);
        }

        public static bool GetKey(string name) => held.Contains(name);

        public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);

        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }

    public static class Application
    {
        public static int targetFrameRate;

        // The folder of the running program.
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // What makes each scene, by name: the example registers them, as Unity's scene files do.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // The scene loads at the end of this frame.
        public static void LoadScene(string name)
        {
            Engine.requested = name;
        }
    }
}
