// Stands in for UnityEngine.GameObject: components, active state, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true;
		// A root that is a prefab template (forever) or a hierarchy being built: nothing under it is active.
		internal bool m_Dormant;
		internal int m_Scene;
		// Made by the stand-in for an unset inspector field.
		internal bool m_Placeholder;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool dormant)
		{
			this.name = name;
			m_Dormant = dormant;
			m_Scene = Scenes.ActiveHandle;
			// Every game object gets a RectTransform here, unlike Unity, where a plain game object
			// gets a Transform.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineHost.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any value is taken here, unlike Unity, which rejects a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when setting a tag that
		/// is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }
		public Scene scene { get { return Scenes.Get(transform.root.gameObject.m_Scene); } }

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (var t = m_Transform; ; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_Active) return false;
					if (t.m_Parent == null) return !t.m_GameObject.m_Dormant;
				}
			}
		}
		internal bool IsLive { get { return !m_Destroyed && !transform.root.gameObject.m_Dormant; } }

		public void SetActive(bool value)
		{
			if (m_Active == value || m_Destroyed) return;
			m_Active = value;
			Lifecycle.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Lifecycle.Add(this, componentType, true); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (var c in InChildren(type, includeInactive)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return new List<Component>(InChildren(type, includeInactive)).ToArray(); }

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy && t != m_Transform) continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && IsLive) yield break;
			foreach (var c in m_Components.ToArray()) if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
			foreach (var child in m_Transform.m_Children.ToArray())
			{
				if (!includeInactive && !child.gameObject.m_Active) continue;
				foreach (var c in child.gameObject.InChildren(type, includeInactive)) yield return c;
			}
		}

		static T[] Cast<T>(Component[] cs)
		{
			var r = new T[cs.Length];
			for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Calls the named method (0 or 1 parameter) on every MonoBehaviour here; false if none has it.
		internal bool Deliver(string methodName, object value)
		{
			bool found = false;
			foreach (var c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name != methodName) continue;
						var ps = mi.GetParameters();
						if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))) { m = mi; break; }
					}
					if (m == null) continue;
					found = true;
					// A coroutine method is started, as Unity's messages do.
					try { if (m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }) is System.Collections.IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
					break;
				}
			}
			return found;
		}

		public static GameObject Find(string name)
		{
			bool path = name.Contains("/");
			foreach (var go in EngineHost.AllObjects())
			{
				if (!go.IsLive || !go.activeInHierarchy) continue;
				if (!path) { if (go.name == name) return go; continue; }
				string full = Transform.PathOf(go.transform);
				if (name[0] == '/' ? full == name.Substring(1) : full == name || full.EndsWith("/" + name, StringComparison.Ordinal)) return go;
			}
			return null;
		}
	}
}
