// Stand-in for DOTween (DG.Tweening): the Transform tweens src/ calls, advanced by the engine loop each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutQuart, OutBack }
    public enum RotateMode { Fast }

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 4) / 2;
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Start(Transform target, float duration, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        /// <summary>Advances every tween; one whose target is destroyed stops, one that is done ends exactly on its target value.</summary>
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                t.elapsed += dt;
                bool done = t.elapsed >= t.duration;
                t.apply(done ? 1 : Tween.Evaluate(t.ease, t.elapsed / t.duration));
                if (done) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 to, float duration)
        {
            var from = t.localScale;
            return DOTween.Start(t, duration, k => t.localScale = Vector3.Lerp(from, to, k));
        }
        public static Tween DOScale(this Transform t, float to, float duration) => t.DOScale(Vector3.one * to, duration);
        public static Tween DOScaleX(this Transform t, float to, float duration)
        {
            float from = t.localScale.x;
            return DOTween.Start(t, duration, k => t.localScale = new Vector3(from + (to - from) * k, t.localScale.y, t.localScale.z));
        }
        public static Tween DORotate(this Transform t, Vector3 to, float duration, RotateMode mode)
        {
            float from = t.rotation.eulerAngles.z, delta = Mathf.DeltaAngle(from, to.z);
            return DOTween.Start(t, duration, k => t.rotation = Quaternion.Euler(0, 0, from + delta * k));
        }
    }
}
