// Stand-in for the Unity engine (UnityEngine): time, logging, screen, input, camera, prefs, JSON and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        /// <summary>
        /// Writes to standard output like Log, with no error level or stack trace as in Unity.
        /// </summary>
        public static void LogError(object message) => Console.Out.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable here; in Unity these are read-only and report the real display.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "0f5d3c1e9a7b4e2d8c6a1b3f5e7d9c0a";
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.zaldano.zombies";
    }

    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// True for any pressed key, like GetKeyDown; Unity's is true only in the frame of release.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var c in PlayerLoop.comps)
                    if (c is Camera k && k.en && k.gameObject.activeInHierarchy && k.CompareTag("MainCamera")) return k;
                return null;
            }
        }

        float Unit => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Orthographic and unrotated only, and p.z is ignored, so z stays the camera's; Unity puts
        /// the point p.z units in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true };
        static Data data;
        static string loadedPath;

        class Data
        {
            public Dictionary<string, int> i = new Dictionary<string, int>();
            public Dictionary<string, float> f = new Dictionary<string, float>();
            public Dictionary<string, string> s = new Dictionary<string, string>();
        }

        static Data Current
        {
            get
            {
                if (data == null || loadedPath != path)
                {
                    loadedPath = path;
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path), opts) : new Data();
                }
                return data;
            }
        }

        static void Set<T>(Dictionary<string, T> m, string key, T value)
        {
            DeleteKey(key);
            m[key] = value;
            // Saves to the file at once; Unity keeps changes in memory until Save or quit.
            Save();
        }

        public static bool HasKey(string key) => Current.i.ContainsKey(key) || Current.f.ContainsKey(key) || Current.s.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Current.i.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Current.s.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(Current.i, key, value);
        public static void SetString(string key, string value) => Set(Current.s, key, value);

        public static void DeleteKey(string key)
        {
            Current.i.Remove(key);
            Current.f.Remove(key);
            Current.s.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            data = new Data();
            loadedPath = path;
            File.Delete(path);
        }

        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Current, opts));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    ti =>
                    {
                        if (ti.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = ti.Properties.Count - 1; i >= 0; i--)
                            if (!(ti.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) ti.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), opts);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opts);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(params Type[] types) { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour behaviour;
        internal string methodName;
        internal IEnumerator routine;
        internal Coroutine waitingFor;
        internal int frame;
        internal float resumeTime;
        internal bool done;
    }
}
