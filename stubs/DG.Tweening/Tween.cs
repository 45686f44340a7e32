// Stand-in for DOTween (a Unity plug-in that can't be had here): tweens that move a value to its end
// over their duration with the frames (scaled time, DOTween's default OutQuad ease), then call their
// OnComplete callback; Kill stops one. A tween whose target is destroyed is killed silently.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal TweenCallback onComplete;
        readonly float duration;
        float elapsed;
        bool started, killed;

        protected Tween(float duration)
        {
            this.duration = duration;
            running.Add(this);
        }

        internal abstract bool TargetGone { get; }
        internal abstract void Startup();
        internal abstract void Apply(float t);

        internal static void StepAll()
        {
            foreach (var t in running.ToArray()) t.Step(Time.deltaTime);
        }

        internal static void KillAll() => running.Clear();

        void Step(float dt)
        {
            if (killed) return;
            if (TargetGone)
            {
                Stop(false);
                return;
            }
            if (!started) Startup();
            started = true;
            elapsed += dt;
            if (elapsed < duration)
            {
                float x = elapsed / duration;
                Apply(1f - (1f - x) * (1f - x));
            }
            else Stop(true);
        }

        // Ends the tween; with complete, it first reaches its end value and calls OnComplete.
        internal void Stop(bool complete)
        {
            if (killed) return;
            killed = true;
            running.Remove(this);
            if (!complete) return;
            if (!started) Startup();
            started = true;
            Apply(1f);
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration) { }
    }

    sealed class ScaleTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3 end;
        Vector3 start;

        internal ScaleTweener(Transform target, Vector3 end, float duration) : base(duration)
        {
            this.target = target;
            this.end = end;
        }

        internal override bool TargetGone => target == null;
        internal override void Startup() => start = target.localScale;
        internal override void Apply(float t) => target.localScale = Vector3.LerpUnclamped(start, end, t);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new ScaleTweener(target, new Vector3(endValue, endValue, endValue), duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Stop(complete);
    }
}
