// Stand-in for Unity's Application, Debug, Screen, Input, Camera, Canvas, CanvasGroup, RectTransformUtility,
// audio (AudioSource, AudioListener), Animator, LineRenderer and the 2D collider types (no physics).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType type) => logMessageReceived?.Invoke(msg, stack, type);

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return System.Globalization.CultureInfo.CurrentUICulture.Name.Contains("Hant") || System.Globalization.CultureInfo.CurrentUICulture.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "de": return SystemLanguage.German;
                    case "ru": return SystemLanguage.Russian;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "en": case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        public static string version => "1.0";
        public static string identifier => "com.example.game";
        public static string productName => "Game";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                var p = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : env;
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { var p = Path.Combine(Path.GetTempPath(), "UnityCache"); Directory.CreateDirectory(p); return p; } }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static bool isQuitting { get; private set; }
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        static void Write(LogType type, object msg)
        {
            string s = msg?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? s : (type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ") + s);
            Application.RaiseLog(s, "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static bool isDebugBuild => true;
    }

    // The screen the game sees: the 1136x640 landscape design size its canvas and prefabs use.
    public static class Screen
    {
        public static int width { get; internal set; } = 1136;
        public static int height { get; internal set; } = 640;
        public static float dpi => 326f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        internal static Vector2 centre => new Vector2(width / 2f, height / 2f);
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    // Pointer state, fed by EngineLoop.SetPointer (the player and InputSimulator).
    public static class Input
    {
        internal static bool s_Pressed;
        internal static int s_DownFrame = -1, s_UpFrame = -1;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_DownFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_UpFrame == Time.frameCount;
        public static int touchCount => s_Pressed ? 1 : 0;
        public static bool anyKey => s_Pressed;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool multiTouchEnabled { get; set; }
    }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
    public sealed class Camera : Behaviour
    {
        public static Camera main =>
            EngineLoop.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 320f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        // one world unit per pixel, the world origin at the screen centre
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x + Screen.centre.x, p.y + Screen.centre.y, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Screen.centre.x, p.y - Screen.centre.y, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, p.z); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public sealed class Canvas : Behaviour
    {
        [SerializeField] Camera m_Camera;
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceCamera;
        public float scaleFactor { get; set; } = 1f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { var c = this; for (var t = transform.parent; t != null; t = t.parent) { var p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true, m_IgnoreParentGroups;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }

    // Screen point = world point + screen centre, whatever the camera (see Camera).
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.centre.x, screenPoint.y - Screen.centre.y, rect.position.z));
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x - Screen.centre.x, screenPoint.y - Screen.centre.y, rect.position.z);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var p);
            return rect.rect.Contains(p);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x + Screen.centre.x, worldPoint.y + Screen.centre.y);
    }

    // Audio: no sound is made; the state (clip, playing, volume ...) is kept as Unity keeps it.
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f;
        float m_StartTime = -1f;
        bool m_Paused;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public float time { get => m_StartTime < 0 ? 0 : Time.time - m_StartTime; set { if (m_StartTime >= 0) m_StartTime = Time.time - value; } }
        // playing until a non-looping clip's length has passed (or while paused: not playing)
        public bool isPlaying => m_StartTime >= 0 && !m_Paused && m_Clip != null && (m_Loop || (Time.time - m_StartTime) * Math.Abs(m_Pitch) < m_Clip.length);
        public void Play() { m_StartTime = Time.time; m_Paused = false; }
        public void Play(ulong delay) => Play();
        public void Stop() { m_StartTime = -1f; m_Paused = false; }
        public void Pause() { if (isPlaying) m_Paused = true; }
        public void UnPause() => m_Paused = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 pos) { }
    }

    // Animator: no animation runs; Play records the state asked for.
    public class Animator : Behaviour
    {
        public string currentState { get; private set; } = "";
        public float speed { get; set; } = 1f;
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
        public void SetTrigger(string n) => m_Params[n] = true;
        public void ResetTrigger(string n) => m_Params.Remove(n);
        public void SetBool(string n, bool v) => m_Params[n] = v;
        public bool GetBool(string n) => m_Params.TryGetValue(n, out var v) && v is bool b && b;
        public void SetInteger(string n, int v) => m_Params[n] = v;
        public void SetFloat(string n, float v) => m_Params[n] = v;
    }

    public sealed class LineRenderer : Component
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 p) => m_Positions[index] = p;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] ps) { for (int i = 0; i < ps.Length && i < m_Positions.Length; i++) m_Positions[i] = ps[i]; }
        public int GetPositions(Vector3[] ps) { int n = Math.Min(ps.Length, m_Positions.Length); Array.Copy(m_Positions, ps, n); return n; }
    }

    // 2D colliders: shapes only, no physics runs (so no collision messages are sent).
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
    }
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
    }
}
