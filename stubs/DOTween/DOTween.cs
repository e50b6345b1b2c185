// Stand-in for the DOTween package: DOScale runs over frames of the engine stand-in and fires
// OnComplete at its end. Eases are kept but the curve is linear.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBack, InBack, InOutBack }

    public class Tweener
    {
        internal Ease ease;
        internal TweenCallback onComplete;

        public Tweener SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tweener OnComplete(TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Tweener tween = new Tweener();
            Vector3 from = target.localScale;
            Vector3 to = Vector3.one * endValue;
            float elapsed = 0f;
            System.Action step = null;
            step = () =>
            {
                elapsed += Time.deltaTime;
                target.localScale = Vector3.Lerp(from, to, elapsed / duration);
                if (elapsed >= duration - 1e-4f)
                {
                    Engine.tweens.Remove(step);
                    tween.onComplete?.Invoke();
                }
            };
            Engine.tweens.Add(step);
            return tween;
        }
    }
}
