// Stand-in for DOTween (DG.Tweening), written for this project: the real library ships only for Unity.
// This file: the enums, TweenCallback, the DOTween entry points, the easing curves and the driver that
// advances every tween once a frame from its own MonoBehaviour on a "[DOTween]" object.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    public enum Ease
    {
        Linear,
        InOutSine,
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack,
        InOutBack,
        OutBounce
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenDriver driver;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Create(null, duration, () =>
            {
                float start = getter();
                return e => setter(start + (endValue - start) * e);
            });
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Create(null, duration, () =>
            {
                int start = getter();
                return e => setter((int)Math.Round(start + (endValue - start) * (double)e));
            });
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        // Builds a tweener on target; startup runs when the tween first plays, reads the start value
        // and returns the setter of the eased fraction (0 = start, 1 = end; Back eases go beyond).
        internal static Tweener Create(object target, float duration, Func<Action<float>> startup)
        {
            Tweener t = new Tweener(target, duration, startup);
            Add(t);
            return t;
        }

        // Kills the free-standing tweens of target (DOKill); returns how many.
        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        private static void Add(Tween t)
        {
            // The host may destroy every object between runs: a new driver then starts a new world,
            // and the tweens of the old one are dropped with their driver.
            if (driver == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            tweens.Add(t);
        }

        // One frame for every free-standing tween (those in a Sequence are moved by it). Tweens made
        // during the frame start on the next one. An exception from a callback ends the tween's frame,
        // the others still advance, and the first exception is thrown again as the driver's own.
        internal static void Tick()
        {
            float dt = Time.deltaTime;
            float udt = Time.unscaledDeltaTime;
            ExceptionDispatchInfo error = null;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null)
                {
                    continue;
                }
                try
                {
                    t.Advance(t.isIndependentUpdate ? udt : dt);
                }
                catch (Exception e)
                {
                    if (error == null)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
            if (error != null)
            {
                error.Throw();
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f;
            const float c2 = c1 * 1.525f;
            const float c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Pow(t - 1f, 3) + c1 * Pow(t - 1f, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Pow(2f * t, 2) * ((c2 + 1f) * 2f * t - c2) / 2f
                        : (Pow(2f * t - 2f, 2) * ((c2 + 1f) * (2f * t - 2f) + c2) + 2f) / 2f;
                case Ease.OutBounce: return OutBounce(t);
                default: return t;
            }
        }

        private static float Pow(float x, int n)
        {
            return n == 2 ? x * x : x * x * x;
        }

        private static float OutBounce(float t)
        {
            const float n1 = 7.5625f;
            const float d1 = 2.75f;
            if (t < 1f / d1)
            {
                return n1 * t * t;
            }
            if (t < 2f / d1)
            {
                t -= 1.5f / d1;
                return n1 * t * t + 0.75f;
            }
            if (t < 2.5f / d1)
            {
                t -= 2.25f / d1;
                return n1 * t * t + 0.9375f;
            }
            t -= 2.625f / d1;
            return n1 * t * t + 0.984375f;
        }
    }

    // The object DOTween makes for itself; its Update advances the tweens.
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Tick();
        }
    }
}
