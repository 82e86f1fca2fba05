// Stands in for the Unity engine: the services around the scripts: Application and scene loading, PlayerPrefs
// (kept in a file under persistentDataPath), Resources (the game's data files), Debug (standard output), and the
// device parts that have nothing behind them here (physics queries, Game Center, network, shaders, hardware).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum ThreadPriority { Low, High }

    public sealed class Application
    {
        public static bool isPlaying => true;
        // The environment variable PERSISTENT_DATA_PATH, else ~/.local/share/game.
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string p && p.Length > 0 ? p
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
        public static ThreadPriority backgroundLoadingPriority;
        /// <summary>
        /// Only records the URL in Engine.OpenedURL; Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.OpenedURL = url;
        public static void LoadLevel(string name) => Engine.Load(name);
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadAsync(levelName);
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file;
        static bool dirty;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
            Load();
        }

        // The file holds a JSON object: key -> "i:<int>", "f:<float>" or "s:<string>". It is the game's save
        // data, which ParseDataManager uploads by this name.
        static void Load()
        {
            file = Path.Combine(Application.persistentDataPath, "userdata.dat");
            prefs = new Dictionary<string, object>();
            dirty = false;
            if (!File.Exists(file)) return;
            foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
            {
                string v = kv.Value.Substring(2);
                prefs[kv.Key] = kv.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture)
                    : kv.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        internal static void Reload() { Save(); Load(); }

        public static void Save()
        {
            if (!dirty) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs.ToDictionary(kv => kv.Key,
                kv => kv.Value is int i ? "i:" + i.ToString(CultureInfo.InvariantCulture)
                    : kv.Value is float f ? "f:" + f.ToString(CultureInfo.InvariantCulture) : "s:" + kv.Value)));
            dirty = false;
        }

        static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        static void Set(string key, object value) { prefs[key] = value; dirty = true; }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        // A TextAsset reads the data file Resources/<path>.<any extension> beside the program (null if none);
        // any other type is a blank placeholder named after the path (the same one on each load).
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out var o)) return o;
            if (systemTypeInstance == typeof(TextAsset))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                var found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
                if (found == null) return null;
                o = new TextAsset(File.ReadAllText(found));
            }
            else if (systemTypeInstance == typeof(GameObject)) o = Engine.NewPrefab(path);
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance)) o = Engine.NewPrefab(path).AddComponent(systemTypeInstance);
            else o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return cache[(path, systemTypeInstance)] = o;
        }
    }

    public sealed class Debug
    {
        /// <summary>
        /// Fixed at true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalFloat(string propertyName, float value) => globals[propertyName] = value;
        public static void SetGlobalVector(string propertyName, Vector4 vec) => globals[propertyName] = vec;
        public static float GetGlobalFloat(string propertyName) => globals.TryGetValue(propertyName, out var v) && v is float f ? f : 0;
    }

    public sealed class QualitySettings : Object
    {
        public static int GetQualityLevel() => 0; // one quality level
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Gives megabytes of the memory the .NET garbage collector counts as available, where
        /// Unity reports the device's system RAM.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
        public static int graphicsMemorySize => 0; // no graphics device
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Player", "Platform", "PlatformElevatedTrain", "Obstacle", "Coin", "PowerUp" };
        /// <summary>
        /// Layer names come from the fixed table above, where Unity reads them from the project's
        /// layer settings; the null check keeps a null name from matching an empty slot of the
        /// table.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
    }

    public struct RaycastHit
    {
        public Transform transform { get; }
    }

    // No physics world: nothing is ever hit.
    public class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }

    // No network: a download is done at once and fails; its texture is a placeholder named after the URL.
    public sealed class WWW
    {
        readonly string url;
        public WWW(string url) { this.url = url; }
        public bool isDone => true;
        public string error => "no network: " + url;
        public Texture2D texture => new Texture2D { name = url };
    }

    // Game Center: the player is never signed in.
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
        /// <summary>
        /// Both UI calls do nothing here; Unity would bring up the platform's leaderboard or
        /// achievements screen.
        /// </summary>
        public static void ShowLeaderboardUI() { }
        public static void ShowAchievementsUI() { }
        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);

        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}
