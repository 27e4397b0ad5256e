// Stand-in for UniRx's Unity glue: ReactiveCommand bound to buttons, button clicks and texts as streams, AddTo a component's lifetime.
using System;
using System.Reactive;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RxObservable = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>A command whose CanExecute follows a bool stream (true until the stream says otherwise).</summary>
    public class ReactiveCommand
    {
        internal readonly ReactiveProperty<bool> CanExecute = new ReactiveProperty<bool>(true);

        internal ReactiveCommand(IObservable<bool> canExecuteSource)
        {
            canExecuteSource.Subscribe(x => CanExecute.Value = x);
        }
    }

    public static class ReactiveCommandExtensions
    {
        public static ReactiveCommand ToReactiveCommand(this IObservable<bool> canExecuteSource)
        {
            return new ReactiveCommand(canExecuteSource);
        }

        /// <summary>The button is interactable exactly while the command can execute.</summary>
        public static IDisposable BindTo(this ReactiveCommand command, Button button)
        {
            return command.CanExecute.Subscribe(x => button.interactable = x);
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static ObservableBase<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.Wrap(RxObservable.Create<Unit>(observer =>
            {
                UnityAction onClick = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(onClick);
                return Disposable.Create(() => button.onClick.RemoveListener(onClick));
            }));
        }

        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
        {
            return source.Subscribe(x => text.text = x.ToString());
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes when the component's game object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            LifetimeTrigger.Of(component.gameObject).Destroyed.Subscribe(_ => disposable.Dispose());
            return disposable;
        }
    }
}
