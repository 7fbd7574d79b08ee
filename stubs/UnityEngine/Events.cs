// Stand-in for Unity's UnityEvent (UnityEngine.Events): a listener list; listeners on a cloned object follow the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Clone(Func<object, object> remap);

        protected static List<D> Remap<D>(List<D> list, Func<object, object> remap) where D : Delegate
        {
            List<D> n = new List<D>();
            foreach (D d in list)
                n.Add(d.Target is Object && remap(d.Target) is object t && !ReferenceEquals(t, d.Target) ? (D)Delegate.CreateDelegate(typeof(D), t, d.Method) : d);
            return n;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in _calls.ToArray()) a(); }
        internal override UnityEventBase Clone(Func<object, object> remap)
        {
            UnityEvent n = (UnityEvent)MemberwiseClone();
            n._calls = Remap(_calls, remap);
            return n;
        }
    }
}
