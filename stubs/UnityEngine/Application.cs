// Stand-in for the Unity engine: Application, Debug, PlayerPrefs and WWW.
// PlayerPrefs live in a file in the folder that the environment variable GAME_DATA_DIR names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Always 0 here; in Unity it is the index of the level last loaded.
        /// </summary>
        public static int loadedLevel
        {
            get { return 0; }
        }

        /// <summary>The folder named by GAME_DATA_DIR (default: .gamedata in the working folder).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? ".gamedata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The scene is cleared and built again at the end of this frame.</summary>
        public static void LoadLevel(int index)
        {
            // The index is ignored, and the one scene is built again, unlike Unity, which loads
            // the level of that number.
            Engine.RequestLoad();
        }

        public static void Quit()
        {
            Debug.Log("[quit]");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, where Unity opens it in the platform's browser.
            Debug.Log("[open url] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static Dictionary<string, string> strings;
        private static Dictionary<string, int> ints;

        class Store
        {
            public Dictionary<string, string> Strings { get; set; }
            public Dictionary<string, int> Ints { get; set; }
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static void Load()
        {
            string file = FilePath;
            if (loadedFrom == file)
            {
                return;
            }
            loadedFrom = file;
            Store s = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : null;
            strings = s?.Strings ?? new Dictionary<string, string>();
            ints = s?.Ints ?? new Dictionary<string, int>();
        }

        static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Store { Strings = strings, Ints = ints }));
        }

        public static bool HasKey(string key)
        {
            Load();
            return strings.ContainsKey(key) || ints.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            Load();
            return ints.TryGetValue(key, out int v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            strings.Remove(key);
            ints[key] = value;
            // Written to the file on every change, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            Save();
        }

        public static string GetString(string key)
        {
            Load();
            return strings.TryGetValue(key, out string v) ? v : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Load();
            ints.Remove(key);
            strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Load();
            strings.Clear();
            ints.Clear();
            Save();
        }
    }

    /// <summary>A real HTTP GET; a coroutine that yields it waits until the download ends.</summary>
    public class WWW
    {
        private readonly Task<string> download;
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            download = client.GetStringAsync(url);
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        public string text
        {
            get { return download.IsCompletedSuccessfully ? download.Result : string.Empty; }
        }
    }
}
