// Stands in for Unity's coroutine machinery: Coroutine, the yield instructions, AsyncOperation, and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WakeTime;
		internal int m_LastStepFrame = -1;
		internal bool m_Done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_WaitUntil;
		public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	// A background operation the player loop polls once a frame (scene loads, resource loads, web requests).
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;

		internal AsyncOperation() { }
		internal void Begin() { if (!m_Done) EngineHost.Track(this); }
		// Called once a frame until it returns true.
		internal virtual bool Tick() { return true; }
		internal void Complete() { m_Done = true; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		int m_Frames;
		public Object asset { get { return m_Asset; } }
		/// <summary>
		/// Finishes on its second tick here, unlike Unity, where it finishes once the asset has
		/// loaded.
		/// </summary>
		internal override bool Tick() { return ++m_Frames >= 2; }
	}

	// The running coroutines, stepped by the player loop.
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_All = new List<Coroutine>();
		internal static void Reset() { s_All.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_All.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var c in s_All) if (c.m_Owner == (object)owner && !c.m_Done && which(c)) c.m_Done = true;
		}

		// Runs the coroutine until its next yield, descending into yielded enumerators.
		static void Step(Coroutine c)
		{
			c.m_LastStepFrame = Time.frameCount;
			c.m_Wait = null;
			while (!c.m_Done)
			{
				var top = c.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.m_Done = true; return; }
				if (c.m_Done) return;
				if (!more)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator e && cur != top) { c.m_Stack.Push(e); continue; }
				if (cur is WaitForSeconds w) c.m_WakeTime = Time.time + w.m_Seconds;
				c.m_Wait = cur;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (c.m_LastStepFrame == Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_WakeTime;
			if (w is Coroutine other) return other.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		// Resumes every coroutine whose wait is over; endOfFrame selects the WaitForEndOfFrame phase.
		internal static void Run(bool endOfFrame)
		{
			foreach (var c in s_All.ToArray())
			{
				if (c.m_Done) continue;
				var owner = c.m_Owner;
				if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (Ready(c, endOfFrame)) Step(c);
			}
			s_All.RemoveAll(c => c.m_Done);
		}
	}

	// Invoke timers, on scaled time.
	internal static class Invokes
	{
		sealed class Entry { public MonoBehaviour Owner; public string Method; public float Due, Repeat; public bool Dead; }
		static readonly List<Entry> s_All = new List<Entry>();
		internal static void Reset() { s_All.Clear(); }

		internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_All.Add(new Entry { Owner = owner, Method = method, Due = Time.time + Math.Max(0f, delay), Repeat = repeat });
		}
		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (var e in s_All) if (e.Owner == (object)owner && (method == null || e.Method == method)) e.Dead = true;
		}
		internal static bool Has(MonoBehaviour owner, string method)
		{
			foreach (var e in s_All) if (!e.Dead && e.Owner == (object)owner && (method == null || e.Method == method)) return true;
			return false;
		}

		internal static void Run()
		{
			foreach (var e in s_All.ToArray())
			{
				if (e.Dead || Time.time < e.Due) continue;
				if (!Object.Alive(e.Owner)) { e.Dead = true; continue; }
				if (e.Repeat > 0f) e.Due += e.Repeat; else e.Dead = true;
				var m = Messages.Find(e.Owner.GetType(), e.Method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
				else Messages.Call(m, e.Owner);
			}
			s_All.RemoveAll(e => e.Dead);
		}
	}
}
