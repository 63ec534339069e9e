// Stand-in for the Unity engine's Time, Input, Application, PlayerPrefs, Resources, TextAsset, Debug and their enums
// (plain .NET replacement; not the engine). Time and input move only with StandIn.EngineHost's frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only a few of the engine's members are defined here; their numbers match the engine's.
    /// </summary>
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    /// <summary>
    /// Only a few keys are defined here; their numbers match the engine's KeyCode values.
    /// </summary>
    public enum KeyCode
    {
        A = 97,
        D = 100,
        E = 101,
        M = 109,
        N = 110,
        O = 111,
        Q = 113,
        Mouse0 = 323
    }

    public static class Time
    {
        internal static double sTime;
        internal static float sDeltaTime = 1f / 30f;

        public static float time
        {
            get { return (float)sTime; }
        }

        public static float deltaTime
        {
            get { return sDeltaTime; }
        }

        // The simulated clock: it moves with the frames like time.
        public static float realtimeSinceStartup
        {
            get { return (float)sTime; }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> sPending = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sUp = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sLastHeld = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return sHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return sDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sUp.Contains(key);
        }

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// A queued key counts as down and held for one frame only, and as up on the next. The
        /// engine's GetKey stays true for as long as a key is held. For example, A queued before
        /// frame 1 gives GetKeyDown and GetKey on frame 1 and GetKeyUp on frame 2, with GetKey
        /// already false on frame 2.
        /// </summary>
        internal static void BeginFrame()
        {
            sUp.Clear();
            sUp.UnionWith(sLastHeld);
            sDown.Clear();
            sDown.UnionWith(sPending);
            sHeld.Clear();
            sHeld.UnionWith(sPending);
            sPending.Clear();
        }

        internal static void EndFrame()
        {
            sLastHeld.Clear();
            sLastHeld.UnionWith(sHeld);
            sHeld.Clear();
            sDown.Clear();
            sUp.Clear();
        }

        internal static void Clear()
        {
            sPending.Clear();
            EndFrame();
            sLastHeld.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        private static string sDataPath;

        // Set only through StandIn.EngineHost.Platform; WindowsEditor by default.
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsEditor;

        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        // A folder under the user's data folder.
        public static string persistentDataPath
        {
            get
            {
                if (sDataPath == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root))
                    {
                        root = Path.GetTempPath();
                    }
                    // The folder is the same for every program here, unlike the engine's, which is
                    // named after the company and product.
                    sDataPath = Path.Combine(root, "UnityEngineStandIn", "Launcher");
                    Directory.CreateDirectory(sDataPath);
                }
                return sDataPath;
            }
        }
    }

    // Values are kept in memory and written to a file under persistentDataPath by Save.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> sValues;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        // Each key is stored as a pair of type tag and invariant-culture text,
                        // such as "volume": ["float", "0.5"], unlike the engine's store.
                        Dictionary<string, string[]> saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                        foreach (KeyValuePair<string, string[]> e in saved)
                        {
                            CultureInfo c = CultureInfo.InvariantCulture;
                            sValues[e.Key] = e.Value[0] == "int" ? int.Parse(e.Value[1], c)
                                : e.Value[0] == "float" ? (object)float.Parse(e.Value[1], c) : e.Value[1];
                        }
                    }
                }
                return sValues;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void Save()
        {
            Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> e in Values)
            {
                string type = e.Value is int ? "int" : e.Value is float ? "float" : "string";
                saved[e.Key] = new[] { type, Convert.ToString(e.Value, CultureInfo.InvariantCulture) };
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }

        // Drops the values in memory; with deleteFile also the saved file.
        internal static void Clear(bool deleteFile)
        {
            sValues = null;
            if (deleteFile && File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly string mText;

        internal TextAsset(string text)
        {
            mText = text;
        }

        public string text
        {
            get { return mText; }
        }
    }

    // Reads the folder StandIn.EngineHost.ResourcesPath: .txt and .json files load as TextAsset, .png files as Texture2D.
    // Anything else, or a missing file, loads as null. A loaded asset is kept and given again for the same path.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Clear()
        {
            sCache.Clear();
        }

        internal static void Add(string path, Object asset)
        {
            sCache[path] = asset;
        }

        internal static bool IsPrefab(Object asset)
        {
            return sCache.ContainsValue(asset);
        }

        public static Object Load(string path)
        {
            string root = EngineHost.ResourcesPath;
            if (path != null && sCache.TryGetValue(path, out Object cached) && cached != null)
            {
                return cached;
            }
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path))
            {
                return null;
            }
            Object asset = LoadFile(root, path);
            if (asset != null)
            {
                sCache[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            // The first file with the matching name is loaded and then cast, so a wrong type gives
            // null even when a file of the asked type exists. For example, with icon.json and
            // icon.png, Load<Texture2D>("icon") returns null. The engine instead returns the first
            // asset of type T.
            return Load(path) as T;
        }

        // The asset is there at once; the request is done on the next frame.
        public static ResourceRequest LoadAsync(string path)
        {
            ResourceRequest request = new ResourceRequest(Load(path));
            SceneManagement.SceneManager.sOtherOps.Add(request);
            return request;
        }

        /// <summary>
        /// Nothing is unloaded in this stub, because the cache keeps every loaded asset, while the
        /// engine frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            SceneManagement.SceneManager.sOtherOps.Add(op);
            return op;
        }

        private static Object LoadFile(string root, string path)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext == ".txt" || ext == ".json")
                {
                    return new TextAsset(File.ReadAllText(f)) { name = file };
                }
                if (ext == ".png")
                {
                    Texture2D texture = new Texture2D(2, 2);
                    if (ImageConversion.LoadImage(texture, File.ReadAllBytes(f)))
                    {
                        texture.name = file;
                        return texture;
                    }
                }
            }
            return null;
        }
    }

    // Prints to standard output; errors are also kept in StandIn.EngineHost.Errors.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            string text = Text(message);
            Console.WriteLine("Error: " + text);
            EngineHost.Errors.Add(text);
        }

        internal static void LogException(Exception e)
        {
            LogError(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
