// Stand-in for the engine (UnityEngine): time, logging, the application, resources, player
// preferences kept in a file, the device's fixed description and the editor attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Game time: every clock counts frames of 1/60 s, never the wall clock.</summary>
    public static class Time
    {
        static double scaled, unscaled;
        static float scale = 1f;
        internal static bool inFixedStep;

        internal static void Reset()
        {
            scaled = 0;
            unscaled = 0;
            scale = 1f;
        }

        internal static void Advance()
        {
            unscaled += Engine.FrameTime;
            scaled += Engine.FrameTime * scale;
        }

        internal static double timeDouble { get { return scaled; } }
        public static float time { get { return (float)scaled; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : Engine.FrameTime * scale; } }
        public static float fixedDeltaTime { get { return Engine.FixedStep; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static int frameCount { get { return Engine.FrameCount; } }
        public static float timeScale { get { return scale; } set { scale = value; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(Convert.ToString(message)); }
        public static void LogWarning(object message) { Engine.Output("Warning: " + message); }

        public static void LogError(object message)
        {
            Engine.LogError(Convert.ToString(message));
            Engine.Output("Error: " + message);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports done in this stub, while Unity's operation finishes only after its work
        /// is complete.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public static class Application
    {
        static string persistent = Path.GetTempPath();
        internal static string loadedLevelNameValue = "";

        /// <summary>The last address OpenURL was given.</summary>
        public static string LastOpenedURL { get; private set; }
        public static bool QuitRequested { get; private set; }

        internal static void Reset(string persistentDataPath)
        {
            persistent = persistentDataPath;
            Directory.CreateDirectory(persistent);
            loadedLevelNameValue = "";
            LastOpenedURL = null;
            QuitRequested = false;
        }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
        public static string loadedLevelName { get { return loadedLevelNameValue; } }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Engine.Output("OpenURL: " + url);
        }

        public static void Quit()
        {
            QuitRequested = true;
            Engine.Output("Application.Quit");
        }

        /// <summary>
        /// Always Android in this stub, whatever the machine, while Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string persistentDataPath { get { return persistent; } }
        public static int targetFrameRate { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string deviceUniqueIdentifier { get { return "0000000000000000"; } }
        public static string operatingSystem { get { return "Android OS (headless)"; } }
    }

    /// <summary>
    /// Prefabs the host registered by path; else src/Resources/&lt;path&gt;.json read into the
    /// ScriptableObject named by its "m_Script" field. The same path gives the same object.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset() { loaded.Clear(); }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type type)
        {
            Object found = Engine.FindResource(path);
            if (found != null) return found;
            if (loaded.TryGetValue(path, out found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement root = doc.RootElement;
                JsonElement script;
                if (root.TryGetProperty("m_Script", out script)) type = FindType(script.GetString()) ?? type;
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
                var asset = (Object)JsonFields.Read(root, type);
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
                return asset;
            }
        }

        static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null);
        }

        /// <summary>
        /// Nothing is unloaded in this stub, and the returned operation is already done; Unity
        /// unloads assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>Fills an object's fields from JSON by name, as the engine reads a serialized asset.</summary>
    internal static class JsonFields
    {
        internal static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(float)) return e.GetSingle();
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            if (type == typeof(Sprite)) return Sprite.Placeholder(e.GetString(), 1f, 1f);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => Read(x, element)).ToList();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object x in items) list.Add(x);
                return list;
            }
            object o = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) f.SetValue(o, Read(p.Value, f.FieldType));
            }
            return o;
        }
    }

    /// <summary>Player preferences, kept as JSON in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }

        /// <summary>
        /// The file is written only here. Unity also writes preferences when the application quits,
        /// and this stub does not.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class ContextMenuItemAttribute : Attribute { public ContextMenuItemAttribute(string name, string function) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
