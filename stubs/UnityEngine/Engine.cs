// Stand-in for Unity's engine services: Time, Input, Screen, Camera, PlayerPrefs (kept in a file), Resources,
// Debug, Application, attributes, and the renderer, animation, particle and audio components (they hold state, draw nothing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static void Reset() { time = deltaTime = 0; frameCount = 0; timeScale = 1; }
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale; time += deltaTime;
            frameCount++;
        }
    }

    /// <summary>
    /// Only a few of Unity's key codes exist here; the ones present keep Unity's numbers.
    /// </summary>
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Vector3 _pointer, _cur, _last;
        static bool _held, _wasHeld, _setHeld;
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _lastKeys = new HashSet<KeyCode>(), _setKeys = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static Vector3 mousePosition { get { return _cur; } }

        /// <summary>The host's pointer for the next frames (screen pixels), held or not.</summary>
        public static void SetPointer(Vector3 screen, bool held) { _pointer = screen; _setHeld = held; }
        /// <summary>The host's key state for the next frames.</summary>
        public static void SetKey(KeyCode key, bool held) { if (held) _setKeys.Add(key); else _setKeys.Remove(key); }

        internal static void Reset() { _pointer = _cur = _last = Vector3.zero; _held = _wasHeld = _setHeld = false; _setKeys.Clear(); _keys.Clear(); _over = null; }
        internal static void BeginFrame()
        {
            _wasHeld = _held; _held = _setHeld;
            _last = _cur; _cur = _pointer;
            _lastKeys.Clear(); _lastKeys.UnionWith(_keys); _keys.Clear(); _keys.UnionWith(_setKeys);
        }

        /// <summary>OnMouseEnter/Exit for the collider under the held pointer, as Unity sends them for a touch
        /// (the host sends Down and Up to the object it presses).</summary>
        static GameObject _over;
        internal static void DeliverMouse()
        {
            var over = _held || _wasHeld ? Physics2D.ObjectAt(Camera.main, _cur) : null;
            if (over == _over) return;
            if (_over) EngineLoop.SendMessageAll(_over, "OnMouseExit");
            _over = over;
            if (over) EngineLoop.SendMessageAll(over, "OnMouseEnter");
        }

        /// <summary>
        /// Only button 0 ever reads as held, down or up here, while Unity also reports buttons 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && _held; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && _held && !_wasHeld; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && !_held && _wasHeld; }
        public static bool GetKeyDown(KeyCode k) { return _keys.Contains(k) && !_lastKeys.Contains(k); }
        /// <summary>
        /// At most one touch exists here, fed from the single host pointer, so there is never
        /// multi-touch as on a Unity device.
        /// </summary>
        public static int touchCount { get { return _held || _wasHeld ? 1 : 0; } }
        public static Touch[] touches
        {
            get
            {
                if (touchCount == 0) return new Touch[0];
                var phase = !_wasHeld ? TouchPhase.Began : !_held ? TouchPhase.Ended : _cur != _last ? TouchPhase.Moved : TouchPhase.Stationary;
                return new[] { new Touch { position = _cur, deltaPosition = _cur - _last, phase = phase } };
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable fields that start at 720 by 1280 pixels and 320 dpi; in Unity these are
        /// read-only and report the real display.
        /// </summary>
        public static int width = 720, height = 1280;
        public static float dpi = 320;
    }

    /// <summary>An orthographic camera: maps screen pixels to world units from orthographicSize and the Screen size.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled); } }
        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
        /// <summary>
        /// Ignores the camera's rotation and the orthographic flag, so every camera maps as an
        /// unrotated orthographic one; in Unity a rotated or perspective camera projects
        /// differently.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    /// <summary>Keeps its values in a file: PLAYERPREFS_PATH, or playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        public static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) _values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return _values;
            }
        }
        /// <summary>Forgets what is in memory, so that the next read loads the file again (a new start).</summary>
        public static void Reload() { _values = null; }
        public static IEnumerable<KeyValuePair<string, string>> All { get { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); } }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void SetInt(string key, int v) { Values[key] = "i:" + v.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float v) { Values[key] = "f:" + v.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string v) { Values[key] = "s:" + v; }
        public static int GetInt(string key, int def = 0)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : def;
        }
        public static float GetFloat(string key, float def = 0)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("f:") ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : def;
        }
        public static string GetString(string key, string def = "")
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : def;
        }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>Marks a static method of the game that builds the prefab Resources.Load finds under the path.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PrefabAttribute : Attribute
    {
        public readonly string Path;
        public PrefabAttribute(string path) { Path = path; }
    }

    /// <summary>Returns the game's prefabs (built once by their [Prefab] methods, the same template every time) and,
    /// for art, a blank placeholder named after its path.</summary>
    public static class Resources
    {
        static Dictionary<string, MethodInfo> _builders;
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        static Dictionary<string, MethodInfo> Builders
        {
            get
            {
                if (_builders != null) return _builders;
                _builders = new Dictionary<string, MethodInfo>();
                var stubs = typeof(PrefabAttribute).Assembly.GetName().Name;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == stubs)))
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var m in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                        foreach (var p in m.GetCustomAttributes<PrefabAttribute>()) _builders[p.Path] = m;
                }
                return _builders;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            var key = type.Name + ":" + path;
            if (_loaded.TryGetValue(key, out var o) && o) return o;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (!Builders.TryGetValue(path, out var m)) return null;
                var go = EngineLoop.BuildAsset(() => (GameObject)m.Invoke(null, null));
                go.name = path.Substring(path.LastIndexOf('/') + 1);
                o = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else
            {
                // A type other than GameObject or a component is never missing here: it gets a
                // fresh blank instance, whereas Unity returns null when no asset lies at the path.
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
            }
            return _loaded[key] = o;
        }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host and the tests may point it elsewhere.</summary>
        public static Action<string> Sink = s => Console.Error.WriteLine(s);
        public static void Log(object m) { Sink(m == null ? "Null" : m.ToString()); }
        public static void Log(object m, Object context) { Log(m); }
        /// <summary>
        /// Errors and exceptions go to the same sink as plain logs with no error marking, and the
        /// context is ignored; Unity tags them as errors and links the context.
        /// </summary>
        public static void LogError(object m) { Log(m); }
        public static void LogError(object m, Object context) { Log(m); }
        public static void LogException(Exception e) { Log(e); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public static class Application
    {
        /// <summary>
        /// A settable field that defaults to Android; in Unity the platform is read-only and
        /// reflects where the game runs.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string loadedLevelName = "HomeScene";
        /// <summary>The last URL the game asked to open (no browser here).</summary>
        public static string LastOpenedURL;
        public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("OpenURL " + url); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }

    public struct CharacterInfo { public int advance; }
    public class Font : Object
    {
        /// <summary>No glyphs here: every character advances by half the size.</summary>
        public bool GetCharacterInfo(char c, out CharacterInfo info, int size) { info = new CharacterInfo { advance = size / 2 }; return true; }
    }
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string html, out Color color)
        {
            color = Color.white;
            var h = html.TrimStart('#');
            // Accepts only six or eight hex digits, with or without '#'; Unity also takes three or
            // four digits and colour names, and reads hex only after '#'.
            if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return false;
            if (h.Length == 6) v = v << 8 | 0xff;
            color = new Color((v >> 24 & 0xff) / 255f, (v >> 16 & 0xff) / 255f, (v >> 8 & 0xff) / 255f, (v & 0xff) / 255f);
            return true;
        }
    }
    public class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite is 64 by 64 pixels with unit bounds here, whereas Unity takes these from
        /// the sprite's texture and import settings.
        /// </summary>
        public Rect rect = new Rect(0, 0, 64, 64);
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }
    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public void SetFloat(string n, float v) { _props[n] = v; }
        public void SetColor(string n, Color v) { _props[n] = v; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material _material = new Material();
        public Material material { get { return _material; } set { _material = value; } }
        /// <summary>
        /// True whenever the renderer is enabled and active, whereas Unity's isVisible means some
        /// camera sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// Taken from the transform's position and lossy scale alone, not from a sprite or mesh as
        /// in Unity.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    /// <summary>No clips run.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string n) { }
    }

    /// <summary>Once told to play, it counts as playing for a clip's length (one second).</summary>
    public class Animation : Behaviour
    {
        float _until = -1;
        public bool isPlaying { get { return Time.time < _until; } }
        public bool Play() { _until = Time.time + 1; return true; }
    }

    /// <summary>Holds the settings it is given; no particles.</summary>
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
        }
        public class VelocityOverLifetimeModule { public MinMaxCurve x, y; }
        readonly VelocityOverLifetimeModule _vel = new VelocityOverLifetimeModule();
        public VelocityOverLifetimeModule velocityOverLifetime { get { return _vel; } }
        public Color startColor;
    }

    public class AudioClip : Object { }
    /// <summary>No sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public void Play() { }
        public void PlayOneShot(AudioClip c) { }
    }

    public class Canvas : Behaviour { public int sortingOrder; }
}
