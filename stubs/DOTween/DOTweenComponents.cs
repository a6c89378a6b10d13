// Stand-ins for DOTween Pro's inspector components DOTweenAnimation and DOTweenPath (fields set from prefab files).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    // Shared part of the two components: tween settings, creation on Start (or the first DOPlay), play controls.
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isIndependentUpdate;
        public bool autoPlay = true;
        public bool autoKill = true;
        public Tween tween;
        bool m_Created;

        protected abstract Tween Build();

        void Start()
        {
            CreateTween();
        }

        public void CreateTween()
        {
            if (m_Created) return;
            m_Created = true;
            tween = Build();
            if (tween == null) { m_Created = false; return; }
            tween.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (!string.IsNullOrEmpty(id)) tween.SetId(id);
            if (!autoPlay) tween.Pause();
        }

        public void DOPlay() { CreateTween(); DOTween.Play(gameObject); }
    }
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public class DOTweenAnimation : ABSAnimationComponent
    {
        public enum AnimationType
        {
            None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, Text, PunchPosition, PunchRotation, PunchScale,
            ShakePosition, ShakeRotation, ShakeScale, CameraAspect, CameraBackgroundColor, CameraFieldOfView, CameraOrthoSize,
            CameraPixelRect, CameraRect, UIWidthHeight
        }

        public AnimationType animationType;
        public Component target;
        public bool isFrom;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1, 1, 1, 1);
        public string endValueString = "";
        public bool optionalBool0;
        public RotateMode optionalRotationMode;

        protected override Tween Build()
        {
            Transform tr = target as Transform ?? transform;
            Graphic g = target as Graphic ?? GetComponent<Graphic>();
            Tweener t = null;
            switch (animationType)
            {
                case AnimationType.Move: t = tr.DOMove(endValueV3, duration, optionalBool0); break;
                case AnimationType.LocalMove: t = tr.DOLocalMove(endValueV3, duration, optionalBool0); break;
                case AnimationType.Rotate: t = tr.DORotate(endValueV3, duration, optionalRotationMode); break;
                case AnimationType.LocalRotate: t = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode); break;
                case AnimationType.Scale: t = tr.DOScale(endValueV3, duration); break;
                case AnimationType.Color: if (g != null) t = g.DOColor(endValueColor, duration); break;
                case AnimationType.Fade: if (g != null) t = g.DOFade(endValueFloat, duration); break;
                case AnimationType.Text: if (g is Text txt) t = txt.DOText(endValueString, duration, optionalBool0); break;
                case AnimationType.UIWidthHeight: if (tr is RectTransform rt) t = rt.DOSizeDelta(endValueV2, duration); break;
            }
            // Types not in the switch, such as the punch, shake and camera ones, build no tween in
            // this stub and only log a warning, unlike DOTween Pro, which animates them.
            if (t == null && animationType == AnimationType.None) return null;
            if (t == null)
            {
                Debug.LogWarning("DOTweenAnimation on " + name + ": " + animationType + " is not supported for this target");
                return null;
            }
            t.SetEase(easeType).SetRelative(isRelative);
            if (isFrom) FromValues(t);
            return t;
        }

        // isFrom: the tween goes from the end value back to the current one.
        static void FromValues(Tweener t)
        {
            switch (t)
            {
                case Core.TweenerCore<Vector3, Vector3, VectorOptions> v: Swap(v); break;
                case Core.TweenerCore<Quaternion, Vector3, QuaternionOptions> q: Swap(q); break;
                case Core.TweenerCore<Color, Color, ColorOptions> c: Swap(c); break;
                case Core.TweenerCore<Vector2, Vector2, VectorOptions> w: Swap(w); break;
            }
        }

        static void Swap<T1, T2, TO>(Core.TweenerCore<T1, T2, TO> t) where TO : struct
        {
            var before = t.m_OnStartup;
            // The swap happens at startup, after any delay, so the target keeps its current value
            // until then. DOTween's From moves it to the from value as soon as the tween is made.
            t.m_OnStartup = c => { before?.Invoke(c); T2 s = c.startValue; c.startValue = c.endValue; c.endValue = s; c.m_Set(c.startValue); };
        }
    }

    public class DOTweenPath : ABSAnimationComponent
    {
        public PathType pathType = PathType.Linear;
        public bool isLocal;
        public bool relative;
        public List<Vector3> wps = new List<Vector3>();

        protected override Tween Build()
        {
            Transform tr = transform;
            Func<Vector3> get = isLocal ? () => tr.localPosition : () => tr.position;
            Action<Vector3> set = isLocal ? v => tr.localPosition = v : v => tr.position = v;
            var pts = new List<Vector3>();
            // Only CatmullRom curves the path. CubicBezier waypoints are joined by straight
            // segments in this stub, unlike DOTween, which builds Bezier curves.
            var t = DOTween.Make<Vector3, Vector3, PathOptions>(tr, get, set, Vector3.zero, duration, (a, b, k) => PathPoint(pts, k, pathType == PathType.CatmullRom));
            t.m_OnStartup = c =>
            {
                pts.Clear();
                pts.Add(c.startValue);
                foreach (var w in wps) pts.Add(relative ? c.startValue + w : w);
                c.endValue = pts[pts.Count - 1];
            };
            return t.SetEase(easeType);
        }

        // The point at fraction k of the path's length.
        static Vector3 PathPoint(List<Vector3> p, float k, bool curved)
        {
            if (p.Count == 0) return Vector3.zero;
            if (p.Count == 1) return p[0];
            int segs = p.Count - 1;
            var len = new float[segs];
            float total = 0;
            for (int i = 0; i < segs; i++)
            {
                Vector3 prev = p[i];
                for (int s = 1; s <= 8; s++) { Vector3 q = Seg(p, i, s / 8f, curved); len[i] += (q - prev).magnitude; prev = q; }
                total += len[i];
            }
            float d = Mathf.Clamp01(k) * total;
            for (int i = 0; i < segs; i++)
            {
                if (d <= len[i] || i == segs - 1) return Seg(p, i, len[i] > 0 ? Mathf.Clamp01(d / len[i]) : 1, curved);
                d -= len[i];
            }
            return p[segs];
        }

        static Vector3 Seg(List<Vector3> p, int i, float u, bool curved)
        {
            Vector3 p1 = p[i], p2 = p[i + 1];
            if (!curved) return p1 + (p2 - p1) * u;
            Vector3 p0 = i > 0 ? p[i - 1] : p1, p3 = i + 2 < p.Count ? p[i + 2] : p2;
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }
    }
}
