// Stand-in for the UniRx plug-in (not UniRx): ReactiveCommand and the uGUI bindings the scripts call.
using System;
using System.Reactive.Subjects;
using UnityEngine.UI;

namespace UniRx
{
    /// <summary>A command that can run while its CanExecute is true; subscribers get each Execute.</summary>
    public partial class ReactiveCommand : IObservable<Unit>, IDisposable
    {
        readonly Subject<Unit> m_trigger = new Subject<Unit>();
        readonly IDisposable m_canExecuteSubscription;
        public IReadOnlyReactiveProperty<bool> CanExecute => m_canExecute;
        readonly ReactiveProperty<bool> m_canExecute;

        public ReactiveCommand() : this(Observable.Return(true)) { }
        public ReactiveCommand(IObservable<bool> canExecuteSource, bool initialValue = true)
        {
            m_canExecute = new ReactiveProperty<bool>(initialValue);
            m_canExecuteSubscription = ObservableExtensions.Subscribe(canExecuteSource, x => m_canExecute.Value = x);
        }

        public bool Execute()
        {
            if (!m_canExecute.Value) return false;
            m_trigger.OnNext(Unit.Default);
            return true;
        }

        public IDisposable Subscribe(IObserver<Unit> observer) => m_trigger.Subscribe(observer);
        public void Dispose() { m_canExecuteSubscription.Dispose(); m_trigger.OnCompleted(); }
    }

    public static partial class ReactiveCommandExtensions
    {
        public static ReactiveCommand ToReactiveCommand(this IObservable<bool> canExecuteSource, bool initialValue = true) => new ReactiveCommand(canExecuteSource, initialValue);

        /// <summary>The button is interactable while the command can run, and a click runs it.</summary>
        public static IDisposable BindTo(this ReactiveCommand command, Button button)
        {
            var d1 = ObservableExtensions.Subscribe(command.CanExecute, x => button.interactable = x);
            UnityEngine.Events.UnityAction onClick = () => command.Execute();
            button.onClick.AddListener(onClick);
            return System.Reactive.Disposables.Disposable.Create(() => { d1.Dispose(); button.onClick.RemoveListener(onClick); });
        }
    }

    public static partial class UnityUIComponentExtensions
    {
        /// <summary>Shows each value in the text.</summary>
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text) => ObservableExtensions.Subscribe(source, x => text.text = x == null ? "" : x.ToString());
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text, Func<T, string> selector) => ObservableExtensions.Subscribe(source, x => text.text = selector(x));
        public static IDisposable SubscribeToInteractable(this IObservable<bool> source, Selectable selectable) => ObservableExtensions.Subscribe(source, x => selectable.interactable = x);
    }
}
