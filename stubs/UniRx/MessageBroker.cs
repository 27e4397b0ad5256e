// Stand-in for UniRx's MessageBroker: a published message reaches every receiver of its type.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public interface IMessagePublisher
    {
        void Publish<T>(T message);
    }

    public interface IMessageReceiver
    {
        /// <summary>
        /// Returns ObservableBase&lt;T&gt; here, while UniRx declares IObservable&lt;T&gt;.
        /// </summary>
        ObservableBase<T> Receive<T>();
    }

    public interface IMessageBroker : IMessagePublisher, IMessageReceiver
    {
    }

    public class MessageBroker : IMessageBroker
    {
        public static readonly IMessageBroker Default = new MessageBroker();

        readonly Dictionary<Type, object> _subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            object subject;
            if (_subjects.TryGetValue(typeof(T), out subject))
            {
                ((Subject<T>)subject).OnNext(message);
            }
        }

        public ObservableBase<T> Receive<T>()
        {
            object subject;
            if (!_subjects.TryGetValue(typeof(T), out subject))
            {
                subject = new Subject<T>();
                _subjects.Add(typeof(T), subject);
            }
            return Observable.Wrap((Subject<T>)subject);
        }
    }
}
