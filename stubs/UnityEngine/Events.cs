// Stands in for UnityEngine.Events: UnityEvent with runtime and persistent (inspector-wired) listeners, and the UnityAction delegates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal readonly List<Delegate> m_Calls = new List<Delegate>();
		[SerializeField] internal PersistentCall[] m_PersistentCalls = new PersistentCall[0];
		public void RemoveAllListeners() { m_Calls.Clear(); }
		internal void AddCall(Delegate d) { if (d != null) m_Calls.Add(d); }
		internal void RemoveCall(Delegate d) { m_Calls.Remove(d); }
		// Persistent calls run first, then the runtime listeners, as in Unity.
		internal void InvokeAll(Action<Delegate> call, params object[] args)
		{
			foreach (var p in m_PersistentCalls) p?.Invoke(args);
			foreach (var d in m_Calls.ToArray()) call(d);
		}
	}

	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	// The fixed argument an inspector-wired listener is given (m_Mode Int, Float, String, Bool or Object).
	[Serializable]
	internal class ArgumentCache
	{
		[SerializeField] internal Object m_ObjectArgument;
		[SerializeField] internal int m_IntArgument;
		[SerializeField] internal float m_FloatArgument;
		[SerializeField] internal string m_StringArgument;
		[SerializeField] internal bool m_BoolArgument;
	}

	// A listener wired in the inspector: a method of the target (of a component, when the target is a GameObject),
	// given the event's arguments when it takes them (dynamic), the fixed argument of its mode, else none (void).
	[Serializable]
	internal class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal PersistentListenerMode m_Mode;
		[SerializeField] internal ArgumentCache m_Arguments = new ArgumentCache();

		internal void Invoke(object[] args)
		{
			if (!Object.Alive(m_Target)) return;
			var a = m_Arguments ?? new ArgumentCache();
			switch (m_Mode)
			{
				case PersistentListenerMode.Void: args = new object[0]; break;
				case PersistentListenerMode.Object: args = new object[] { a.m_ObjectArgument }; break;
				case PersistentListenerMode.Int: args = new object[] { a.m_IntArgument }; break;
				case PersistentListenerMode.Float: args = new object[] { a.m_FloatArgument }; break;
				case PersistentListenerMode.String: args = new object[] { a.m_StringArgument }; break;
				case PersistentListenerMode.Bool: args = new object[] { a.m_BoolArgument }; break;
			}
			var targets = m_Target is GameObject go ? go.GetComponents<Component>().Cast<object>() : new object[] { m_Target };
			foreach (var t in targets)
			{
				var m = t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == m_MethodName && (x.GetParameters().Length == args.Length || x.GetParameters().Length == 0));
				if (m == null) continue;
				try { m.Invoke(t, m.GetParameters().Length == 0 ? null : args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				return;
			}
		}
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
		public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0), arg0); }
	}
}
