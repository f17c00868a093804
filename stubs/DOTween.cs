// Replaces the DOTween plugin (DG.Tweening) with a small working tween engine: only the
// shortcuts and settings the scripts call. Tweens advance once a frame on scaled time, driven by
// an object of their own that outlives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutBack, InOutElastic }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool paused;
        /// <summary>Sets the target at eased progress e, from 0 to 1.</summary>
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    /// <summary>The object that drives every tween.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        [NonSerialized] readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            var t = new Tweener { target = target, duration = duration, apply = apply };
            instance.tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.target)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.paused) continue;
                t.elapsed += Time.deltaTime;
                float p = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(Evaluate(t.ease, p));
                if (p >= 1)
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutBack:
                    const float s = 1.70158f;
                    return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return t;
                    const float c = 2 * Mathf.PI / 4.5f;
                    return t < 0.5f
                        ? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * c)) / 2
                        : Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * c) / 2 + 1;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, float duration, Func<Vector3, Vector3> end, bool local)
        {
            // The start value, and the end that depends on it, are read as soon as the tween is
            // made, while DOTween reads them when the tween starts playing.
            var from = local ? t.localPosition : t.position;
            var to = end(from);
            return DOTweenComponent.Add(t, duration, e =>
            {
                var p = Vector3.LerpUnclamped(from, to, e);
                if (local) t.localPosition = p;
                else t.position = p;
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => Move(target, duration, p => endValue, false);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration) => Move(target, duration, p => new Vector3(endValue, p.y, p.z), false);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) => Move(target, duration, p => new Vector3(p.x, endValue, p.z), false);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) => Move(target, duration, p => new Vector3(p.x, endValue, p.z), true);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return DOTweenComponent.Add(target, duration, e => target.localScale = Vector3.LerpUnclamped(from, endValue, e));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var from = target.rotation;
            var to = Quaternion.Euler(endValue);
            return DOTweenComponent.Add(target, duration, e => target.rotation = Quaternion.SlerpUnclamped(from, to, e));
        }

        /// <summary>Moves by the offset, adding each frame's share so other tweens can move it too.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            float last = 0;
            return DOTweenComponent.Add(target, duration, e =>
            {
                target.position += byValue * (e - last);
                last = e;
            });
        }
    }

    /// <summary>Return quietly on a null tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>
        /// A paused tween stays paused here, since this stub has no Play to resume it as DOTween
        /// does.
        /// </summary>
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = true;
            return t;
        }
    }
}
