// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// Listeners only ever grow: there is no RemoveListener or RemoveAllListeners here, unlike
        /// Unity's events.
        /// </summary>
        internal List<Delegate> calls = new List<Delegate>();

        // A copy for an instantiated object: listeners aimed into the original hierarchy aim at the clone.
        internal UnityEventBase Clone(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>();
            foreach (Delegate d in calls)
            {
                object target = Object.Remap(d.Target, map);
                copy.calls.Add(ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction a in calls.ToArray())
            {
                a();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in calls.ToArray())
            {
                a(arg0);
            }
        }
    }
}
