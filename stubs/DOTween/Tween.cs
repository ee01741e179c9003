// Stand-in for DOTween's core (Tween, Tweener, Sequence, Ease, the tween manager and its settings/control extensions).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    // Base of every tween, as in DOTween; it also makes DG.Tweening.Core exist for other assemblies.
    public abstract class ABSSequentiable
    {
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }

    public enum RotateMode { Fast, FastBeyond360 }

    // A tween runs from the value read when it starts (its first frame) to its end value over
    // duration seconds of Time.deltaTime; setup reads the start value and returns the setter of
    // an eased progress 0..1.
    public abstract class Tween : Core.ABSSequentiable
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Advances by dt; true once the tween has reached its end.
        internal bool Advance(float dt)
        {
            if (apply == null) apply = setup();
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(Evaluate(ease, p));
            return p >= 1f;
        }

        internal static float Evaluate(Ease e, float p)
        {
            switch (e)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                default: return 1f - (1f - p) * (1f - p);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence() { }
    }

    // Advances every live tween once a frame; EngineLoop.Reset drops them all.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.Frame += Update;
            EngineLoop.ResetAll += () =>
            {
                foreach (Tween t in tweens) t.active = false;
                tweens.Clear();
            };
        }

        internal static T Add<T>(T t, UnityEngine.Object target, float duration, Func<Action<float>> setup) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            t.setup = setup;
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                // A tween whose target was destroyed is killed silently, as DOTween's safe mode does.
                if (t.target == null) { Remove(t); continue; }
                if (t.Advance(Time.deltaTime))
                {
                    Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active) t.ease = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Stops the tween; with complete it first jumps to the end and runs OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            TweenManager.Remove(t);
            if (!complete) return;
            t.Advance(float.PositiveInfinity);
            t.onComplete?.Invoke();
        }

        // Yields until the tween has completed or been killed.
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return t == null ? null : new TweenWait(t);
        }

        sealed class TweenWait : CustomYieldInstruction
        {
            readonly Tween t;
            public TweenWait(Tween t) { this.t = t; }
            public override bool keepWaiting { get { return t.active; } }
        }
    }
}
