// Stand-in for the DOTween plugin (DG.Tweening): the tweens the game's scripts start really interpolate,
// advanced once a frame on PlayerLoop.TweenUpdate by Time.deltaTime (or unscaledDeltaTime after
// SetUpdate(true)); delay first, then eased progress; at the end the end value is set and onComplete runs.
// A tween whose target object is destroyed is dropped silently; PlayerLoop.Resetting clears them all.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This enum has fewer eases than DOTween's. The plugin also has the Quart, Quint, Expo, Circ
    /// and Flash families, so in this stub every member from InElastic on has a different integer
    /// value than in DOTween.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        public TweenCallback onComplete;
        const float Eps = 1e-4f;
        internal object target;
        internal float duration, delay, elapsed;
        internal bool isIndependentUpdate, started, killed;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal AnimationCurve curve;
        internal Action startup;           // reads the start value once the delay is over
        internal Action<float> apply;      // writes the value for an eased position (0 start, 1 end)

        public object Target { get { return target; } }
        public bool IsActive() { return !killed; }
        public bool IsPlaying() { return !killed && started; }
        public float Duration() { return duration; }
        public float Elapsed() { return elapsed; }

        /// <summary>Stops the tween; with complete, jumps to the end value and fires onComplete first.</summary>
        public void Kill(bool complete = false)
        {
            if (complete) Finish(); else killed = true;
        }

        public void Complete() { Finish(); }

        internal bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

        internal void Advance(float dt)
        {
            // Eps absorbs float drift: 30 frames of 1/60 s end a 0.5 s delay or duration.
            if (delay > 0)
            {
                delay -= dt;
                if (delay > Eps) return;
                dt = Math.Max(0f, -delay);
                delay = 0;
            }
            Start();
            elapsed += dt;
            if (elapsed >= duration - Eps) { Finish(); return; }
            apply(curve != null ? curve.Evaluate(elapsed / duration) : Easing.Evaluate(ease, elapsed / duration));
        }

        void Start()
        {
            if (started) return;
            started = true;
            if (startup != null) startup();
        }

        internal void Finish()
        {
            if (killed) return;
            killed = true;
            Start();
            elapsed = duration;
            apply(1f);
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(object target, float duration, Action startup, Action<float> apply)
        {
            // Re-subscribing each time keeps the hooks alive even if the loop ever drops its subscribers.
            PlayerLoop.TweenUpdate -= Update;
            PlayerLoop.TweenUpdate += Update;
            PlayerLoop.Resetting -= Clear;
            PlayerLoop.Resetting += Clear;
            Tweener t = new Tweener { target = target, duration = Math.Max(0f, duration), startup = startup, apply = apply };
            tweens.Add(t);
            return t;
        }

        static void Clear() { tweens.Clear(); }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetGone) { t.killed = true; continue; }
                try { t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>Kills the tweens whose target is that object; complete jumps them to the end first.</summary>
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (!t.killed && t.target != null && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            foreach (Tween t in all) t.Kill(complete);
            tweens.Clear();
            return all.Length;
        }

        public static int TotalPlayingTweens() { return tweens.FindAll(t => !t.killed).Count; }

        // A setter lambda on a game object (x => field = x inside a MonoBehaviour) makes that object the
        // target, so the tween dies with it instead of calling back into a destroyed script.
        static object TargetOf(Delegate setter) { return setter.Target as UnityEngine.Object; }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(TargetOf(setter), duration, () => from = getter(), p => setter(from + (endValue - from) * p));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(TargetOf(setter), duration, () => from = getter(), p => setter((int)Math.Round(from + (endValue - from) * p)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Add(TargetOf(setter), duration, () => from = getter(), p => setter(Lerp(from, endValue, p)));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }
    }

    /// <summary>The fluent settings, generic so the tween keeps its type (as in DOTween).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>The shortcuts on Transform, Graphic and RectTransform the scripts use.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localScale, p => target.localScale = DOTween.Lerp(from, endValue, p));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// The snapping argument is ignored here, whereas in DOTween passing true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.position, p => target.position = DOTween.Lerp(from, endValue, p));
        }

        /// <summary>Fast: each euler axis takes its shortest way to endValue. LocalAxisAdd: endValue is an
        /// amount added to the local rotation progressively, so -1800 on z turns five times.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion startRot = Quaternion.identity;
            Vector3 from = Vector3.zero, change = Vector3.zero;
            if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd)
                return DOTween.Add(target, duration, () => startRot = target.localRotation,
                    p => target.localRotation = mode == RotateMode.LocalAxisAdd
                        ? startRot * Quaternion.Euler(endValue * p) : Quaternion.Euler(endValue * p) * startRot);
            return DOTween.Add(target, duration, () =>
            {
                from = target.localEulerAngles;
                change = endValue - from;
                if (mode == RotateMode.Fast)
                    change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
            }, p => target.localRotation = Quaternion.Euler(from + change * p));
        }

        static float ShortAngle(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            return DOTween.Add(target, duration, () => from = target.rotation, p => target.rotation = Slerp(from, endValue, p));
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                float th = MathF.Acos(Math.Min(dot, 1f)), s = MathF.Sin(th);
                wa = MathF.Sin((1 - t) * th) / s;
                wb = MathF.Sin(t * th) / s;
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float len = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return len > 0 ? new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len) : b;
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Add(target, duration, () => from = target.color, p => target.color = new Color(
                from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p,
                from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p));
        }

        /// <summary>
        /// The snapping argument is ignored here, whereas in DOTween passing true rounds the
        /// tweened value to a whole number.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = target.anchoredPosition.y, p =>
            {
                Vector2 pos = target.anchoredPosition;
                pos.y = from + (endValue - from) * p;
                target.anchoredPosition = pos;
            });
        }

        /// <summary>Kills the tweens whose target is this object (a Transform, RectTransform or Graphic);
        /// complete jumps them to their end value and fires onComplete.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    static class Easing
    {
        const float S = 1.70158f, Pi = MathF.PI;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * Pi / 2);
                case Ease.OutSine: return MathF.Sin(t * Pi / 2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(Pi * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1);
                case Ease.InBack: return t * t * ((S + 1) * t - S);
                case Ease.OutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2 * t) / 2 : 0.5f + Evaluate(Ease.OutBack, 2 * t - 1) / 2;
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t - 0.075f) * 2 * Pi / 0.3f) + 1;
                case Ease.InElastic: return 1 - Evaluate(Ease.OutElastic, 1 - t);
                case Ease.InOutElastic: return t < 0.5f ? Evaluate(Ease.InElastic, 2 * t) / 2 : 0.5f + Evaluate(Ease.OutElastic, 2 * t - 1) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - t);
                case Ease.InOutBounce: return t < 0.5f ? Evaluate(Ease.InBounce, 2 * t) / 2 : 0.5f + Evaluate(Ease.OutBounce, 2 * t - 1) / 2;
                default: return t * (2 - t); // OutQuad, also for Unset
            }
        }
    }
}
