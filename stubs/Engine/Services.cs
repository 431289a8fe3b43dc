// Stand-in for the Unity engine's services (UnityEngine): PlayerPrefs, JsonUtility, Application, Screen, Resources
// with text and audio assets, and Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // Saved to a file outside the project (UNITY_PLAYERPREFS names another), so progress survives a restart.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.json");

        static Store Data => store ?? (store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store());

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            // Each set writes the whole store to the file at once, unlike Unity, which writes
            // preferences to disk on quit or on PlayerPrefs.Save.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        internal static void Reset() => store = null;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json fills public fields and settable public properties but not private
        /// [SerializeField] fields, whereas Unity's JsonUtility fills serialized fields, private
        /// ones with the attribute included, and skips properties.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public enum SystemLanguage
    {
        English,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (culture == "en" || culture.StartsWith("en-")) return SystemLanguage.English;
                if (culture.StartsWith("zh-Hans") || culture == "zh-CN" || culture == "zh-SG") return SystemLanguage.ChineseSimplified;
                if (culture.StartsWith("zh-Hant") || culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO") return SystemLanguage.ChineseTraditional;
                // Every other culture gives Unknown, where Unity tells many more languages apart.
                return SystemLanguage.Unknown;
            }
        }

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? NetworkReachability.ReachableViaLocalAreaNetwork
                : NetworkReachability.NotReachable;

        public static void OpenURL(string url) => Engine.Print("Open URL: " + url);
    }

    // Set from the player's -screen-width and -screen-height arguments.
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public sealed class TextAsset : Object
    {
        internal TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // The length comes from the WAV header: data bytes over bytes per second.
        internal static AudioClip FromWav(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int channels = 1, rate = 1, bits = 8, data = 0;
            for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(b, i, 4);
                if (chunk == "fmt ")
                {
                    channels = BitConverter.ToInt16(b, i + 10);
                    rate = BitConverter.ToInt32(b, i + 12);
                    bits = BitConverter.ToInt16(b, i + 22);
                }
                else if (chunk == "data")
                {
                    data = BitConverter.ToInt32(b, i + 4);
                }
            }
            return new AudioClip { length = (float)data / (rate * channels * bits / 8) };
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // Prefabs are the objects under the kept root named "Resources"; other assets are files in the Resources
    // folder beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Transform prefab = Engine.roots.Find(go => go.keep && go.name == "Resources")?.transform.Find(path);
            if (prefab != null) return prefab.gameObject as T ?? prefab.GetComponent<T>();
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = file.EndsWith(".wav") ? AudioClip.FromWav(file) : (Object)new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset as T;
        }

        /// <summary>
        /// The request is done at once, with the asset already loaded, while in Unity it may finish
        /// only in a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path), isDone = true };
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public enum KeyCode
    {
        E
    }

    // The player sets the touches and keys of each frame.
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }
}
