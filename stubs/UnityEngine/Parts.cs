// A plain stand-in for the Unity engine: time, input, the log and the parts that only hold state
// (no rendering, no sound).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1, deltaTime;
        public static float time => (float)Host.time;
        public static float timeSinceLevelLoad => (float)(Host.time - Host.levelStart);
    }

    public enum KeyCode { Space, R, Joystick1Button7, Joystick2Button0 }

    /// <summary>The host says what is held, by name, and each axis's value.</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), down = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Holds these from the next frame on, each pressed anew.</summary>
        public static void Set(IEnumerable<string> names = null, Dictionary<string, float> axisValues = null)
        {
            before = new HashSet<string>();
            held = new HashSet<string>(names ?? Enumerable.Empty<string>());
            axes = axisValues ?? new Dictionary<string, float>();
        }

        internal static void NextFrame()
        {
            down = new HashSet<string>(held.Except(before));
            before = held;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        /// <summary>
        /// In this stub, every name gives a value, 0 unless the host set it; Unity throws for an
        /// axis name missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>
        /// Always empty in this stub; Unity lists the connected joysticks.
        /// </summary>
        public static string[] GetJoystickNames() => new string[0];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Host.quit = true;
    }

    public class AudioClip : Object { }
    public class Texture : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>The clip last played.</summary>
        public AudioClip played;
        public void Play() => played = clip;
    }

    public class ParticleSystem : Component
    {
        internal bool isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
        public void SetBool(string name, bool value) => bools[name] = value;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
        internal Action build;
    }

    public static class SceneManager
    {
        static readonly List<Scene> scenes = new List<Scene>();
        internal static Scene? loading;
        internal static Scene active;

        /// <summary>The host registers the scenes in build order, each with the function that builds it.</summary>
        public static void AddScene(string name, Action build)
        {
            if (scenes.Any(s => s.name == name)) return;
            scenes.Add(new Scene { name = name, buildIndex = scenes.Count, build = build });
        }

        public static void LoadScene(int sceneBuildIndex) => loading = scenes[sceneBuildIndex];
        /// <summary>
        /// Returns nothing in this stub; Unity's returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => loading = scenes.First(s => s.name == sceneName);
        public static Scene GetActiveScene() => active;
    }
}
