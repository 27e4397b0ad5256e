/*
 * Keeps states as named IEnumerator factories and steps the current one by hand. ChangeState
 * builds a fresh enumerator from the factory, and each Update advances it one step; the MoveNext
 * result is ignored, so a finished state stays current.
 */
using System;
using System.Collections.Generic;

namespace BaseFrame
{
    public class MicroFsm
    {
        private Dictionary<string, Func<System.Collections.IEnumerator>> _stateDic;
        private System.Collections.IEnumerator _currentStateMethod;

        public string CurrentStateName;

        public MicroFsm()
        {
            _stateDic = new Dictionary<string, Func<System.Collections.IEnumerator>>();
        }

        public void RegisterState(string stateName, Func<System.Collections.IEnumerator> method)
        {
            // Dictionary.Add throws on a duplicate name.
            _stateDic.Add(stateName, method);
        }

        // You are up to take care of calling MoveNext
        public void Update()
        {
            if (_currentStateMethod == null)
                return;

            _currentStateMethod.MoveNext();
        }

        // Change the state by using this method
        public void ChangeState(string stateName)
        {
            CurrentStateName = stateName;
            // An unregistered name throws KeyNotFoundException.
            _currentStateMethod = _stateDic[stateName]();
        }
    }
}
