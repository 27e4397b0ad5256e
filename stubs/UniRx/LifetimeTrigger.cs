// Stand-in for UniRx's disable/destroy triggers: a hidden component that reports its game object's OnDisable and OnDestroy.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    public class LifetimeTrigger : MonoBehaviour
    {
        readonly Subject<Unit> _disabled = new Subject<Unit>();
        readonly Subject<Unit> _destroyed = new Subject<Unit>();

        internal IObservable<Unit> Disabled { get { return _disabled; } }
        internal IObservable<Unit> Destroyed { get { return _destroyed; } }

        internal static LifetimeTrigger Of(GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<LifetimeTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<LifetimeTrigger>();
            return trigger;
        }

        void OnDisable()
        {
            _disabled.OnNext(Unit.Default);
        }

        void OnDestroy()
        {
            _destroyed.OnNext(Unit.Default);
            _destroyed.OnCompleted();
        }
    }
}
