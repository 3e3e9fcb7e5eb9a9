// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent lists of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// This stub holds only listeners added from code; Unity's UnityEvent also invokes
        /// persistent listeners saved with the object, and it offers RemoveAllListeners, which this
        /// stub lacks.
        /// </summary>
        readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (d != null)
            {
                listeners.Add(d);
            }
        }

        protected void Remove(Delegate d)
        {
            int i = listeners.FindIndex(x => x.Equals(d));
            if (i >= 0)
            {
                listeners.RemoveAt(i);
            }
        }

        public int listenerCount { get { return listeners.Count; } }

        /// <summary>
        /// A copy, so a listener may add or remove listeners while the event runs.
        /// </summary>
        protected Delegate[] Current()
        {
            return listeners.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Current())
            {
                ((UnityAction)d)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Current())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Current())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
