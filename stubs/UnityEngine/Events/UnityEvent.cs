// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate call) => listeners.Add(call);

        /// <summary>
        /// List.Remove drops only the first match, so a listener added twice stays once; Unity's
        /// RemoveListener removes every matching call.
        /// </summary>
        protected void Remove(Delegate call) => listeners.Remove(call);

        public void RemoveAllListeners() => listeners.Clear();

        protected Delegate[] Snapshot() => listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in Snapshot())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Snapshot())
            {
                call(arg0);
            }
        }
    }
}
