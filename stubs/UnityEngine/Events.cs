// Stands in for UnityEngine.Events: UnityEvent with runtime listeners, and the UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal readonly List<Delegate> m_Calls = new List<Delegate>();
		public void RemoveAllListeners() { m_Calls.Clear(); }
		internal void AddCall(Delegate d) { if (d != null) m_Calls.Add(d); }
		internal void RemoveCall(Delegate d) { m_Calls.Remove(d); }
		internal void InvokeAll(Action<Delegate> call) { foreach (var d in m_Calls.ToArray()) call(d); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
	}
}
