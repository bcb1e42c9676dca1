// Stand-in for Unity: coroutines and yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float s;
        public WaitForSeconds(float seconds) { s = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // Real time here is Time.ut, which moves by one FrameStep per simulated frame, not
                // the wall clock that Unity's realtimeSinceStartup follows.
                if (until < 0) until = Time.ut + waitTime;
                if (Time.ut < until - 1e-6) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action act;
        int st;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        // Advanced once a frame by the loop: ready to activate after one frame, activated the next.
        internal void Tick()
        {
            // Progress jumps straight to 0.9 on the first tick and completion comes on a later
            // tick here, whereas Unity reports progress as the load advances over however many
            // frames it takes.
            if (++st == 1) progress = 0.9f;
            else if (allowSceneActivation)
            {
                Eng.ops.Remove(this);
                act?.Invoke();
                progress = 1f;
                isDone = true;
            }
        }
    }

    // A nested IEnumerator (a CustomYieldInstruction too) runs inside the same coroutine, as a stack.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mb;
        readonly Stack<IEnumerator> st = new Stack<IEnumerator>();
        object w;
        double until;
        int fr, tk;
        internal bool done;
        List<Coroutine> waiters;

        internal Coroutine(MonoBehaviour m, IEnumerator e) { mb = m; st.Push(e); }

        internal void Stop() { done = true; Eng.cos.Remove(this); }

        bool Alive()
        {
            if (!done && (!mb || !mb.go.activeInHierarchy)) Stop();
            return !done;
        }

        internal bool Ready()
        {
            if (!Alive() || tk >= Eng.tick) return false;
            if (w is WaitForEndOfFrame) return Eng.phase == 2;
            if (Eng.phase == 2 || fr >= EngineLoop.FrameCount) return false;
            if (w is WaitForSeconds) return Time.t >= until - 1e-6;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation a) return a.isDone;
            return true;
        }

        internal void Run()
        {
            while (!done)
            {
                var e = st.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x, mb); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    st.Pop();
                    if (st.Count > 0) continue;
                    Stop();
                    if (waiters != null)
                        foreach (var c in waiters.ToArray()) if (c.w == this && c.Alive()) c.Run();
                    return;
                }
                var y = e.Current;
                if (y is IEnumerator n) { st.Push(n); continue; }
                if (y is Coroutine co)
                {
                    if (co.done) continue;
                    (co.waiters ??= new List<Coroutine>()).Add(this);
                }
                w = y; fr = EngineLoop.FrameCount; tk = Eng.tick;
                if (y is WaitForSeconds s) until = Time.t + s.s;
                return;
            }
        }
    }
}
