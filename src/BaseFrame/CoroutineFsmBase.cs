/*
 * Runs a state machine on a MonoBehaviour where each state is an IEnumerator method started by its
 * name. OnEnable lets a subclass register names, queues Idle and starts FsmMain, which moves the
 * queued name into the current slot and waits for that state's coroutine to end. ChangeState
 * clears IsExecuteState, so a state should watch that flag and return, letting the loop start the
 * next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    public class CoroutineFsmBase : MonoBehaviour
    {
        [SerializeField] private string _currentStateName;
        [SerializeField] private string _nextStateName;

        private bool _isRunning;
        private readonly HashSet<string> _cachedStateSet = new HashSet<string>();

        protected bool IsExecuteState { get; private set; }

        protected virtual void OnEnable()
        {
            ProcessCachedStates();

            ChangeState(Idle);
            _isRunning = true;
            StartCoroutine(FsmMain());
        }

        private void OnDisable()
        {
            _isRunning = false;
        }

        private IEnumerator FsmMain()
        {
            while(_isRunning)
            {
                IsExecuteState = true;

                _currentStateName = _nextStateName;
                _nextStateName = string.Empty;

                // Waits until the state coroutine finishes. The string overload of StartCoroutine
                // looks up a method of that name on this component.
                yield return StartCoroutine(_currentStateName);
            }
        }

        protected void ChangeState(Func<IEnumerator> newState)
        {
            IsExecuteState = false;
            _nextStateName = newState.Method.Name;
        }

        protected void ChangeState(string newState)
        {
            // Only names added through RegisterState pass this check; the Func overload does not
            // check.
            if(!_cachedStateSet.Contains(newState))
                throw new ArgumentException($"{newState}가 존재하지 않습니다.");

            IsExecuteState = false;
            _nextStateName = newState;
        }

        protected virtual IEnumerator Idle()
        {
            // The do-while yields at least one frame, even when the flag is already false.
            do
            {
                yield return null;
            }
            while(IsExecuteState);
        }

        protected virtual void ProcessCachedStates()
        {
        }

        protected void RegisterState(string name)
        {
            _cachedStateSet.Add(name);
        }

        public string GetCurrentState()
        {
            return _currentStateName;
        }
    }
}
