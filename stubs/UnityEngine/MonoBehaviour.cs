// Stands in for UnityEngine.MonoBehaviour: script messages by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Live, m_Started;
		Messages m_Msg;
		internal Messages Msg { get { return m_Msg ?? (m_Msg = Messages.For(GetType())); } }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			if (routine == null || !gameObject.activeInHierarchy) return null;
			return Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_MethodName == methodName); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public void CancelInvoke() { Invokes.Cancel(this, null); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
		public bool IsInvoking() { return Invokes.Has(this, null); }
		public bool IsInvoking(string methodName) { return Invokes.Has(this, methodName); }
	}

	// The script messages a MonoBehaviour type answers, found once per type.
	internal sealed class Messages
	{
		static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
		internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;

		internal static Messages For(Type t)
		{
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(t, out var m)) return m;
				m = new Messages
				{
					Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
					Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0), FixedUpdate = Find(t, "FixedUpdate", 0),
					OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
					OnApplicationPause = Find(t, "OnApplicationPause", 1), OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
				};
				s_Cache[t] = m;
				return m;
			}
		}

		internal static MethodInfo Find(Type t, string name, int argc)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsAbstract) return m;
			return null;
		}

		// Calls a message; an exception is logged and the loop goes on, as in Unity.
		internal static object Call(MethodInfo m, object target, params object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}
	}

	// Adding, enabling, disabling and destroying components, with the messages Unity sends for each.
	internal static class Lifecycle
	{
		internal static Component Add(GameObject go, Type type, bool runMessages)
		{
			if (go == null || go.m_Destroyed) return null;
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
			{
				Debug.LogError("Can't add component '" + type.Name + "' because it is already on " + go.name);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
					if (req != null && go.GetComponent(req) == null) Add(go, req, runMessages);
			var c = AddRaw(go, type);
			if (runMessages && c is MonoBehaviour mb) Refresh(mb);
			return c;
		}

		// Creates and attaches a component, with no checks and no messages.
		internal static Component AddRaw(GameObject go, Type type)
		{
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); return null; }
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.Register(mb);
			return c;
		}

		// Brings a script in line with its object's state: Awake once when first active, then OnEnable/OnDisable.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.m_GameObject == null) return;
			bool active = mb.m_GameObject.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Call(mb.Msg.Awake, mb);
				if (mb.m_Destroyed) return;
				active = mb.m_GameObject.activeInHierarchy;
			}
			bool want = active && mb.enabled;
			if (want && !mb.m_Live) { mb.m_Live = true; Messages.Call(mb.Msg.OnEnable, mb); }
			else if (!want && mb.m_Live) { mb.m_Live = false; Messages.Call(mb.Msg.OnDisable, mb); }
			if (!active) Coroutines.Stop(mb, c => true);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb); else if (c is Animator an) an.Refresh();
			foreach (var t in go.transform.m_Children.ToArray()) RefreshTree(t.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (var g in all)
					foreach (var c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Live) { mb.m_Live = false; Messages.Call(mb.Msg.OnDisable, mb); }
				foreach (var g in all)
					foreach (var c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb) Finish(mb);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				foreach (var g in all)
				{
					foreach (var c in g.m_Components) c.m_Destroyed = true;
					g.m_Destroyed = true;
				}
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.m_Live) { mb.m_Live = false; Messages.Call(mb.Msg.OnDisable, mb); }
					Finish(mb);
				}
				comp.m_GameObject?.m_Components.Remove(comp);
				comp.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void Finish(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			Coroutines.Stop(mb, c => true);
			Invokes.Cancel(mb, null);
			if (mb.m_Awoken) Messages.Call(mb.Msg.OnDestroy, mb);
			mb.m_Destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (var t in go.transform.m_Children) Collect(t.gameObject, all);
		}
	}
}
