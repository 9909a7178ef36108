// Stand-in for the Unity engine's services: Time, Input (fed by the host's commands), PlayerPrefs (one JSON file),
// Resources (files under Resources/), Debug, Application, Screen, LayerMask, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }
        internal static void ResetClock() { timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }

    public enum KeyCode { None = 0, Space = 32, Alpha1 = 49, A = 97, D = 100, E = 101, F = 102, Q = 113 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys and touches come from the host's commands: a key goes down on one frame and up on a later one.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly Queue<(KeyCode key, bool down)> s_Pending = new Queue<(KeyCode, bool)>();
        static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool GetKey(KeyCode k) => s_Held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => s_Down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => s_Up.Contains(k);
        public static int touchCount => s_Touches.Count;
        public static Touch[] touches => s_Touches.ToArray();

        /// <summary>Queues a key going down (it goes down on the next frame).</summary>
        public static void Press(KeyCode k) => s_Pending.Enqueue((k, true));
        /// <summary>Queues a key coming up (on the frame after any earlier change of that key).</summary>
        public static void Release(KeyCode k) => s_Pending.Enqueue((k, false));
        /// <summary>Sets the touches the next frames see (the key-layout editor reads them).</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches.Clear(); s_Touches.AddRange(touches); }

        /// <summary>
        /// Applies queued key changes in order but stops at the second change of any one key, so a
        /// press and a release of the same key land on separate frames; Unity reads key state from
        /// the devices instead.
        /// </summary>
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            var changed = new HashSet<KeyCode>();
            while (s_Pending.Count > 0 && !changed.Contains(s_Pending.Peek().key))
            {
                var (k, down) = s_Pending.Dequeue();
                changed.Add(k);
                if (down && s_Held.Add(k)) s_Down.Add(k);
                if (!down && s_Held.Remove(k)) s_Up.Add(k);
            }
        }
        internal static void ResetAll() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Pending.Clear(); s_Touches.Clear(); }
    }

    /// <summary>PlayerPrefs kept in one JSON file: the path from PLAYERPREFS_FILE, default PlayerPrefs.json in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> s_Prefs;
        public static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p.Length > 0 ? p : "PlayerPrefs.json";
        static Dictionary<string, JToken> Prefs
        {
            get
            {
                if (s_Prefs == null)
                    s_Prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>() : new Dictionary<string, JToken>();
                return s_Prefs;
            }
        }
        public static int GetInt(string key, int def = 0) => Prefs.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : def;
        public static float GetFloat(string key, float def = 0) => Prefs.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? (float)v : def;
        public static string GetString(string key, string def = "") => Prefs.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : def;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = new JValue((double)value);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        /// <summary>
        /// Writes the file only when Save is called; Unity also writes its preferences to disk when
        /// the application quits.
        /// </summary>
        public static void Save() { if (s_Prefs != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Prefs, Formatting.Indented)); }
        /// <summary>Forgets what is in memory, so the next read comes from the file (a new start of the game).</summary>
        public static void Reload() => s_Prefs = null;
    }

    public class TextAsset : Object
    {
        public string text = "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    /// <summary>Resources.Load from the Resources/ folder: text files as TextAsset, *.asset JSON files as ScriptableObjects,
    /// prefabs as blank objects built from the scene data, other assets as blank assets named after the path.</summary>
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        /// <summary>The Resources folder: RESOURCES_DIR, else the nearest Resources/ above the program or the working folder.</summary>
        public static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                var env = Environment.GetEnvironmentVariable("RESOURCES_DIR");
                if (!string.IsNullOrEmpty(env)) return s_Root = env;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (File.Exists(Path.Combine(d.FullName, "Resources", "SceneData.json"))) return s_Root = Path.Combine(d.FullName, "Resources");
                return s_Root = "Resources";
            }
        }
        internal static void ClearCache() => s_Cache.Clear();

        internal static bool IsAssetType(Type t) => typeof(AudioClip).IsAssignableFrom(t) || typeof(Sprite).IsAssignableFrom(t) || typeof(Texture).IsAssignableFrom(t)
            || typeof(Material).IsAssignableFrom(t) || typeof(TextAsset).IsAssignableFrom(t) || typeof(UnityEngine.U2D.SpriteAtlas).IsAssignableFrom(t)
            || typeof(ScriptableObject).IsAssignableFrom(t) || typeof(AnimationClip).IsAssignableFrom(t);

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// A missing file still yields a blank asset of an asset type, or a newly built prefab
        /// object, where Unity's Resources.Load returns null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (s_Cache.TryGetValue((path, type), out var cached) && cached) return cached;
            Object result = null;
            string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Root, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Root, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            string name = Path.GetFileName(path);
            if (file != null && file.EndsWith(".asset") && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                var json = JObject.Parse(File.ReadAllText(file));
                var so = (ScriptableObject)Activator.CreateInstance(Engine.FindType((string)json["m_Script"]) ?? type, true);
                JsonConvert.PopulateObject(json.ToString(), so);
                so.name = name;
                result = so;
            }
            else if (type == typeof(TextAsset) || type == typeof(Object) && file != null)
            {
                if (file == null) return null;
                result = new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            else if (IsAssetType(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                result = asset;
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = s_Cache.TryGetValue((path, typeof(GameObject)), out var p) ? (GameObject)p : null;
                if (prefab == null)
                {
                    prefab = Engine.CreateObject(name, null, true, path);
                    s_Cache[(path, typeof(GameObject))] = prefab;
                }
                result = type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            if (result != null) s_Cache[(path, type)] = result;
            return result;
        }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    /// <summary>The engine log goes to standard error, so that standard output holds only the screen.</summary>
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static TextWriter Out = Console.Error;
        static void Write(string kind, object msg) { if (unityLogger.logEnabled) Out.WriteLine(kind + msg); }
        public static void Log(object msg) => Write("", msg);
        public static void LogError(object msg) => Write("error: ", msg);
        public static void LogException(Exception e) => Write("exception: ", e);
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Both draw nothing here; Unity draws gizmos in the editor's Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawSphere(Vector3 c, float r) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Gives the same fixed platform and working-folder paths wherever the program runs; Unity
        /// reports the real platform and a per-user persistent data folder.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string dataPath => Directory.GetCurrentDirectory();
        public static string streamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        public static string persistentDataPath => Directory.GetCurrentDirectory();
    }

    public static class Screen
    {
        /// <summary>
        /// Plain writable fields with a fixed starting size; in Unity they are read-only and report
        /// the real display size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy", "Soul", "Dart" };
        public int value;
        public static int NameToLayer(string name) => Array.IndexOf(s_Names, name);
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string name) => Engine.LoadScene(name);
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
