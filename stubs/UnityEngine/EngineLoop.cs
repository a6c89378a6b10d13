// Stand-in for Unity's player loop: the live scene objects, the lifecycle messages, coroutines,
// the destroy queue and Time. player/ and tests/ drive it through EngineLoop.Frame/RunFrames/RunSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_Destroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> AllObjects => s_Objects.Where(g => !g.m_Destroyed).ToArray();

        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray()) if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Destroy.Clear();
            Time.Reset();
            Application.targetFrameRate = -1;
            Input.mousePosition = Vector3.zero;
        }

        public static void Frame()
        {
            Time.Advance();
            // Start for every behaviour that is enabled and not started yet
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_OnEnabled && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    var r = Call(mb, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            foreach (var mb in s_Behaviours.ToArray()) if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Call(mb, "Update", null);
            ResumeCoroutines(false);
            foreach (var mb in s_Behaviours.ToArray()) if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Call(mb, "LateUpdate", null);
            ResumeCoroutines(true);
            foreach (var d in s_Destroy.ToArray())
                if (d.time <= Time.time) { s_Destroy.Remove(d); DestroyNow(d.obj); }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float seconds)
        {
            // game time; while timeScale is 0 the time stands still, so real (unscaled) time counts instead
            float end = Time.time + seconds, uend = Time.unscaledTime + seconds;
            do Frame(); while (Time.timeScale > 0 ? Time.time < end - 1e-5f : Time.unscaledTime < uend - 1e-5f);
        }
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray()) if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnApplicationPause", new object[] { paused });
        }

        // the pointer the game reads through Input (screen pixels; nothing reads the button, so pressed is not kept)
        public static void SetPointer(Vector2 screenPos, bool pressed)
        {
            Input.mousePosition = new Vector3(screenPos.x, screenPos.y, 0);
        }

        // ---- lifecycle ----
        internal static void MakeLive(GameObject go)
        {
            go.m_Live = true;
            s_Objects.Add(go);
            foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Register(mb);
            foreach (Transform ch in go.transform.m_Children.ToArray()) MakeLive(ch.gameObject);
        }

        static void Register(MonoBehaviour mb) { if (!mb.m_Registered) { mb.m_Registered = true; s_Behaviours.Add(mb); } }

        internal static void ComponentAdded(Component c) { if (c is MonoBehaviour mb) { Register(mb); Refresh(mb); } }

        // brings every behaviour of the tree in line with its object's active state
        internal static void Refresh(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var ch in go.transform.m_Children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.gameObject.m_Live) return;
            bool act = mb.gameObject.activeInHierarchy;
            if (act && !mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake", null); act = mb.gameObject.activeInHierarchy; }
            bool en = act && mb.m_Enabled && !mb.m_Destroyed;
            if (en && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable", null); }
            else if (!en && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable", null); }
            if (!act) StopCoroutines(mb, c => true);
        }

        internal static void QueueDestroy(Object obj, float t) { if (!s_Destroy.Any(d => ReferenceEquals(d.obj, obj))) s_Destroy.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.m_Live && go.activeInHierarchy) { go.m_ActiveSelf = false; Refresh(go); }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                Kill(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable", null); }
                KillComponent(c);
                c.gameObject?.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (var ch in go.transform.m_Children.ToArray()) Kill(ch.gameObject);
            foreach (var c in go.m_Components.ToArray()) KillComponent(c);
            go.m_Destroyed = true;
        }
        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                if (mb.m_Awoken) Call(mb, "OnDestroy", null);
            }
            c.m_Destroyed = true;
        }

        // finds a message method through the base classes, any access level (cached per type)
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (s_Methods.TryGetValue((t, name), out var m)) return m;
            for (var ty = t; ty != null && m == null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            return s_Methods[(t, name)] = m;
        }

        static object Call(MonoBehaviour mb, string name, object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length != (args?.Length ?? 0)) args = ps.Length == 0 ? null : new object[] { args?[0] };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = mb, m_Routine = routine };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)mb && which(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
        }

        // runs the routine to its next yield; a yielded IEnumerator runs as a coroutine of its own (as Unity:
        // stopping the outer one leaves it running) and the outer one waits for it
        static void Step(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            co.m_Wait = null;
            while (!co.m_Done)
            {
                bool moved;
                try { moved = co.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); moved = false; }
                if (co.m_Done) return;
                if (!moved) break;
                var y = co.m_Routine.Current;
                if (y is IEnumerator inner)
                {
                    var child = StartCoroutine(co.m_Owner, inner);
                    if (child == null || child.m_Done) continue;
                    y = child;
                }
                if (y is WaitForSeconds w) co.m_Until = Time.time + w.m_Seconds;
                co.m_Wait = y;
                return;
            }
            co.m_Done = true;
            s_Coroutines.Remove(co);
            // whoever waits for this one goes on at once
            foreach (var p in s_Coroutines.ToArray()) if (p.m_Wait == co && !p.m_Done) Step(p);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var y = co.m_Wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (y is Coroutine c) return c.m_Done;
            if (endOfFrame || co.m_LastFrame == Time.frameCount) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.time >= co.m_Until - 1e-5f;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || !s_Coroutines.Contains(co)) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; s_Coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal float m_Until;
        internal int m_LastFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Unlike Unity's class, this one does not implement IEnumerator, so it has no MoveNext or
    /// Current; the loop's Ready check reads keepWaiting directly instead.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    // An operation that completes on a later frame (asset bundle loads); yieldable.
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame = Time.frameCount + 1;
        bool m_Fired;
        public bool isDone
        {
            get
            {
                bool d = Time.frameCount >= m_DoneFrame;
                // The completed event fires only when isDone is first read on or after the done
                // frame, for example when Ready polls a yielded operation. In Unity it fires on
                // its own once the operation finishes, whether or not anyone reads isDone.
                if (d && !m_Fired) { m_Fired = true; completed?.Invoke(this); }
                return d;
            }
        }
        public event Action<AsyncOperation> completed;
    }

    public static class Time
    {
        static float s_TimeScale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        // the game's own clock: unscaled time run by the loop (frames are simulated, not waited for)
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
        internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; frameCount = 0; s_TimeScale = 1f; }
        internal static void Advance()
        {
            // Each frame lasts exactly 1/targetFrameRate seconds, or 1/60 when no rate is set, so
            // 30 gives about 0.0333 every frame. In Unity, deltaTime is the measured duration of
            // the last frame and varies from frame to frame.
            unscaledDeltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            deltaTime = unscaledDeltaTime * s_TimeScale;
            time += deltaTime; unscaledTime += unscaledDeltaTime; frameCount++;
        }
    }
}
