// Stand-in for DOTween (DG.Tweening), written for this project: the real library ships only for Unity.
// This file: Tween, Tweener and Sequence, the chained settings (SetEase, SetLoops, SetUpdate, SetDelay,
// OnComplete, OnUpdate, OnKill) and the controls (Kill, Pause, Restart, IsPlaying).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal TweenCallback onKill;
        internal Sequence parent;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal float elapsedDelay;
        // Time played since the start (all loops, no delay); -1 before the first frame.
        internal float position = -1f;

        // Length of all loops; endless loops inside a Sequence count once.
        internal float Full
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // A tween whose engine object was destroyed stops (DOTween's safe mode).
        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal abstract void Startup();

        // Puts the tween at time 'to'; callbacks of nested content fire only when fire is set.
        internal abstract void Goto(float to, bool fire);

        // Time inside the current loop, turned around on the way back of a Yoyo loop.
        internal float LoopTime(float to)
        {
            if (duration <= 0f)
            {
                return duration;
            }
            int loop = (int)(to / duration);
            float local = to - loop * duration;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            return loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - local : local;
        }

        internal void GotoAndFire(float to, bool fire)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            bool wasComplete = completed;
            Goto(to, fire);
            position = to;
            completed = to >= Full;
            if (fire && onUpdate != null)
            {
                onUpdate();
            }
            if (fire && completed && !wasComplete && onComplete != null)
            {
                onComplete();
            }
        }

        // One frame of a free-standing tween.
        internal void Advance(float dt)
        {
            if (!active || !playing)
            {
                return;
            }
            if (TargetGone)
            {
                Kill(false);
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
            }
            float to = Math.Min(Math.Max(position, 0f) + dt, Full);
            try
            {
                GotoAndFire(to, true);
            }
            finally
            {
                if (completed && active)
                {
                    playing = false;
                    Kill(false);
                }
            }
        }

        internal virtual void MarkKilled()
        {
            active = false;
            playing = false;
        }

        public void Kill(bool complete = false)
        {
            if (!active || parent != null)
            {
                return;
            }
            if (complete && !completed && loops >= 0)
            {
                elapsedDelay = delay;
                GotoAndFire(Full, true);
            }
            if (!active)
            {
                return;
            }
            MarkKilled();
            if (onKill != null)
            {
                onKill();
            }
        }

        public void Restart(bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!active || parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                delay = changeDelayTo;
            }
            elapsedDelay = includeDelay ? 0f : delay;
            if (started)
            {
                GotoAndFire(0f, false);
            }
            completed = false;
            playing = true;
        }

        public bool IsPlaying()
        {
            return active && playing;
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            ease = Ease.OutQuad;
        }

        internal override void Startup()
        {
            if (!TargetGone)
            {
                apply = startup();
            }
        }

        internal override void Goto(float to, bool fire)
        {
            if (apply == null || TargetGone)
            {
                return;
            }
            float t = duration > 0f ? LoopTime(to) / duration : 1f;
            apply(DOTween.Evaluate(ease, t));
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public Tween tween;
            public TweenCallback callback;
            public float start;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastInsert;
        private float inner;       // time last given to the content, within one loop
        private bool fresh = true; // content at the loop start: callbacks at time 0 still due

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        /// <summary>
        /// This stub lets content be added to a sequence at any time. DOTween ignores Append, Join,
        /// Insert, AppendInterval and AppendCallback once the sequence has started.
        /// </summary>
        public Sequence Append(Tween t)
        {
            lastInsert = duration;
            return Insert(t, duration);
        }

        public Sequence Join(Tween t)
        {
            return Insert(t, lastInsert);
        }

        public Sequence AppendInterval(float interval)
        {
            lastInsert = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            lastInsert = duration;
            items.Add(new Item { callback = callback, start = duration });
            return this;
        }

        // The nested tween's own delay shifts it within the sequence; endless loops count once.
        private Sequence Insert(Tween t, float at)
        {
            if (t == null || t.parent != null || !t.active)
            {
                return this;
            }
            t.parent = this;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            Item item = new Item { tween = t, start = at + t.delay };
            t.delay = 0f;
            t.elapsedDelay = 0f;
            items.Add(item);
            duration = Math.Max(duration, item.start + t.Full);
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.MarkKilled();
                }
            }
        }

        internal override void Goto(float to, bool fire)
        {
            if (duration <= 0f)
            {
                Move(0f, fire);
                return;
            }
            if (to < position)
            {
                Move(Map(to), false);
                fresh = to <= 0f;
                return;
            }
            int from = (int)(Math.Max(position, 0f) / duration);
            int loop = loops >= 0 ? Math.Min((int)(to / duration), loops - 1) : (int)(to / duration);
            for (; from < loop; from++)
            {
                // finish the loop, then rewind for the next one (Yoyo turns around instead)
                Move(loopType == LoopType.Yoyo && (from & 1) == 1 ? 0f : duration, fire);
                if (loopType == LoopType.Restart)
                {
                    Move(0f, false);
                    fresh = true;
                }
            }
            Move(Map(to), fire);
        }

        // Time within the loop, Yoyo-turned and eased.
        private float Map(float to)
        {
            float local = LoopTime(to);
            return ease == Ease.Linear ? local : duration * DOTween.Evaluate(ease, local / duration);
        }

        // Moves the content to time 'target' of one loop: forwards in order, firing callbacks passed;
        // backwards in reverse order, so the earliest tween of a target leaves its start value.
        private void Move(float target, bool fire)
        {
            if (target >= inner)
            {
                foreach (Item item in items.ToArray())
                {
                    if (!active)
                    {
                        return;
                    }
                    if (item.start > target)
                    {
                        continue;
                    }
                    if (item.callback != null)
                    {
                        if (fire && (item.start > inner || (fresh && item.start >= inner)))
                        {
                            item.callback();
                        }
                    }
                    else
                    {
                        float t = Math.Min(target - item.start, item.tween.Full);
                        if (t != item.tween.position)
                        {
                            item.tween.GotoAndFire(t, fire);
                        }
                    }
                }
                fresh = false;
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Tween tween = items[i].tween;
                    if (tween != null && tween.started)
                    {
                        float t = Math.Min(Math.Max(target - items[i].start, 0f), tween.Full);
                        if (t != tween.position)
                        {
                            tween.GotoAndFire(t, false);
                        }
                    }
                }
            }
            inner = target;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // This stub sets the loops even on a tween that has already started, unlike DOTween,
            // where SetLoops has no effect once the tween has started.
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        // true: the tween runs on unscaled time, ignoring Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active)
            {
                t.playing = false;
            }
            return t;
        }
    }
}
