// Stand-in for DOTween's extension methods: tween settings and controls, and the shortcuts (DOLocalMove, DOFade ...)
// on Transform, RectTransform, Graphic, Image, Text and the DOKill/DOPause/... controls on components.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.m_Ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, t == null ? LoopType.Restart : t.m_LoopType);
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.m_Started) return t;
            t.m_Loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.m_LoopType = loopType;
            return t;
        }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.m_Started) t.m_Delay = Math.Max(0, delay); return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.m_Unscaled = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (t != null && !t.m_Started) t.m_Relative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.m_Active) return;
            if (t.m_Sequence != null) { Debug.LogWarning("DOTween: a tween nested in a Sequence can't be killed on its own"); return; }
            if (complete) t.DoComplete();
            t.DoKill();
        }
        public static void Complete(this Tween t) => t?.DoComplete();
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.m_Sequence == null) t.m_Playing = false; return t; }
        public static void PlayForward(this Tween t) => t?.DoPlay(false);
        public static void PlayBackwards(this Tween t) => t?.DoPlay(true);
    }

    public static class ShortcutExtensions
    {
        static Vector3 V3(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        static Vector2 V2(Vector2 a, Vector2 b, float t) => Vector2.LerpUnclamped(a, b, t);
        static float R(float v, bool snap) => snap ? (float)Math.Round(v) : v;
        static Vector3 R(Vector3 v, bool snap) => snap ? new Vector3(R(v.x, true), R(v.y, true), R(v.z, true)) : v;
        static Vector2 R(Vector2 v, bool snap) => snap ? new Vector2(R(v.x, true), R(v.y, true)) : v;

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec3(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping)
        {
            var t = DOTween.Make<Vector3, Vector3, VectorOptions>(target, get, set, end, duration, (a, b, k) => R(V3(a, b, k), snapping), (a, b) => a + b);
            return t;
        }

        static TweenerCore<Vector2, Vector2, VectorOptions> Vec2(Component target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration, bool snapping)
        {
            var t = DOTween.Make<Vector2, Vector2, VectorOptions>(target, get, set, end, duration, (a, b, k) => R(V2(a, b, k), snapping), (a, b) => a + b);
            return t;
        }

        // Transform
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec3(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var t = Vec3(target, () => target.localPosition, v => { var p = target.localPosition; p.x = v.x; target.localPosition = p; }, new Vector3(endValue, 0, 0), duration, snapping);
            t.m_OnStartup = c => c.endValue = new Vector3(c.endValue.x, c.startValue.y, c.startValue.z);
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var t = Vec3(target, () => target.localPosition, v => { var p = target.localPosition; p.y = v.y; target.localPosition = p; }, new Vector3(0, endValue, 0), duration, snapping);
            t.m_OnStartup = c => c.endValue = new Vector3(c.startValue.x, c.endValue.y, c.startValue.z);
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec3(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);

        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = DOTween.Make<Quaternion, Vector3, QuaternionOptions>(target, get, set, endValue, duration, V3, (a, b) => a + b);
            t.m_OnStartup = c =>
            {
                Vector3 s = c.startValue, e = c.endValue;
                if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) c.endValue = s + e;
                else if (mode == RotateMode.Fast) c.endValue = new Vector3(s.x + Delta(s.x, e.x), s.y + Delta(s.y, e.y), s.z + Delta(s.z, e.z));
            };
            return t;
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);

        // A jump: straight (linear) move to endValue with numJumps parabolic hops of jumpPower height.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int n = Math.Max(1, numJumps);
            var hop = DOTween.Make<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, k) =>
            {
                float f = k * n - (float)Math.Floor(k * n);
                if (k >= 1) f = 0;
                return R(V3(a, b, k) + new Vector3(0, jumpPower * 4 * f * (1 - f), 0), snapping);
            });
            hop.m_Ease = Ease.Linear;
            var s = DOTween.Sequence();
            s.target = target;
            return s.Append(hop);
        }

        // RectTransform
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Vec2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, snapping);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            var t = Vec2(target, () => target.anchoredPosition, v => { var p = target.anchoredPosition; p.y = v.y; target.anchoredPosition = p; }, new Vector2(0, endValue), duration, snapping);
            t.m_OnStartup = c => c.endValue = new Vector2(c.startValue.x, c.endValue.y);
            return t;
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Vec2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);

        // UI
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            var t = DOTween.Make<Color, Color, ColorOptions>(target, () => target.color, c => { var cc = target.color; cc.a = c.a; target.color = cc; }, new Color(0, 0, 0, endValue), duration, Lerps.C, (a, b) => a + b);
            t.m_OnStartup = c => c.endValue = new Color(c.startValue.r, c.startValue.g, c.startValue.b, c.endValue.a);
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.Make<Color, Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.C, (a, b) => a + b);

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => DOTween.Make<float, float, FloatOptions>(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration, Lerps.F, (a, b) => a + b);

        // Types endValue over the current text; with richTextEnabled tags appear whole and don't count as characters.
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // scrambleMode and scrambleChars are ignored in this stub, so no scrambled characters
            // ever show, unlike DOTween.
            var t = DOTween.Make<string, string, StringOptions>(target, () => target.text, v => target.text = v, endValue ?? "", duration, (a, b, k) => TypeText(a ?? "", b, k, richTextEnabled));
            return t;
        }

        static string TypeText(string from, string to, float k, bool rich)
        {
            if (k >= 1) return to;
            int visible = 0;
            for (int i = 0; i < to.Length; i++)
            {
                if (rich && to[i] == '<' && to.IndexOf('>', i) > 0) i = to.IndexOf('>', i);
                else visible++;
            }
            int n = (int)Math.Round(visible * Math.Max(0, k)), shown = 0;
            var sb = new StringBuilder();
            for (int i = 0; i < to.Length && shown < n; i++)
            {
                int close = rich && to[i] == '<' ? to.IndexOf('>', i) : -1;
                if (close > 0) { sb.Append(to, i, close - i + 1); i = close; }
                else { sb.Append(to[i]); shown++; }
            }
            if (from.Length > n) sb.Append(from, n, from.Length - n);
            return sb.ToString();
        }

        // Controls on every root tween whose target is this component
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        /// <summary>
        /// withCallbacks is passed on, but DOTween.Complete ignores it and always completes without
        /// a sequence's internal callbacks. DOTween fires those callbacks when the flag is true.
        /// The completed tween's own OnComplete still fires.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOPause(this Component target) => DOTween.Pause(target);
        public static int DOPlayForward(this Component target) => DOTween.PlayForward(target);
    }
}
