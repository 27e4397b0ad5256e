// Stand-in for UniRx's reactive properties: they raise the current value on subscribe and every changed value after.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public class ReactiveProperty<T> : ObservableBase<T>
    {
        readonly Subject<T> _changed = new Subject<T>();
        T _value;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                _changed.OnNext(value);
            }
        }

        public override IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = _changed.Subscribe(observer);
            observer.OnNext(_value);
            return subscription;
        }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() : base(0)
        {
        }

        public IntReactiveProperty(int initialValue) : base(initialValue)
        {
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty(float initialValue) : base(initialValue)
        {
        }
    }

    /// <summary>A read-only view of a reactive property: same value, same notifications.</summary>
    public class ReadOnlyReactiveProperty<T> : ObservableBase<T>
    {
        readonly ReactiveProperty<T> _source;

        /// <summary>
        /// The constructor is internal and takes a ReactiveProperty here, so only
        /// ToReadOnlyReactiveProperty makes one; UniRx's constructor is public and accepts any
        /// IObservable&lt;T&gt;.
        /// </summary>
        internal ReadOnlyReactiveProperty(ReactiveProperty<T> source)
        {
            _source = source;
        }

        public T Value
        {
            get { return _source.Value; }
        }

        public override IDisposable Subscribe(IObserver<T> observer)
        {
            return _source.Subscribe(observer);
        }
    }

    public static class ReactivePropertyExtensions
    {
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this ReactiveProperty<T> source)
        {
            return new ReadOnlyReactiveProperty<T>(source);
        }
    }
}
