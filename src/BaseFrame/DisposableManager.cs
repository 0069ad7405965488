using System;
using System.Collections.Generic;

namespace BaseFrame
{
    /// <summary>
    /// Subscriptions kept per owner (a view), so a view can drop all of its subscriptions at once
    /// when it hides.
    /// </summary>
    public static class DisposableManager
    {
        private static readonly Dictionary<object, List<IDisposable>> m_disposables = new Dictionary<object, List<IDisposable>>();

        public static void Add(object owner, IDisposable disposable)
        {
            if (owner == null || disposable == null)
                return;
            List<IDisposable> list;
            if (!m_disposables.TryGetValue(owner, out list))
            {
                list = new List<IDisposable>();
                m_disposables.Add(owner, list);
            }
            list.Add(disposable);
        }

        /// <summary>Disposes every subscription added for the owner and forgets them.</summary>
        public static void Disposable(object owner)
        {
            if (owner == null)
                return;
            List<IDisposable> list;
            if (!m_disposables.TryGetValue(owner, out list))
                return;
            m_disposables.Remove(owner);
            foreach (var d in list)
                d.Dispose();
        }

        public static int Count(object owner)
        {
            List<IDisposable> list;
            return owner != null && m_disposables.TryGetValue(owner, out list) ? list.Count : 0;
        }
    }
}
