// Stand-in for Unity (UnityEngine.Events): UnityAction delegates and UnityEvent with listeners added in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        // A copy, so a listener may add or remove listeners while the event runs.
        protected Delegate[] Calls()
        {
            return listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
