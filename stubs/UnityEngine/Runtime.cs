// Stand-in for the Unity engine (not the engine itself): time, screen, input, logging, saved
// prefs, the camera, trigger colliders, audio and looks, written from the game's callers. Audio
// and looks keep the state the game sets and reads; nothing is played or drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The static classes hold process-wide state that PlayerLoop advances and resets. Step moves
    /// Time, EndFrame ends Input's one-frame phases, and Camera maps points using a fixed field of
    /// view and the screen's aspect ratio, while colliders supply world-space boxes for the trigger
    /// and point checks.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is settable here and starts at 1080 by 1920, whereas Unity's
        /// Screen.width and height are read-only and report the actual display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host feeds one finger and the back key; a began, moved or ended phase lasts one frame.
    public static class Input
    {
        static Touch? finger;
        static bool escape;
        public static int touchCount => finger.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored, so every index gives the one finger. With no finger, reading Value
        /// throws InvalidOperationException.
        /// </summary>
        public static Touch GetTouch(int index) => finger.Value;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;

        public static void SetFinger(TouchPhase phase, Vector2 position)
        {
            finger = new Touch { phase = phase, position = position };
            mousePosition = position;
        }

        public static void PressEscape() => escape = true;

        internal static void EndFrame()
        {
            escape = false;
            if (finger?.phase == TouchPhase.Ended) finger = null;
            else if (finger.HasValue) finger = new Touch { phase = TouchPhase.Stationary, position = finger.Value.position };
        }

        internal static void Reset() { finger = null; escape = false; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        // A device without an advertising identifier.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            callback("", false, "no advertising identifier on this device");
            return false;
        }
    }

    // Kept in memory; Load and Save read and write the file the host names, one key a line.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void Load(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t', 3);
                if (p.Length < 3) continue;
                values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" +
                Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    // A perspective camera with a 60 degree vertical field of view, looking along its +z.
    public class Camera : Behaviour
    {
        const float HalfFovTan = 0.57735027f;
        public static Camera main => PlayerLoop.SceneObjects(false).Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float half = v.z * HalfFovTan, aspect = (float)Screen.width / Screen.height;
            return new Vector3(v.x / (half * aspect) * 0.5f + 0.5f, v.y / half * 0.5f + 0.5f, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float half = s.z * HalfFovTan, aspect = (float)Screen.width / Screen.height;
            var v = new Vector3((s.x / Screen.width - 0.5f) * 2 * half * aspect, (s.y / Screen.height - 0.5f) * 2 * half, s.z);
            return transform.position + transform.rotation * v;
        }
    }

    public class Collider : Component
    {
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
    }

    // An axis-aligned box around the object's position, scaled by the object's scale.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Rotation and a center offset are not taken into account, unlike Unity's BoxCollider,
        /// whose box turns with the object.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var s = Vector3.Scale(size, transform.lossyScale);
            var h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            return (transform.position - h, transform.position + h);
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var s = transform.lossyScale;
            var h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0) / 2;
            return (transform.position - h, transform.position + h);
        }
    }

    // Its box is the bounds of its points in world space.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public int GetTotalPointCount() => points.Length;
        /// <summary>
        /// The index is ignored: a single path is kept and each call replaces it, whereas Unity
        /// keeps a separate path for each index.
        /// </summary>
        public void SetPath(int index, Vector2[] path) => points = (Vector2[])path.Clone();
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var w = points.Select(p => transform.TransformPoint(p)).ToList();
            if (w.Count == 0) return base.Bounds();
            return (new Vector3(w.Min(p => p.x), w.Min(p => p.y), 0), new Vector3(w.Max(p => p.x), w.Max(p => p.y), 0));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The first active 2D collider holding the point, else none.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = PlayerLoop.ColliderAt(origin) };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class Sprite : Object { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        /// <summary>
        /// Only two positions exist, so an index of 2 or more throws IndexOutOfRangeException,
        /// whereas Unity sizes the list by positionCount.
        /// </summary>
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class ParticleSystem : Component
    {
        public bool emissionEnabled = true;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Linear between its keys, held flat past the ends.
    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    // Keys are joined by straight lines rather than Unity's tangent-shaped curves,
                    // so values between keys differ from the engine's.
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }
}
