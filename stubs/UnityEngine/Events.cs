// Headless engine stand-in (not Unity): UnityEvent with runtime listeners and the persistent calls a view file sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        internal class PersistentCall { public Object target; public string method; public object arg; }
        internal List<PersistentCall> m_persistent = new List<PersistentCall>();
        [NonSerialized] protected readonly List<Delegate> m_listeners = new List<Delegate>();

        public int GetPersistentEventCount() => m_persistent.Count;
        public void RemoveAllListeners() => m_listeners.Clear();
        public void AddPersistentCall(Object target, string method, object arg) => m_persistent.Add(new PersistentCall { target = target, method = method, arg = arg });

        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.m_persistent = m_persistent.Select(p => new PersistentCall { target = remap(p.target), method = p.method, arg = p.arg }).ToList();
            return copy;
        }

        protected void InvokeAll(object[] args)
        {
            foreach (var p in m_persistent.ToArray())
            {
                if (!p.target) continue;
                // with no argument of its own, a call takes the event's arguments or none
                var m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == p.method && (p.arg != null ? x.GetParameters().Length == 1 : x.GetParameters().Length == args.Length || x.GetParameters().Length == 0))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault()
                    ?? throw new MissingMethodException(p.target.GetType().Name, p.method);
                var ps = m.GetParameters();
                m.Invoke(p.target, ps.Length == 0 ? null : p.arg != null ? new[] { Convert.ChangeType(p.arg, ps[0].ParameterType) } : args);
            }
            // Listeners here, like the persistent calls above, run through reflection, so an
            // exception they throw arrives wrapped in a TargetInvocationException, where Unity's
            // Invoke lets the listener's own exception out.
            foreach (var l in m_listeners.ToArray()) l.DynamicInvoke(args);
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_listeners.Add(call);
        public void RemoveListener(UnityAction call) => m_listeners.Remove(call);
        public void Invoke() => InvokeAll(new object[0]);
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_listeners.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }

    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => m_listeners.Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 });
    }
}
