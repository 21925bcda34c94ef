// Stand-in for DOTween (DG.Tweening): float tweens that advance with the player's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only Linear, InQuad and OutQuad exist here, unlike DOTween, which has many more eases.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad }

    public class Tweener
    {
        internal Action<float> setter;
        internal float start, end, duration, elapsed;
        Ease ease = Ease.OutQuad;
        bool unscaled;
        Action onComplete;

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        /// <summary>
        /// True runs the tween on unscaled time.
        /// </summary>
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

        public Tweener OnComplete(Action action) { onComplete = action; return this; }

        /// <summary>
        /// Sets the value for the time passed; true once the tween has ended.
        /// </summary>
        internal bool Step()
        {
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Math.Min(1, elapsed / duration);
            t = ease == Ease.InQuad ? t * t : ease == Ease.OutQuad ? t * (2 - t) : t;
            setter(start + (end - start) * t);
            if (elapsed < duration - 0.0001f) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        static List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var tween = new Tweener { setter = setter, start = getter(), end = endValue, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step()
        {
            foreach (var tween in tweens.ToList())
                if (tween.Step()) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale.y, y => target.localScale.y = y, endValue, duration);
    }
}
