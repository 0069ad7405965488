// Stand-in for the UniRx plug-in (not UniRx): reactive properties, frame-driven observables and AddTo.
// Operators hand on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.Headless;

namespace UniRx
{
    public partial interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    public partial interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    /// <summary>Holds a value; a subscriber gets the current value at once, then every change.</summary>
    [Serializable]
    public partial class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        [SerializeField] T value;
        [NonSerialized] readonly Subject<T> m_subject = new Subject<T>();
        static readonly IEqualityComparer<T> s_comparer = EqualityComparer<T>.Default;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (s_comparer.Equals(this.value, value)) return;
                this.value = value;
                m_subject.OnNext(value);
            }
        }
        public bool HasValue => true;

        public void SetValueAndForceNotify(T newValue) { value = newValue; m_subject.OnNext(newValue); }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return m_subject.Subscribe(observer);
        }

        public void Dispose() => m_subject.OnCompleted();
        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    [Serializable] public class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int v) : base(v) { } }
    [Serializable] public class LongReactiveProperty : ReactiveProperty<long> { public LongReactiveProperty() { } public LongReactiveProperty(long v) : base(v) { } }
    [Serializable] public class FloatReactiveProperty : ReactiveProperty<float> { public FloatReactiveProperty() { } public FloatReactiveProperty(float v) : base(v) { } }
    [Serializable] public class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty() { } public BoolReactiveProperty(bool v) : base(v) { } }
    [Serializable] public class StringReactiveProperty : ReactiveProperty<string> { public StringReactiveProperty() { } public StringReactiveProperty(string v) : base(v) { } }

    public partial struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) => true;
    }

    public static partial class Observable
    {
        /// <summary>Ticks 0, 1, 2… every period of game time, driven by the frame loop.</summary>
        public static IObservable<long> Interval(TimeSpan period) => Timer(period, period);

        public static IObservable<long> Timer(TimeSpan dueTime) => Timer(dueTime, null);

        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan? period) => System.Reactive.Linq.Observable.Create<long>(observer =>
        {
            float next = Time.time + (float)dueTime.TotalSeconds;
            long count = 0;
            bool done = false;
            Action tick = null;
            tick = () =>
            {
                if (done || Time.time + 1e-4f < next) return;
                observer.OnNext(count++);
                if (period == null) { done = true; observer.OnCompleted(); return; }
                next += Math.Max((float)period.Value.TotalSeconds, Engine.FrameTime);
            };
            Engine.LateFrame += tick;
            return Disposable.Create(() => { done = true; Engine.LateFrame -= tick; });
        });

        public static IObservable<long> EveryUpdate() => System.Reactive.Linq.Observable.Create<long>(observer =>
        {
            long count = 0;
            Action tick = () => observer.OnNext(count++);
            Engine.LateFrame += tick;
            return Disposable.Create(() => Engine.LateFrame -= tick);
        });

        public static IObservable<T> Return<T>(T value) => System.Reactive.Linq.Observable.Return(value);
    }

    public static partial class DisposableExtensions
    {
        /// <summary>Disposes when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable => AddTo(disposable, component.gameObject);

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            // A null game object throws here, unlike UniRx, which disposes the disposable at once
            // when the game object is null.
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>() ?? gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.m_disposables.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    public partial class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> m_disposables = new List<IDisposable>();
        void OnDestroy() { foreach (var d in m_disposables) d.Dispose(); m_disposables.Clear(); }
    }

    public partial class CompositeDisposable : System.Reactive.Disposables.ICancelable, ICollection<IDisposable>
    {
        readonly System.Reactive.Disposables.CompositeDisposable m_inner = new System.Reactive.Disposables.CompositeDisposable();
        public bool IsDisposed => m_inner.IsDisposed;
        public int Count => m_inner.Count;
        public bool IsReadOnly => false;
        public void Add(IDisposable item) => m_inner.Add(item);
        public void Clear() => m_inner.Clear();
        public bool Contains(IDisposable item) => m_inner.Contains(item);
        public void CopyTo(IDisposable[] array, int index) => m_inner.CopyTo(array, index);
        public bool Remove(IDisposable item) => m_inner.Remove(item);
        public void Dispose() => m_inner.Dispose();
        public IEnumerator<IDisposable> GetEnumerator() => m_inner.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
