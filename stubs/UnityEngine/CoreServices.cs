// Stand-in for the Unity engine (UnityEngine) written for this project, since Unity can't run here:
// Screen, Application, Debug, Gizmos, PlayerPrefs, JsonUtility and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at a 1080 by 1920 portrait default unless host code sets
        /// them, unlike Unity, which reports the real display or window size.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        public static string persistentDataPath { get { return UnityHost.DataPath; } }

        /// <summary>The player the program runs as: the desktop player of the machine's system (not a phone).</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// Always true here, unlike Unity, where it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { UnityHost.AddLog(Text(message), false); }
        /// <summary>
        /// Warnings are passed on as plain messages, the same as Log, unlike Unity, which records
        /// them with a separate warning log type.
        /// </summary>
        public static void LogWarning(object message) { UnityHost.AddLog(Text(message), false); }
        public static void LogError(object message) { UnityHost.AddLog(Text(message), true); }
        public static void LogException(Exception exception) { UnityHost.LogException(exception); }
    }

    /// <summary>Editor drawing aids: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath: loaded on first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        internal static string FilePath { get { return Path.Combine(UnityHost.DataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
                    {
                        if (p.Value.Type == JTokenType.Integer) data[p.Key] = p.Value.Value<int>();
                        else if (p.Value.Type == JTokenType.Float) data[p.Key] = p.Value.Value<float>();
                        else data[p.Key] = p.Value.Value<string>();
                    }
                }
                return data;
            }
        }

        internal static void Unload() { data = null; }

        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data)); }
    }

    /// <summary>Unity's JSON of fields: public or [SerializeField], not properties (handed on to Newtonsoft.Json).</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Any type Newtonsoft.Json handles is accepted here, including top-level arrays,
        /// primitives and dictionary fields, unlike Unity's JsonUtility, which rejects or skips
        /// them.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> list = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                            list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    /// <summary>
    /// No asset files here: Load gives a blank asset of the asked type named after the path's last segment, cached
    /// per path (DESIGN.md rule 3). A GameObject (or component) asks for a blank prefab: an object outside the scene
    /// carrying the project's MonoBehaviour whose class name is the last segment, when there is one.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type type = systemTypeInstance;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path, name);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object asset) && asset != null) return asset;
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            cache[key] = asset;
            return asset;
        }

        static GameObject Prefab(string path, string name)
        {
            string key = "prefab:" + path;
            if (cache.TryGetValue(key, out Object cached) && cached != null) return (GameObject)cached;
            GameObject go = new GameObject(name);
            go.asset = true;
            go.blank = true;
            Type script = FindScript(name);
            if (script != null) go.AddComponent(script);
            cache[key] = go;
            return go;
        }

        internal static Type FindScript(string name)
        {
            if (scripts.TryGetValue(name, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == typeof(Object).Assembly || asm.IsDynamic || found != null) continue;
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                    if (t != null && t.Name == name && !t.IsAbstract && !t.ContainsGenericParameters && typeof(MonoBehaviour).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
            }
            scripts[name] = found;
            return found;
        }

        internal static void Clear() { cache.Clear(); }
    }
}
