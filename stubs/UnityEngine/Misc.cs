// Stand-in for the Unity engine's platform, input, logging, prefs, JSON, physics, animation,
// audio and camera members: plain (no renderer, no sound, no touch screen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, where platform gives the platform the
        /// game is running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; }

        /// <summary>Every URL the game asked to open, newest last (there is no browser here).</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static int pressFrame = -1;
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        /// <summary>True in the frame of a tap (mouse button 0 going down).</summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressFrame == Time.frameCount; }
        /// <summary>A tap on the screen: mouse button 0 goes down in the next frame.</summary>
        public static void Tap() { pressFrame = Time.frameCount + 1; }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(kind + message);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>The one file the prefs are kept in (a setting; default under the user's home).</summary>
        public static string path = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-playerprefs.json");
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static Dictionary<string, JsonElement> Values()
        {
            if (values == null || loadedFrom != path) {
                loadedFrom = path;
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = JsonSerializer.SerializeToElement(value);
            // Every set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void DeleteAll() { Values().Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

        /// <summary>
        /// System.Text.Json here also writes and reads public properties and leaves out non-public
        /// fields, unlike Unity's JsonUtility, which works on serializable fields only.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException("No Java VM here."); }
        public T Get<T>(string fieldName) { throw new PlatformNotSupportedException("No Java VM here."); }
        public T GetStatic<T>(string fieldName) { throw new PlatformNotSupportedException("No Java VM here."); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>Whether two boxes overlap (sizes as set, scale left out as in Raycast).</summary>
        internal static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca = (Vector2)a.transform.position + a.offset, cb = (Vector2)b.transform.position + b.offset;
            return Math.Abs(ca.x - cb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(ca.y - cb.y) < (a.size.y + b.size.y) / 2;
        }

        /// <summary>Casts along the x or y axis against the boxes of live objects on the mask's layers.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (distance < 0) { direction = direction * -1f; distance = -distance; }
            Vector2 end = origin + direction * distance;
            foreach (var go in Engine.objects.ToList()) {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                var box = go.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled) continue;
                Vector2 centre = (Vector2)go.transform.position + box.offset;
                float hx = box.size.x / 2, hy = box.size.y / 2;
                float minX = Math.Min(origin.x, end.x), maxX = Math.Max(origin.x, end.x);
                float minY = Math.Min(origin.y, end.y), maxY = Math.Max(origin.y, end.y);
                if (maxX >= centre.x - hx && minX <= centre.x + hx && maxY >= centre.y - hy && minY <= centre.y + hy) {
                    // The first box found in object order is returned, not the nearest, unlike
                    // Unity, whose Raycast returns the closest hit.
                    return new RaycastHit2D { collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// The size is the object's local scale whatever the sprite, unlike Unity, where bounds is
        /// the world-space box of what is drawn.
        /// </summary>
        public Bounds bounds { get { return new Bounds { size = transform.localScale }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Keeps the state it was told to play and the time spent in it (one second a loop).</summary>
    public class Animator : Behaviour
    {
        string state = "";
        float since;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>A state already playing goes on, as the engine does when no time is given.</summary>
        public void Play(string stateName)
        {
            if (state == stateName) return;
            state = stateName;
            since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, normalizedTime = (Time.time - since) * speed };
        }
    }

    /// <summary>Plays nothing; keeps the clip, the volume and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Playing never ends by itself here, unlike Unity, where isPlaying turns false when a clip
        /// that does not loop reaches its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            // Disabled cameras are not skipped here, unlike Unity, where main is the first enabled
            // camera tagged MainCamera.
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
