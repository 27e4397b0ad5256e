// Stand-in for UniRx's Observable factories and operators; the work is handed on to System.Reactive and timed on the engine's player loop.
using System;
using System.Collections.Generic;
using System.Reactive;
using UnityEngine;
using RxObservable = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>
    /// Every observable handed to the game. Subscribe(Action) is an instance method, so it wins
    /// over System.ObservableExtensions in files that import both System and UniRx.
    /// </summary>
    public abstract class ObservableBase<T> : IObservable<T>
    {
        public abstract IDisposable Subscribe(IObserver<T> observer);

        public IDisposable Subscribe(Action<T> onNext)
        {
            return Subscribe(Observer.Create(onNext));
        }
    }

    sealed class WrappedObservable<T> : ObservableBase<T>
    {
        readonly IObservable<T> _source;

        public WrappedObservable(IObservable<T> source)
        {
            _source = source;
        }

        public override IDisposable Subscribe(IObserver<T> observer)
        {
            return _source.Subscribe(observer);
        }
    }

    public static class Observable
    {
        internal static ObservableBase<T> Wrap<T>(IObservable<T> source)
        {
            return new WrappedObservable<T>(source);
        }

        /// <summary>One value (0) after dueTime of scaled game time; a negative span fires on the next frame.</summary>
        public static ObservableBase<long> Timer(TimeSpan dueTime)
        {
            return new TickObservable((float)dueTime.TotalSeconds, -1f);
        }

        /// <summary>0, 1, 2, ... once per period of scaled game time.</summary>
        public static ObservableBase<long> Interval(TimeSpan period)
        {
            return new TickObservable(-1f, (float)period.TotalSeconds);
        }

        /// <summary>The running frame count, once per frame.</summary>
        public static ObservableBase<long> EveryUpdate()
        {
            return new TickObservable(-1f, 0f);
        }

        public static ObservableBase<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Wrap(RxObservable.Where(source, predicate));
        }

        public static ObservableBase<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return Wrap(RxObservable.Select(source, selector));
        }

        /// <summary>Completes when the component's game object is destroyed.</summary>
        public static ObservableBase<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            return Wrap(RxObservable.TakeUntil(source, LifetimeTrigger.Of(target.gameObject).Destroyed));
        }

        /// <summary>Completes when the component's game object is next disabled.</summary>
        public static ObservableBase<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            return Wrap(RxObservable.TakeUntil(source, LifetimeTrigger.Of(target.gameObject).Disabled));
        }
    }

    /// <summary>Timer, Interval and EveryUpdate: period 0 ticks every frame, a negative period fires once after due.</summary>
    sealed class TickObservable : ObservableBase<long>
    {
        readonly float _due;
        readonly float _period;

        public TickObservable(float due, float period)
        {
            _due = due;
            _period = period;
        }

        public override IDisposable Subscribe(IObserver<long> observer)
        {
            var ticker = new Ticker(this, observer);
            MainThreadDispatcher.Add(ticker);
            return ticker;
        }

        internal sealed class Ticker : IDisposable
        {
            readonly TickObservable _owner;
            readonly IObserver<long> _observer;
            float _elapsed;
            long _count;
            internal bool disposed;

            public Ticker(TickObservable owner, IObserver<long> observer)
            {
                _owner = owner;
                _observer = observer;
            }

            /// <summary>Advances by the frame's scaled time; false once finished.</summary>
            internal bool Tick(float deltaTime)
            {
                if (disposed) return false;
                _elapsed += deltaTime;
                if (_owner._period < 0f)
                {
                    if (_elapsed < _owner._due) return true;
                    _observer.OnNext(0L);
                    _observer.OnCompleted();
                    return false;
                }
                if (_owner._period == 0f)
                {
                    _observer.OnNext(_count++);
                    return !disposed;
                }
                while (_elapsed >= _owner._period && !disposed)
                {
                    _elapsed -= _owner._period;
                    _observer.OnNext(_count++);
                }
                return !disposed;
            }

            public void Dispose()
            {
                disposed = true;
            }
        }
    }

    /// <summary>Hidden runner that ticks the time-based observables from the player loop.</summary>
    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher _instance;
        static readonly List<TickObservable.Ticker> _tickers = new List<TickObservable.Ticker>();

        internal static void Add(TickObservable.Ticker ticker)
        {
            if (_instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<MainThreadDispatcher>();
            }
            _tickers.Add(ticker);
        }

        void Update()
        {
            var deltaTime = Time.deltaTime;
            foreach (var ticker in _tickers.ToArray())
            {
                bool alive;
                try
                {
                    alive = ticker.Tick(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    alive = false;
                }
                if (!alive)
                {
                    ticker.disposed = true;
                    _tickers.Remove(ticker);
                }
            }
        }
    }
}
