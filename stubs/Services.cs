// Stand-in for the Unity engine's services (time, input, saved settings, the application, sound):
// only the members the scripts call, plus the few with which example/ plays the host's part.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Q, W }

    public static class Input
    {
        // Set by the host: the axes by name, the keys held and the device's tilt.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    // Values live in memory; Save writes them to a file of key=value lines that the next run reads.
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        // Host: the file to read and save; setting it reads that file anew.
        public static string path
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // Clears the scene and builds the one of that number or name from Host.levels.
        public static void LoadLevel(int index) => Host.Load(index);

        public static void LoadLevel(string name) => Host.Load(Host.levels.FindIndex(level => level.name == name));

        public static void OpenURL(string url) => System.Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            System.Console.WriteLine("Application.Quit");
            Host.quit = true;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => System.Console.WriteLine("sound " + clip.name);
    }
}
