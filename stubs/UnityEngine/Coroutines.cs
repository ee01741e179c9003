// Stand-in for Unity's coroutine types (YieldInstruction, WaitForSeconds, CustomYieldInstruction, Coroutine, AsyncOperation) and their runner.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Other stand-ins (tweens...) subclass this and override KeepWaiting; the runner resumes the first time it is false.
    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    // Runs on its MonoBehaviour: the body runs at once up to its first yield; null, 0 or any other value waits a frame;
    // WaitForSeconds waits that long; a nested IEnumerator runs to its end first; a YieldInstruction (a Coroutine too) while KeepWaiting.
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        MonoBehaviour owner;
        double resumeAt = double.NegativeInfinity;
        YieldInstruction waitOn;
        int lastFrame;
        bool done;

        Coroutine() { }
        internal override bool KeepWaiting => !done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        // Each coroutine resumes at most once a frame; one that waits on another resumes in the frame that one ends.
        internal static void StepAll()
        {
            for (bool any = true; any; )
            {
                any = false;
                foreach (Coroutine co in running.ToArray())
                {
                    if (co.done || co.lastFrame == Time.frameCount || co.resumeAt > EngineLoop.now + 1e-6) continue;
                    if (co.waitOn != null)
                    {
                        if (co.waitOn.KeepWaiting) continue;
                        co.waitOn = null;
                    }
                    co.Advance();
                    any = true;
                }
            }
            running.RemoveAll(c => c.done);
        }

        void Advance()
        {
            lastFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { done = true; EngineLoop.Report(e); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: resumeAt = EngineLoop.now + w.seconds; return;
                    case YieldInstruction y: if (y.KeepWaiting) { waitOn = y; return; } break;
                    case IEnumerator nested: stack.Push(nested); break;
                    default: return;
                }
            }
        }
    }
}
