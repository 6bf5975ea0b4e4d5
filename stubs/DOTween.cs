// Stand-in for DOTween (DG.Tweening): a time-driven tween runner with the shortcuts, settings and DOKill
// the game calls. The engine loop calls DOTween.Tick once per frame (scaled delta) and once per fixed step.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    // The real package keeps its per-plugin option structs here; nothing in them is used, but the game imports
    // the namespace, so it has to exist.
    public interface IPlugOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's Ease has many more curves and defaults to OutQuad; this stub defines only Linear,
    /// and Eased treats every other value as OutQuad.
    /// </summary>
    public enum Ease { Linear = 1 }
    /// <summary>
    /// DOTween also has LoopType.Incremental; this stub has only Restart and Yoyo.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween also has Late and Manual update types; this stub has only Normal (ticked once per
    /// frame) and Fixed (ticked once per fixed step).
    /// </summary>
    public enum UpdateType { Normal = 0, Fixed = 2 }
    public enum PathType { Linear = 0 }
    public enum PathMode { Full3D = 1 }

    public abstract class Tween
    {
        internal Object target;          // null for DOTween.To (no target)
        internal float duration;
        internal float delay;
        internal int loops = 1;          // -1: forever
        internal LoopType loopType;
        internal Ease? ease;             // unset: DOTween's default OutQuad
        internal UpdateType updateType;
        internal TweenCallback onComplete;

        // Captures the start value when the tween starts and returns the setter for an eased progress 0..1.
        internal Func<Action<float>> begin;
        Action<float> _apply;
        bool _started, _appliedAtOnce;
        float _delayElapsed, _elapsed;

        internal bool TargetGone => !ReferenceEquals(target, null) && target == null;

        // Zero duration: the end value is set at once (the game uses DOFade(x, 0) as an instant set).
        internal void ApplyAtOnce()
        {
            _apply = begin();
            _apply(1);
            _appliedAtOnce = true;
        }

        // Advances by dt; true when the tween has finished (its last loop is done).
        internal bool Advance(float dt)
        {
            if (_appliedAtOnce && delay <= 0) return true;
            if (!_started)
            {
                _delayElapsed += dt;
                if (_delayElapsed < delay) return false;
                dt = _delayElapsed - delay;
                Start();
            }
            _elapsed += dt;
            if (duration <= 0 || loops >= 0 && _elapsed >= duration * Math.Max(loops, 1))
            {
                ApplyEnd();
                return true;
            }
            int loop = (int)(_elapsed / duration);
            float p = _elapsed / duration - loop;
            _apply(Eased(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p));
            return false;
        }

        // Jumps to where the last loop ends (DOKill(true)).
        internal void Finish()
        {
            if (!_started) Start();
            ApplyEnd();
        }

        void Start()
        {
            _started = true;
            _apply = begin();
        }

        void ApplyEnd()
        {
            int last = Math.Max(loops, 1) - 1;
            _apply(loops >= 0 && loopType == LoopType.Yoyo && last % 2 == 1 ? 0 : 1);
        }

        float Eased(float p) => ease == Ease.Linear ? p : 1 - (1 - p) * (1 - p);
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tweener> _tweens = new List<Tweener>();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            Add(null, duration, () => k => setter(startValue + (endValue - startValue) * k));

        internal static Tweener Add(Object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            if (duration <= 0) t.ApplyAtOnce();
            _tweens.Add(t);
            return t;
        }

        // Tweens started during this tick (e.g. by an OnComplete callback) first move on the next tick.
        internal static void Tick(float dt, bool fixedStep)
        {
            foreach (var t in _tweens.ToArray())
            {
                if (!_tweens.Contains(t) || (t.updateType == UpdateType.Fixed) != fixedStep) continue;
                if (t.TargetGone) { _tweens.Remove(t); continue; }
                bool done;
                try { done = t.Advance(dt); }
                catch (Exception e) { _tweens.Remove(t); Debug.LogException(e); continue; }
                if (done) Complete(t);
            }
        }

        internal static int Kill(Object target, bool complete)
        {
            int killed = 0;
            foreach (var t in _tweens.FindAll(t => ReferenceEquals(t.target, target)))
            {
                if (!_tweens.Contains(t)) continue;   // an earlier callback already killed it
                killed++;
                if (!complete) { _tweens.Remove(t); continue; }
                try { t.Finish(); }
                catch (Exception e) { Debug.LogException(e); }
                Complete(t);   // as DOTween's Complete, this runs OnComplete
            }
            return killed;
        }

        static void Complete(Tweener t)
        {
            _tweens.Remove(t);
            try { t.onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { t.updateType = updateType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.position;
                return k => target.position = Lerp(a, endValue, k);
            });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                float a = target.position.y;
                return k => { var p = target.position; p.y = a + (endValue - a) * k; target.position = p; };
            });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.localScale;
                return k => target.localScale = Lerp(a, endValue, k);
            });

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                float a = target.localScale.y;
                return k => target.localScale.y = a + (endValue - a) * k;
            });

        // Each Euler axis turns the short way round to the end angle.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.eulerAngles;
                var b = ShortWay(a, endValue);
                return k => target.rotation = Quaternion.Euler(k >= 1 ? endValue : Lerp(a, b, k));
            });

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.localEulerAngles;
                var b = ShortWay(a, endValue);
                return k => target.localRotation = Quaternion.Euler(k >= 1 ? endValue : Lerp(a, b, k));
            });

        // A linear path from the current position through every waypoint, at constant speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType,
            PathMode pathMode, int resolution) =>
            DOTween.Add(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var lengths = new float[points.Count];
                for (int i = 1; i < points.Count; i++)
                    lengths[i] = lengths[i - 1] + Distance(points[i - 1], points[i]);
                float total = lengths[points.Count - 1];
                return k =>
                {
                    if (points.Count < 2) return;
                    float d = k * total;
                    int i = 1;
                    while (i < points.Count - 1 && lengths[i] < d) i++;
                    float seg = lengths[i] - lengths[i - 1];
                    target.position = Lerp(points[i - 1], points[i], seg <= 0 ? 1 : (d - lengths[i - 1]) / seg);
                };
            });

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.GetColor(property);
                return k => target.SetColor(property, Lerp(a, endValue, k));
            });

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) =>
            new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);

        internal static Color Lerp(Color a, Color b, float k) =>
            new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);

        static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));

        static Vector3 ShortWay(Vector3 from, Vector3 to) =>
            new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return d;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.anchoredPosition;
                return k => target.anchoredPosition = new Vector2(a.x + (endValue.x - a.x) * k, a.y + (endValue.y - a.y) * k);
            });

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                var a = target.color;
                return k => target.color = ShortcutExtensions.Lerp(a, endValue, k);
            });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                float a = target.alpha;
                return k => target.alpha = a + (endValue - a) * k;
            });
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                float a = target.color.a;
                return k => { var c = target.color; c.a = a + (endValue - a) * k; target.color = c; };
            });
    }
}
