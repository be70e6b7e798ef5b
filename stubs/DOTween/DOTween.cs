// Stand-in for the DOTween plug-in (DG.Tweening): a small working replacement. Tweens change their
// target over the frames, driven by a hidden behaviour kept across scenes, and are dropped when
// their target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub; DOTween's Ease has many more curves.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal bool speedBased, started, killed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        /// <summary>Takes the start values and gives the length of the way (for speed-based tweens).</summary>
        internal Func<float> begin;
        /// <summary>Applies the eased progress, 0 to 1.</summary>
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetSpeedBased(this Tweener t) { t.speedBased = true; return t; }
        public static Tweener SetEase(this Tweener t, Ease ease) { t.ease = ease; return t; }
        public static Tweener OnComplete(this Tweener t, TweenCallback action) { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops a tween where it is; null is ignored.</summary>
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.killed = true;
            }
        }
    }

    /// <summary>The hidden behaviour that advances every tween each frame.</summary>
    public class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Object target, Func<float> begin, Action<float> apply, float duration)
        {
            if (instance == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener { target = target, begin = begin, apply = apply, duration = duration };
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                Advance(t, Time.deltaTime);
            }
        }

        static void Advance(Tween t, float deltaTime)
        {
            if (!t.started)
            {
                t.started = true;
                float way = t.begin();
                t.duration = t.speedBased ? way / t.duration : t.duration;
            }
            t.elapsed += deltaTime;
            float p = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
            t.apply(t.ease == Ease.Linear ? p : 1 - (1 - p) * (1 - p));
            if (p >= 1)
            {
                tweens.Remove(t);
                t.killed = true;
                t.onComplete?.Invoke();
            }
        }

        /// <summary>Runs every tween of the target to its end.</summary>
        internal static int Complete(Object target)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == target && !t.killed)
                {
                    Advance(t, float.PositiveInfinity);
                    count++;
                }
            }
            return count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(target, () => { from = target.position; return Vector3.Distance(from, endValue); },
                p => target.position = from + (endValue - from) * p, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.zero, to = Vector3.one * endValue;
            return TweenRunner.Add(target, () => { from = target.localScale; return Vector3.Distance(from, to); },
                p => target.localScale = from + (to - from) * p, duration);
        }

        /// <summary>Shakes along the punch, fading, and comes back to where it started.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = Vector3.zero;
            // elasticity is ignored in this stub, and the shake is a sine fading linearly to zero;
            // in DOTween elasticity, 0 to 1, sets how far the punch swings back beyond the start.
            return TweenRunner.Add(target, () => { from = target.localPosition; return punch.magnitude; },
                p => target.localPosition = from + punch * (MathF.Sin(p * vibrato * MathF.PI) * (1 - p)), duration).SetEase(Ease.Linear);
        }

        public static int DOComplete(this Transform target) { return TweenRunner.Complete(target); }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return TweenRunner.Add(target, () => { from = target.fillAmount; return Math.Abs(endValue - from); },
                p => target.fillAmount = from + (endValue - from) * p, duration);
        }
    }
}
