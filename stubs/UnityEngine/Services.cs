// Stand-in for the game engine (UnityEngine): time, input, logging, the application, saved
// preferences, resources, JSON and the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = World.Step, unscaledDeltaTime = World.Step, time, realtimeSinceStartup, timeScale = 1;
        public static int frameCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Input for the current frame, fed by the start program and cleared after the frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool anyDown;
        static Touch[] current = new Touch[0];
        static Vector2 lastTouch;

        public static void PressKey(KeyCode? key) { anyDown = true; if (key.HasValue) down.Add(key.Value); }
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            Vector2 delta = phase == TouchPhase.Began ? Vector2.zero : position - lastTouch;
            lastTouch = position;
            current = new[] { new Touch { position = position, deltaPosition = delta, phase = phase, tapCount = 1 } };
        }
        internal static void Clear() { down.Clear(); anyDown = false; current = new Touch[0]; }

        public static bool anyKeyDown => anyDown;
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static int touchCount => current.Length;
        public static Touch[] touches => current.ToArray();
        public static Touch GetTouch(int i) => current[i];
    }

    public static class Debug
    {
        public static void Log(object m) => World.Print("[log] " + m);
        public static void LogWarning(object m) => World.Print("[warning] " + m);
        public static void LogError(object m) => World.Print("[error] " + m);
    }

    public static class Application
    {
        /// <summary>The save folder; the start program sets it.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-save");
        /// <summary>
        /// This stub only prints the address, while Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => World.Print("[open] " + url);
    }

    /// <summary>Preferences kept in a JSON file in the save folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        public static void Forget() => values = null;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static void SetString(string k, string v) { Values[k] = v; Save(); }
        public static string GetString(string k, string d = "") => Values.TryGetValue(k, out string v) ? v : d;
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Loads from the Resources folder copied beside the program; the path has no extension.</summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (type == typeof(TextAsset)) return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (type == typeof(Sprite) || type == typeof(Texture2D))
            {
                Texture2D tex = new Texture2D(1, 1) { name = Path.GetFileName(path) };
                tex.LoadImage(System.IO.File.ReadAllBytes(file));
                return type == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            // Any other asset type gives null even when a matching file exists, unlike Unity,
            // which also loads prefabs, audio and other assets from Resources.
            return null;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>The engine's JSON rules: public and [SerializeField] fields only, no properties or dictionaries.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields picks up public fields only, so a private field
        /// marked [SerializeField] is left out here, unlike Unity, which writes it; this stub also
        /// does not require [Serializable] on the classes of nested fields, as Unity does.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString | System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Rules } }
        };

        static void Rules(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            // Like the engine, a class without a parameterless constructor is made without running one.
            if (!info.Type.IsValueType && info.Type.GetConstructor(Type.EmptyTypes) == null)
                info.CreateObject = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(info.Type);
            foreach (JsonPropertyInfo p in info.Properties.ToList())
            {
                bool dictionary = typeof(System.Collections.IDictionary).IsAssignableFrom(p.PropertyType);
                if (!(p.AttributeProvider is FieldInfo f) || dictionary || f.IsNotSerialized || f.IsInitOnly) info.Properties.Remove(p);
            }
            if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(info.Type))
            {
                info.OnSerializing = o => ((ISerializationCallbackReceiver)o).OnBeforeSerialize();
                info.OnDeserialized = o => ((ISerializationCallbackReceiver)o).OnAfterDeserialize();
            }
        }

        public static string ToJson(object o, bool pretty = false) =>
            o == null ? "" : JsonSerializer.Serialize(o, o.GetType(), pretty ? new JsonSerializerOptions(options) { WriteIndented = true } : options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type t) => JsonSerializer.Deserialize(json, t, options);
    }

    public enum ScreenOrientation { LandscapeLeft, AutoRotation }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
    }
}
