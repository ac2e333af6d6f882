// Stand-in for UnityEngine's PlayerPrefs, Resources, Debug, WWW and the SerializeField/HideInInspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Int preferences kept in persistentDataPath/PlayerPrefs.txt ("key<TAB>value" lines).
    public sealed class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // Read at first use after the path is set (again when the path changes).
        static void Load()
        {
            if (loadedFrom == Application.persistentDataPath) return;
            loadedFrom = Application.persistentDataPath;
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.LastIndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            Load();
            int v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Each SetInt here rewrites the whole file at once, whereas Unity keeps the change in
            // memory until Save is called or the application quits.
            Load();
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in values) sb.Append(kv.Key).Append('\t').Append(kv.Value).Append('\n');
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    // Assets under EngineHost.ResourcesPath: text files become TextAssets; art and sound are blank placeholders named by their path.
    public sealed class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".bytes" };

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = (systemTypeInstance == typeof(AudioClip) ? "audio:" : "") + path;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null) return found;
            Object asset = null;
            if (systemTypeInstance == null || systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
                    if (File.Exists(file)) { asset = new TextAsset(File.ReadAllBytes(file)); break; }
                }
            }
            // A path with no matching text file still gives an asset here: an AudioClip when that
            // type was asked for, otherwise a blank 256x256 Texture2D whatever type was asked.
            // Unity's Resources.Load returns null for a path that has no asset.
            if (asset == null)
                asset = systemTypeInstance == typeof(AudioClip) ? (Object)new AudioClip() : new Texture2D(256, 256);
            asset.name = path;
            loaded[key] = asset;
            return asset;
        }

        // Drops the asset from the cache; a later Load gives a fresh copy.
        public static void UnloadAsset(Object assetToUnload)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> kv in loaded) if ((object)kv.Value == (object)assetToUnload) keys.Add(kv.Key);
            foreach (string k in keys) loaded.Remove(k);
        }
    }

    public sealed class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { EngineHost.Log(Text(message)); }
        public static void LogError(object message) { EngineHost.Log("Error: " + Text(message)); }
    }

    // No network here: a WWW is made having fetched nothing.
    public sealed class WWW
    {
        public WWW(string url) { this.url = url; }

        public string url { get; private set; }

        // As Unity's: UTF-8 bytes; space as '+'; controls, non-ASCII and @&;:<>=?"'/\!#%+$,{}|^[]` as lowercase %xx.
        public static string EscapeURL(string s)
        {
            const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == 32) sb.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
