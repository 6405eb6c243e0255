// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation) and MonoBehaviour.Invoke.
// A coroutine runs to its first yield at once; a yielded IEnumerator runs nested to completion before the outer one
// continues. Waits are measured in the simulated Time of Engine.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup + 1e-5f < m_WaitUntil) return true;
                m_WaitUntil = -1f;
                return false;
            }
        }
    }

    // Subclasses either call Complete() when done or override isDone.
    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        public virtual bool isDone => m_Done;
        protected internal void Complete() => m_Done = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_YieldFrame;
        internal long m_YieldTick;
        internal float m_ResumeAt;
        internal bool m_Finished;
        internal List<Coroutine> m_Waiters;
        internal Coroutine() { }
    }

    internal static class CoroutineRunner
    {
        static readonly List<Coroutine> s_Active = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static long s_Tick;

        sealed class Invocation
        {
            public MonoBehaviour owner; public string name; public float due; public bool done;
            public System.Reflection.MethodInfo method;
        }

        // A coroutine paused on a timer (WaitForSeconds: a delay, a notice shown for a while, a periodic poll) is no
        // work in progress.
        internal static bool Busy =>
            s_Active.Exists(c => !c.m_Finished && Runnable(c) && !(c.m_Wait is WaitForSeconds)) || s_Invokes.Exists(i => !i.done);

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Active.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until its next wait (or its end).
        static void Step(Coroutine co)
        {
            while (!co.m_Finished)
            {
                var top = co.m_Stack.Peek();
                bool more;
                object current = null;
                try
                {
                    more = top.MoveNext();
                    if (more) current = top.Current;
                    if (current is CustomYieldInstruction cy && !cy.keepWaiting) continue;
                }
                catch (Exception e) { Debug.LogException(e); Finish(co, false); return; }
                if (co.m_Finished) return; // stopped from inside
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                if (current is Coroutine other && other.m_Finished) continue;
                co.m_Wait = current;
                co.m_YieldFrame = Time.frameCount;
                co.m_YieldTick = s_Tick;
                if (current is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
                if (current is Coroutine waitedOn) (waitedOn.m_Waiters ??= new List<Coroutine>()).Add(co);
                return;
            }
        }

        static void Finish(Coroutine co, bool resumeWaiters)
        {
            co.m_Finished = true;
            co.m_Stack.Clear();
            if (!resumeWaiters || co.m_Waiters == null) return;
            foreach (var w in co.m_Waiters)
                if (!w.m_Finished && ReferenceEquals(w.m_Wait, co) && Runnable(w)) { w.m_Wait = null; Step(w); }
        }

        static bool Runnable(Coroutine co) => Object.IsAlive(co.m_Owner) && co.m_Owner.gameObject.activeInHierarchy;

        // Resumes the coroutines whose wait is over: after Update (endOfFrame=false) or at the end of the frame.
        internal static void Resume(bool endOfFrame)
        {
            long tick = ++s_Tick;
            for (int i = 0; i < s_Active.Count; i++)
            {
                var co = s_Active[i];
                if (co.m_Finished) continue;
                if (!Runnable(co)) { Finish(co, false); continue; }
                if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
                try
                {
                    if (Ready(co, tick)) Step(co);
                }
                catch (Exception e) { Debug.LogException(e); Finish(co, false); }
            }
            s_Active.RemoveAll(c => c.m_Finished);
        }

        static bool Ready(Coroutine co, long tick)
        {
            bool laterFrame = co.m_YieldFrame < Time.frameCount;
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return co.m_YieldTick < tick;
                case Coroutine c: return c.m_Finished;
                case WaitForSeconds _: return laterFrame && Time.time + 1e-5f >= co.m_ResumeAt;
                case CustomYieldInstruction cy: return laterFrame && !cy.keepWaiting;
                case AsyncOperation op: return laterFrame && op.isDone;
                default: return laterFrame;
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in s_Active)
                if (!co.m_Finished && ReferenceEquals(co.m_Owner, owner) && match(co)) Finish(co, false);
        }
        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        internal static void Forget(MonoBehaviour owner)
        {
            StopAll(owner);
            CancelInvoke(owner, null);
        }

        internal static void Clear()
        {
            foreach (var co in s_Active) co.m_Finished = true;
            s_Active.Clear();
            s_Invokes.Clear();
            s_Tick = 0;
        }

        // ---- Invoke ----
        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            var m = Engine.FindMethod(owner.GetType(), name, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new Invocation { owner = owner, name = name, method = m, due = Time.time + delay });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var inv in s_Invokes)
                if (ReferenceEquals(inv.owner, owner) && (name == null || inv.name == name)) inv.done = true;
        }

        internal static void RunInvokes()
        {
            for (int i = 0; i < s_Invokes.Count; i++)
            {
                var inv = s_Invokes[i];
                if (inv.done) continue;
                if (!Object.IsAlive(inv.owner)) { inv.done = true; continue; }
                if (Time.time + 1e-5f < inv.due) continue;
                inv.done = true;
                Engine.Call(inv.method, inv.owner, null);
            }
            s_Invokes.RemoveAll(inv => inv.done);
        }
    }
}
