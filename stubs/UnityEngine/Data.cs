// Stand-in for Unity's data parts: PlayerPrefs (kept in a file), JsonUtility (public fields, as
// Unity; System.Text.Json does the work), Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>Keys kept in one file; Save writes it, so a second run finds what the first saved.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file: the host's working folder unless the host is told another.</summary>
        public static string path = "PlayerPrefs.json";
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys =>
            keys ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Keys.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { Keys[key] = value; }

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Keys.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static void SetFloat(string key, float value) { Keys[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Keys, new JsonSerializerOptions { WriteIndented = true })); }
    }

    public static class JsonUtility
    {
        /// <summary>Public fields only; fields holding engine objects are left out.</summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { LeaveOut } }
        };

        static void LeaveOut(JsonTypeInfo info)
        {
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo f) || Engine(f.FieldType)) info.Properties.RemoveAt(i);
        }

        static bool Engine(Type t) => typeof(Object).IsAssignableFrom(t) || (t.IsArray && Engine(t.GetElementType()))
            || (t.IsGenericType && Array.Exists(t.GetGenericArguments(), Engine));

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        /// <summary>A text asset reads Resources/path.csv or .txt beside the program.</summary>
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }

        /// <summary>A GameObject is the prefab the host registered under that path, built once.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != typeof(GameObject)) return Load(path);
            if (!loaded.TryGetValue(path, out GameObject prefab) && UnityPlayer.Prefabs.TryGetValue(path, out Func<GameObject> build))
                loaded[path] = prefab = UnityPlayer.Build(() => UnityPlayer.MakePrefab(build()));
            return prefab;
        }
    }
}
