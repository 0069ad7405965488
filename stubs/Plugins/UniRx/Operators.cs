// Stand-in for the UniRx plug-in (not UniRx): Subscribe and the operators the scripts call, handed on to System.Reactive.
using System;
using RxLinq = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source) => System.ObservableExtensions.Subscribe(source);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => System.ObservableExtensions.Subscribe(source, onNext);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => System.ObservableExtensions.Subscribe(source, onNext, onError);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) => System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
    }

    public static partial class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => RxLinq.Where(source, predicate);
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => RxLinq.Select(source, selector);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => RxLinq.Skip(source, count);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => RxLinq.Take(source, count);
        /// <summary>
        /// First here is Take(1), so a source that completes with no value just completes; UniRx's
        /// First sends an InvalidOperationException to onError instead.
        /// </summary>
        public static IObservable<T> First<T>(this IObservable<T> source) => RxLinq.Take(source, 1);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => RxLinq.DistinctUntilChanged(source);
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => RxLinq.Select(source, _ => Unit.Default);
    }
}
