// Plain stand-in for the Unity engine: Input, KeyCode, Application, Screen, Debug, PlayerPrefs, JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, E = 101, F = 102, Q = 113, W = 119,
        RightArrow = 275, LeftArrow = 276, F1 = 282, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    /// <summary>Keys and pointer as the host set them; a press between two frames is "down" in the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> host = new HashSet<KeyCode>(), cur = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(),
            pressed = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration => EngineHost.Acceleration;
        public static bool GetKey(KeyCode k) => cur.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);

        internal static void Set(KeyCode k, bool held)
        {
            if (held) { if (host.Add(k)) pressed.Add(k); }
            else host.Remove(k);
        }
        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pressed);
            cur.Clear(); cur.UnionWith(host); cur.UnionWith(pressed);
            pressed.Clear();
        }
        internal static void Clear() { foreach (var s in new[] { host, cur, down, pressed }) s.Clear(); mousePosition = Vector3.zero; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool isPlaying => true;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability =>
            EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        /// <summary>
        /// The URL is only printed to the console, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => EngineHost.QuitRequested = true;
        internal static void Log(string msg, LogType t)
        {
            try { logMessageReceived?.Invoke(msg, "", t); }
            catch (Exception e) { Console.WriteLine("Exception in log handler: " + e.Message); }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The same fixed text is returned every time, unlike Unity, which returns an identifier
        /// for the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Write("", message, LogType.Log);
        public static void LogError(object message) => Write("Error: ", message, LogType.Error);
        /// <summary>
        /// A null message is written as empty text here, unlike Unity, which logs "Null".
        /// </summary>
        static void Write(string prefix, object m, LogType t) { Console.WriteLine(prefix + m); Application.Log(m + "", t); }
    }

    /// <summary>String keys kept as one JSON object in the file at EngineHost.PrefsPath (none: memory only).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static Dictionary<string, string> P { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load()
        {
            var p = EngineHost.PrefsPath;
            prefs = p != null && File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p)) : new Dictionary<string, string>();
        }
        public static bool HasKey(string key) => P.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => P.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Every change is written to the file at once, unlike Unity, which writes on Save or on
        /// quit.
        /// </summary>
        public static void SetString(string key, string value) { P[key] = value; Save(); }
        public static void DeleteKey(string key) { if (P.Remove(key)) Save(); }
        public static void Save()
        {
            if (EngineHost.PrefsPath != null) File.WriteAllText(EngineHost.PrefsPath, JsonSerializer.Serialize(P));
        }
    }

    /// <summary>Public and [SerializeField] fields of [Serializable] classes, arrays, lists, nested classes.</summary>
    public static class JsonUtility
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static string ToJson(object obj) =>
            obj == null ? "" : Write(obj, obj.GetType()).ToJsonString();
        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));

        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            foreach (var f in t.GetFields(Fields))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
        }
        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static JsonNode Write(object v, Type t)
        {
            // A null list, array or nested object is written as JSON null here, unlike Unity,
            // which writes an empty array or an object of default values.
            if (v == null) return t == typeof(string) ? JsonValue.Create("") : null;
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(v));
            if (t.IsPrimitive || v is string) return JsonSerializer.SerializeToNode(v, t);
            var e = Element(t);
            if (e != null) { var a = new JsonArray(); foreach (var x in (IEnumerable)v) a.Add(Write(x, e)); return a; }
            var o = new JsonObject();
            foreach (var f in Serialized(t)) if (f.FieldType.IsValueType || f.FieldType == typeof(string) || Element(f.FieldType) != null || f.FieldType.IsDefined(typeof(SerializableAttribute), false)) o[f.Name] = Write(f.GetValue(v), f.FieldType);
            return o;
        }

        static object Read(JsonNode n, Type t)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<JsonElement>().GetInt32());
            if (t == typeof(string)) return n.GetValue<JsonElement>().GetString();
            if (t.IsPrimitive) return n.GetValue<JsonElement>().Deserialize(t);
            var e = Element(t);
            if (e != null)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (var x in n.AsArray()) list.Add(Read(x, e));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(e, list.Count); list.CopyTo(arr, 0); return arr;
            }
            var obj = Activator.CreateInstance(t, true);
            var o = n.AsObject();
            foreach (var f in Serialized(t)) if (o.TryGetPropertyValue(f.Name, out var fn)) f.SetValue(obj, Read(fn, f.FieldType));
            return obj;
        }
    }
}
