// Stand-in for DOTween's core (DG.Tweening): Tween, Tweener, Sequence, TweenerCore, eases and the DOTween class.
// Tweens run on the engine stand-in's frame time, driven by a hidden DOTweenComponent's Update as in DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
    public enum PathType { Linear, CatmullRom, CubicBezier }

    // Base of tweeners and sequences. Its timeline is delay + duration * loops; m_Pos is the place on it.
    public abstract class Tween
    {
        public object target;
        public object id;
        public float timeScale = 1f;
        public TweenCallback onComplete, onUpdate, onStart, onKill, onStepComplete, onPlay, onRewind;

        internal float m_Duration, m_Delay, m_Pos;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal bool m_AutoKill = DOTween.defaultAutoKill, m_Unscaled, m_Relative;
        internal bool m_Active = true, m_Playing = true, m_Backwards, m_Started, m_Complete;
        internal Sequence m_Sequence;

        internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Delay + m_Duration * m_Loops;

        internal abstract void Startup();
        // a, b: positions past the delay (loops * duration + position in loop), from and to.
        internal abstract void Render(float a, float b, bool callbacks);

        // Moves the tween to the given place on its timeline, firing its callbacks.
        internal void SetPos(float to, bool callbacks = true)
        {
            if (!m_Active) return;
            float full = FullDuration;
            to = Math.Max(0f, Math.Min(to, full));
            float from = m_Pos;
            m_Pos = to;
            if (!m_Started)
            {
                if (to < m_Delay || (to == m_Delay && m_Delay > 0 && to < full)) return;
                m_Started = true;
                if (!Guard(Startup)) return;
                Fire(onStart);
                if (!m_Active) return;
            }
            float a = Math.Max(0f, from - m_Delay), b = Math.Max(0f, to - m_Delay);
            if (!Guard(() => Render(a, b, callbacks)) || !m_Active) return;
            if (onStepComplete != null && m_Duration > 0 && b > a)
            {
                int crossed = (int)(Math.Min(b, full) / m_Duration) - (int)(a / m_Duration);
                for (int i = 0; i < crossed && m_Active; i++) Fire(onStepComplete);
            }
            Fire(onUpdate);
            if (!m_Active) return;
            if (to >= full && !m_Complete && to >= from)
            {
                m_Complete = true;
                if (m_Sequence == null) m_Playing = false;
                Fire(onComplete);
                if (m_AutoKill && m_Sequence == null && m_Complete) DoKill();
            }
            else if (to < full)
            {
                m_Complete = false;
            }
        }

        // Runs the step; a destroyed target or a failing setter kills the tween with a log, as DOTween's safe mode.
        bool Guard(Action step)
        {
            if (target is UnityEngine.Object o && o == null && !(this is Sequence))
            {
                Debug.LogWarning("DOTween: the target of a " + GetType().Name.Split('`')[0] + " was destroyed: tween killed");
                DoKill();
                return false;
            }
            try { step(); return true; }
            catch (Exception e) { Debug.LogException(e); DoKill(); return false; }
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal void DoKill()
        {
            if (!m_Active) return;
            m_Active = false;
            m_Playing = false;
            if (this is Sequence s) foreach (var it in s.m_Items) it.tween?.DoKill();
            Fire(onKill);
        }

        internal void DoComplete()
        {
            if (!m_Active || m_Loops < 0 || m_Sequence != null) return;
            SetPos(FullDuration, false);
        }

        internal void DoPlay(bool? backwards)
        {
            if (!m_Active || m_Sequence != null) return;
            if (backwards.HasValue) m_Backwards = backwards.Value;
            bool wasPlaying = m_Playing;
            m_Playing = m_Backwards ? m_Pos > 0 : m_Pos < FullDuration;
            if (m_Playing && !wasPlaying) Fire(onPlay);
        }

        // Called each frame by DOTween.Tick for tweens that are not nested.
        internal void Advance(float dt)
        {
            dt *= timeScale;
            if (m_Backwards)
            {
                SetPos(m_Pos - dt);
                if (m_Active && m_Pos <= 0) { m_Playing = false; Fire(onRewind); }
            }
            else
            {
                SetPos(m_Pos + dt);
                if (m_Pos >= FullDuration) m_Playing = false;
            }
        }

        // Splits a position past the delay into its loop and the eased 0..1 place inside it.
        internal void LoopPlace(float b, bool forward, out int loop, out float t)
        {
            if (m_Duration <= 0)
            {
                loop = Math.Max(0, m_Loops - 1);
                t = forward ? 1 : 0;
            }
            else
            {
                loop = (int)Math.Floor(b / m_Duration);
                t = (b - loop * m_Duration) / m_Duration;
                if (m_Loops >= 0 && loop >= m_Loops) { loop = m_Loops - 1; t = 1; }
            }
            if (m_LoopType == LoopType.Yoyo && (loop & 1) == 1) t = 1 - t;
            t = EaseFunc.Evaluate(m_Ease, t);
        }
    }

    // A tween of one value.
    public abstract class Tweener : Tween { }

    // A timeline of nested tweens, intervals and callbacks.
    public sealed class Sequence : Tween
    {
        internal class Item { public float time; public Tween tween; public TweenCallback callback; }
        internal readonly List<Item> m_Items = new List<Item>();
        float m_Local = -1f;
        int m_LastLoop;

        internal Sequence() { m_Ease = Ease.Linear; }

        bool Locked(string what)
        {
            if (!m_Started && m_Active) return false;
            Debug.LogWarning("DOTween: " + what + " on a Sequence that already started or was killed is ignored");
            return true;
        }

        internal Sequence AddTween(float at, Tween t)
        {
            if (t == null || Locked("adding a tween")) return this;
            if (t.m_Sequence != null || !t.m_Active) { Debug.LogWarning("DOTween: a tween can be nested only once"); return this; }
            t.m_Sequence = this;
            if (t.m_Loops < 0) t.m_Loops = 1;
            m_Items.Add(new Item { time = at, tween = t });
            m_Duration = Math.Max(m_Duration, at + t.FullDuration);
            return this;
        }

        internal Sequence AddCallback(float at, TweenCallback cb)
        {
            if (Locked("adding a callback")) return this;
            m_Items.Add(new Item { time = at, callback = cb });
            m_Duration = Math.Max(m_Duration, at);
            return this;
        }

        public Sequence Append(Tween t) => AddTween(m_Duration, t);
        public Sequence Insert(float atPosition, Tween t) => AddTween(atPosition, t);
        public Sequence AppendCallback(TweenCallback callback) => AddCallback(m_Duration, callback);
        public Sequence AppendInterval(float interval)
        {
            if (!Locked("AppendInterval")) m_Duration += interval;
            return this;
        }

        internal override void Startup() { }

        internal override void Render(float a, float b, bool callbacks)
        {
            bool forward = b >= a;
            LoopPlace(b, forward, out int loop, out float t);
            float p = t * m_Duration;
            int lastLoop = m_Local < 0 ? loop : m_LastLoop;
            m_LastLoop = loop;
            if (loop != lastLoop)
            {
                // crossing into another loop: finish this one, then (Restart) jump to the other end of the timeline
                bool yoyo = m_LoopType == LoopType.Yoyo;
                float edge = forward != (yoyo && (lastLoop & 1) == 1) ? m_Duration : 0;
                Seek(m_Local, edge, callbacks);
                if (!m_Active) return;
                if (!yoyo)
                {
                    Seek(edge, m_Duration - edge, false);
                    m_Local = forward ? -1f : m_Duration;
                }
            }
            Seek(m_Local, p, callbacks);
            if (b <= 0) m_Local = -1f;   // back at the start: time-0 callbacks fire again on the next play
        }

        // Moves the nested items from local time 'from' to 'to'; callbacks fire only going forward.
        void Seek(float from, float to, bool callbacks)
        {
            bool forward = to >= from;
            m_Local = to;
            int n = m_Items.Count;
            for (int k = 0; k < n && m_Active; k++)
            {
                var it = m_Items[forward ? k : n - 1 - k];
                if (it.callback != null)
                {
                    if (callbacks && forward && it.time > from && it.time <= to) Fire(it.callback);
                }
                else if (it.tween.m_Active && (forward ? to >= it.time : it.tween.m_Started))
                {
                    it.tween.SetPos(to - it.time, callbacks);
                }
            }
        }
    }

    // Easing equations (In forms; Out and InOut derived from them).
    internal static class EaseFunc
    {
        const float PI = (float)Math.PI;

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1 - OutBounce(1 - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }

        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = DOTween.defaultEaseType;
            // Flash, InFlash, OutFlash, InOutFlash and the internal values fall back to linear in
            // this stub, unlike DOTween, which gives the flash eases their own curves.
            if (ease == Ease.Linear || ease > Ease.InOutBounce) return t;
            int family = (ease - Ease.InSine) / 3, kind = (ease - Ease.InSine) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static float timeScale = 1f;

        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Runner;

        internal static void Register(Tween t)
        {
            if (s_Runner == null)
            {
                // The engine's reset destroyed the runner (or it never existed): the old tweens go with it.
                Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(t);
        }

        internal static void RunnerDestroyed(DOTweenComponent runner)
        {
            if (ReferenceEquals(runner, s_Runner)) Clear();
        }

        static void Clear()
        {
            foreach (var t in s_Tweens) { t.m_Active = false; t.m_Playing = false; }
            s_Tweens.Clear();
        }

        // One frame of every playing root tween.
        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            var list = s_Tweens.ToArray();
            foreach (var t in list)
            {
                if (t.m_Active && t.m_Playing && t.m_Sequence == null) t.Advance((t.m_Unscaled ? unscaledDeltaTime : deltaTime) * timeScale);
            }
            s_Tweens.RemoveAll(t => !t.m_Active || t.m_Sequence != null);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Register(s);
            return s;
        }

        internal static TweenerCore<T1, T2, TO> Make<T1, T2, TO>(object target, Func<T2> get, Action<T2> set, T2 end, float duration, Func<T2, T2, float, T2> lerp, Func<T2, T2, T2> add = null) where TO : struct
        {
            var t = new TweenerCore<T1, T2, TO> { target = target, m_Get = get, m_Set = set, endValue = end, m_Duration = Math.Max(0, duration), m_Lerp = lerp, m_Add = add, m_Ease = defaultEaseType };
            Register(t);
            return t;
        }

        // Operations on the root tweens whose target or id is the given object.
        internal static int Each(object targetOrId, Action<Tween> op)
        {
            int n = 0;
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.m_Active || t.m_Sequence != null) continue;
                if (targetOrId != null && !ReferenceEquals(t.target, targetOrId) && !Equals(t.id, targetOrId)) continue;
                op(t);
                n++;
            }
            return n;
        }

        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.Kill(complete));
        public static int Complete(object targetOrId, bool withCallbacks = false) => Each(targetOrId, t => t.DoComplete());
        public static int Pause(object targetOrId) => Each(targetOrId, t => t.m_Playing = false);
        public static int Play(object targetOrId) => Each(targetOrId, t => t.DoPlay(null));
        public static int PlayForward(object targetOrId) => Each(targetOrId, t => t.DoPlay(false));
    }

    internal static class Lerps
    {
        public static float F(float a, float b, float t) => a + (b - a) * t;
        public static Color C(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}

namespace DG.Tweening.Core
{
    // A tween of one value of type T2 (T1 is the property's type, as DOTween's generic signature).
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue;
        internal Func<T2> m_Get;
        internal Action<T2> m_Set;
        internal Func<T2, T2, float, T2> m_Lerp;
        internal Func<T2, T2, T2> m_Add;
        internal Action<TweenerCore<T1, T2, TPlugOptions>> m_OnStartup;

        internal override void Startup()
        {
            startValue = m_Get();
            if (m_Relative && m_Add != null) endValue = m_Add(startValue, endValue);
            m_OnStartup?.Invoke(this);
        }

        internal override void Render(float a, float b, bool callbacks)
        {
            LoopPlace(b, b >= a, out int loop, out float t);
            if (m_LoopType == LoopType.Incremental) t += loop;
            m_Set(m_Lerp(startValue, endValue, t));
        }
    }

    // The hidden component whose Update drives every tween.
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
        }

        void OnDestroy()
        {
            DOTween.RunnerDestroyed(this);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct StringOptions { }
    public struct PathOptions { }
}
