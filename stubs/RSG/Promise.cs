// Stand-in for RSG's Promise (C# Promises): resolved or rejected once; Then runs on resolve, at once if already resolved; an unhandled rejection is logged.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise
    {
        enum State
        {
            Pending,
            Resolved,
            Rejected
        }

        State _state;
        Exception _rejection;
        readonly List<Action> _onResolved = new List<Action>();
        readonly List<Action<Exception>> _onRejected = new List<Action<Exception>>();

        public void Resolve()
        {
            if (_state != State.Pending) throw new InvalidOperationException("Promise is already " + _state);
            _state = State.Resolved;
            foreach (var handler in _onResolved) handler();
            _onResolved.Clear();
            _onRejected.Clear();
        }

        public void Reject(Exception ex)
        {
            if (_state != State.Pending) throw new InvalidOperationException("Promise is already " + _state);
            _state = State.Rejected;
            _rejection = ex;
            // Nothing here takes the rejection, so it is reported rather than lost.
            if (_onRejected.Count == 0) UnityEngine.Debug.LogException(ex);
            foreach (var handler in _onRejected) handler(ex);
            _onResolved.Clear();
            _onRejected.Clear();
        }

        /// <summary>The returned promise resolves after onResolved ran, and is rejected if this one is or onResolved throws.</summary>
        public Promise Then(Action onResolved)
        {
            var next = new Promise();
            Action resolved = () =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception ex)
                {
                    next.Reject(ex);
                    return;
                }
                next.Resolve();
            };
            switch (_state)
            {
                case State.Resolved:
                    resolved();
                    break;
                case State.Rejected:
                    next.Reject(_rejection);
                    break;
                default:
                    _onResolved.Add(resolved);
                    _onRejected.Add(next.Reject);
                    break;
            }
            return next;
        }
    }
}
