// Stands in for the device and the engine's services: Application (an Android device), Screen, Debug,
// PlayerPrefs (kept in a file under persistentDataPath) and AndroidJavaClass (each call printed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";

        // GAME_DATA_PATH when set, else a folder under the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "word-puzzle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address to the player's output in this stub; Unity hands it to the
        /// device to open.
        /// </summary>
        public static void OpenURL(string url) => HeadlessPlayer.Output.WriteLine("[url] " + url);

        public static void Quit() => HeadlessPlayer.quitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, which gives the current screen or
        /// window size in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => HeadlessPlayer.Output.WriteLine(message);
        public static void LogError(object message) => HeadlessPlayer.Output.WriteLine("[error] " + message);
    }

    // Every change is written through to <persistentDataPath>/prefs.json.
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }

        static Store store;
        static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Store Data
        {
            get
            {
                string file = File;
                if (store == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    store = System.IO.File.Exists(file) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(file)) : new Store();
                }
                return store;
            }
        }

        internal static void Reset() => store = null;

        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void SetInt(string key, int value) { Data.strings.Remove(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.ints.Remove(key); Data.strings[key] = value; Save(); }
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data));
    }

    // A Java class on the device: each static call prints "[device] Class.method(args)" and answers the type's default.
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return default;
        }

        void Print(string methodName, object[] args)
        {
            string Arg(object a) => a is string s ? "\"" + s + "\"" : a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture);
            string shortName = className.Substring(className.LastIndexOf('.') + 1);
            HeadlessPlayer.Output.WriteLine("[device] " + shortName + "." + methodName + "(" + string.Join(", ", args.Select(Arg)) + ")");
        }
    }
}
