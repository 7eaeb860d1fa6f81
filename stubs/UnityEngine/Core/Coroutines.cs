// Stand-in for UnityEngine: coroutines and what they wait on — null (the next frame), WaitForSeconds,
// WaitForEndOfFrame, AsyncOperation, WWW, another Coroutine or a nested IEnumerator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int yieldFrame, yieldEndOfFrame;
        internal float resumeAt;
    }

    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static int endOfFrames;   // end-of-frame passes so far

        // Runs the routine at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            object wait;
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more) { Finish(c); return; }
                wait = c.routine.Current;
                if (!(wait is IEnumerator nested)) break;
                Coroutine inner = Start(c.owner, nested);   // a nested routine that ends at once goes straight on
                if (!inner.done) { wait = inner; break; }
            }
            c.waitFor = wait;
            c.yieldFrame = Time.frameCount;
            c.yieldEndOfFrame = endOfFrames;
            if (wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        // A routine that ends lets the one waiting on it go on at once.
        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine waiting in running.ToArray()) if (waiting.waitFor == c && !waiting.done) Resume(waiting);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.waitFor is WaitForEndOfFrame) return endOfFrame && c.yieldEndOfFrame < endOfFrames;
            if (endOfFrame || c.yieldFrame >= Time.frameCount) return false;
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        // One pass over the running coroutines: the frame's pass, or the end-of-frame pass.
        internal static void Run(bool endOfFrame)
        {
            if (endOfFrame) endOfFrames++;
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.active) c.done = true;
                else if (Ready(c, endOfFrame)) Resume(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Reset() { running.Clear(); endOfFrames = 0; }
    }
}
