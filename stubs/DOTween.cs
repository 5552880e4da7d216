// Stand-in for DOTween: move and scale tweens from the value found when they start to the end value,
// sequences that play their tweens in turn, and Kill; all stepped by the engine's frame step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        readonly float duration;
        Vector3 startValue;
        float elapsed = -1;
        internal bool isKilled;

        internal Tween(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal virtual bool Step(float deltaTime)
        {
            if (elapsed < 0)
            {
                startValue = getter();
                elapsed = 0;
            }
            elapsed += deltaTime;
            // Progress is linear in this stub, unlike DOTween, whose default ease is OutQuad.
            setter(Vector3.Lerp(startValue, endValue, elapsed / duration));
            return elapsed >= duration;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> queue = new List<Tween>();

        internal Sequence() : base(null, null, default(Vector3), 0)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            queue.Add(tween);
            return this;
        }

        internal override bool Step(float deltaTime)
        {
            while (queue.Count > 0 && queue[0].Step(deltaTime))
            {
                queue.RemoveAt(0);
                deltaTime = 0;
            }
            return queue.Count == 0;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (tween.isKilled || tween.Step(deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween tween)
        {
            if (tween != null)
            {
                // Kill only sets a flag in this stub, and the tween leaves the list at the next
                // Step instead of at once.
                tween.isKilled = true;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tween(() => target.position, v => target.position = v, endValue, duration));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tween(() => target.localScale, v => target.localScale = v, endValue, duration));
        }
    }
}
