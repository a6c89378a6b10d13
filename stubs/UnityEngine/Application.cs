// Stand-in for Unity's Application, Debug, Screen, Input, Camera, Canvas, CanvasGroup, RectTransformUtility,
// audio (AudioSource, AudioListener), Animator, LineRenderer and the 2D collider types (no physics).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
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
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity reports the device language over the whole enum; this stub maps only a few
                // two-letter codes of the current UI culture, gives Unknown for any other
                // language, and gives English for the invariant culture ("iv").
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
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's per-platform folder, this path comes from the
                // UNITY_PERSISTENT_DATA_PATH variable or a folder beside the program, and each
                // read creates the directory.
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                var p = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : env;
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Unity opens the URL in the system's handler; this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        static void Write(LogType type, object msg)
        {
            string s = msg?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? s : (type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ") + s);
            // Listeners get an empty stack trace here, where Unity passes the call's stack trace.
            Application.RaiseLog(s, "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
    }

    // The screen the game sees: the 1136x640 landscape design size its canvas and prefabs use.
    public static class Screen
    {
        public static int width { get; internal set; } = 1136;
        public static int height { get; internal set; } = 640;
        internal static Vector2 centre => new Vector2(width / 2f, height / 2f);
    }

    // Pointer state, fed by EngineLoop.SetPointer (the player and InputSimulator).
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub ignores tags and
        /// takes any enabled Camera on an active object.
        /// </summary>
        public static Camera main =>
            EngineLoop.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
        // one world unit per pixel, the world origin at the screen centre
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Screen.centre.x, p.y - Screen.centre.y, p.z);
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] Camera m_Camera;
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] bool m_BlocksRaycasts = true, m_IgnoreParentGroups;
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
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var p);
            return rect.rect.Contains(p);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x + Screen.centre.x, worldPoint.y + Screen.centre.y);
    }

    // Audio: no sound is made; the state (clip, playing, pitch ...) is kept as Unity keeps it.
    public sealed class AudioListener : Behaviour
    {
    }
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop, m_PlayOnAwake = true;
        [SerializeField] float m_Pitch = 1f;
        float m_StartTime = -1f;
        bool m_Paused;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        // playing until a non-looping clip's length has passed (or while paused: not playing)
        public bool isPlaying => m_StartTime >= 0 && !m_Paused && m_Clip != null && (m_Loop || (Time.time - m_StartTime) * Math.Abs(m_Pitch) < m_Clip.length);
        public void Play() { m_StartTime = Time.time; m_Paused = false; }
        public void Pause() { if (isPlaying) m_Paused = true; }
        public void PlayOneShot(AudioClip c) { }
    }

    // Animator: no animation runs; Play records the state asked for.
    public class Animator : Behaviour
    {
        public string currentState { get; private set; } = "";
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
    }

    public sealed class LineRenderer : Component
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 p) => m_Positions[index] = p;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] ps) { for (int i = 0; i < ps.Length && i < m_Positions.Length; i++) m_Positions[i] = ps[i]; }
    }

    // 2D colliders: shapes only, no physics runs (so no collision messages are sent).
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }
    public sealed class BoxCollider2D : Collider2D
    {
    }
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
