// Stands in for UnityEngine.Object: identity, names, the "destroyed equals null" rule, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_InstanceID = Interlocked.Increment(ref s_NextId);
		internal bool m_Destroyed;
		string m_Name;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name ?? ""; }
		internal virtual void SetName(string value) { m_Name = value; }
		internal void NewIdentity() { m_InstanceID = Interlocked.Increment(ref s_NextId); }

		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other)
		{
			if (other == null) return !Alive(this);
			var o = other as Object;
			return o != null && Compare(this, o);
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }
		static bool Compare(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object x, Object y) { return Compare(x, y); }
		public static bool operator !=(Object x, Object y) { return !Compare(x, y); }
		public static implicit operator bool(Object exists) { return Alive(exists); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Lifecycle.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub; Unity refuses to destroy an
		/// asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Lifecycle.DestroyNow(obj); }
		[Obsolete("use Object.Destroy")] public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		[Obsolete("use Object.Destroy")] public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!Alive(go)) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.m_Scene = Scenes.DontDestroyHandle;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, Tuple.Create(position, rotation)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, false, Tuple.Create(position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in FindAll(type, false)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Live objects of a type: active GameObjects, or their enabled components.
		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (var go in EngineHost.AllObjects())
			{
				if (!go.IsLive || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (var c in go.m_Components.ToArray())
				{
					if (!type.IsInstanceOfType(c) || c.m_Destroyed) continue;
					if (!includeInactive && c is Behaviour b && !b.enabled) continue;
					yield return c;
				}
			}
		}
	}
}
