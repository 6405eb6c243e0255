// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with 0 or 1 argument.
// Listeners are runtime delegates; Invoke walks a snapshot, so adding or removing during Invoke is safe.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Holds runtime listeners only: this stub keeps no persistent calls set in the Inspector,
        /// which Unity stores apart and also runs on Invoke.
        /// </summary>
        private List<Delegate> m_Calls;
        private List<Delegate> calls => m_Calls ??= new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null) calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null) return;
            calls.RemoveAll(c => c.Target == call.Target && c.Method == call.Method);
        }

        public void RemoveAllListeners() => calls.Clear();

        protected Delegate[] Snapshot() => calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            foreach (UnityAction a in Snapshot()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Snapshot()) a(arg0);
        }
    }
}
