// Stand-in for Unity's platform services: Input (fed by the host), PlayerPrefs (kept in memory and,
// when PLAYERPREFS_PATH names a file, in that file), Application and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, A, D, S, Space, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseUp;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only button 0 can report a release here, while Unity reports the other mouse buttons
        /// too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        // Host side: what it sets shows in the next frame.
        public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void Tap(float x, float y) { mousePosition = new Vector3(x, y, 0); mouseUp = true; }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseUp = false; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t', 3);
                        if (p.Length == 3) values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : (object)p[2].Replace("\\n", "\n");
                    }
                return values;
            }
        }

        static void Save()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (!string.IsNullOrEmpty(path))
                File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "int" : "string") + "\t" + kv.Key + "\t" + kv.Value.ToString().Replace("\n", "\\n")));
        }

        // Forgets what is in memory, so the next read loads PLAYERPREFS_PATH again.
        public static void Reload() => values = null;
        public static IReadOnlyDictionary<string, object> All => Values;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Each set or delete rewrites the file at once, and there is no public Save, while Unity
        /// keeps changes in memory until PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Set by the host; reachable unless it says otherwise.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier => "com.example.game";
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static int targetFrameRate = -1;
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitCalled;

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("[app] open URL " + url);
        }

        public static void Quit()
        {
            // Only records the call and logs it, and the game keeps running, unlike Unity, where a
            // built player closes.
            quitCalled = true;
            Console.WriteLine("[app] quit");
        }

        public static void LoadLevel(int index) => Engine.LoadScene(index);
        public static void LoadLevel(string name) => Engine.LoadScene(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void Break() => Console.WriteLine("[log] Debug.Break: play would pause here");
    }
}
