// Stands in for Unity's object copying (Instantiate): serialized fields copied, references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static readonly object Skip = new object();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> pose)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var asset = CloneAsset(original);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(src, map);
			copy.name = src.name + "(Clone)";
			var t = copy.transform;
			if (pose != null || (worldStays && parent != null))
			{
				var pos = pose != null ? pose.Item1 : src.transform.position;
				var rot = pose != null ? pose.Item2 : src.transform.rotation;
				t.m_LocalPosition = parent == null ? pos : parent.InverseTransformPoint(pos);
				t.m_LocalRotation = parent == null ? rot : Quaternion.Inverse(parent.rotation) * rot;
			}
			if (parent != null) t.SetParent(parent, false);
			else
			{
				copy.m_Dormant = false;
				copy.m_Scene = Scenes.ActiveHandle;
				Lifecycle.RefreshTree(copy);
			}
			return original is GameObject ? copy : (Object)map[original];
		}

		// A dormant copy of the hierarchy; the caller wakes it.
		internal static GameObject Copy(GameObject src, Dictionary<object, object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			var copy = CopyTree(src, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, true) { m_Active = src.m_Active, layer = src.layer, tag = src.tag, m_Placeholder = src.m_Placeholder };
			map[src] = go;
			foreach (var c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				var n = c is Transform ? go.transform : Lifecycle.AddRaw(go, c.GetType());
				if (n == null) continue;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var child in src.transform.m_Children)
			{
				var cc = CopyTree(child.gameObject, map, pairs);
				cc.m_Dormant = false;
				cc.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cc.transform);
			}
			return go;
		}

		static Object CloneAsset(Object o)
		{
			// This is a shallow copy: list, array and class fields stay shared with the original,
			// whereas Unity's Instantiate gives the copy its own serialized data.
			var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
			copy.NewIdentity();
			return copy;
		}

		// Unity serializes public and [SerializeField] instance fields, not [NonSerialized], static, readonly or const ones;
		// the engine's own components keep their state in [SerializeField] fields or auto-properties.
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			bool engineProperty = f.DeclaringType.Assembly == typeof(Object).Assembly && f.Name.EndsWith("k__BackingField");
			if (!f.IsPublic && !engineProperty && !f.IsDefined(typeof(SerializeField), true)) return false;
			var t = f.FieldType;
			return !typeof(Delegate).IsAssignableFrom(t) && (t != typeof(object)) && (!t.IsInterface || t.IsArray);
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var cached)) return cached;
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(Fields))
						if (IsSerialized(f)) list.Add(f);
				return s_Fields[type] = list.ToArray();
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
			{
				var v = CloneValue(f.GetValue(src), map, 0);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (depth > 7) return Skip;
			if (v is UnityEventBase ev)
			{
				var e = (UnityEventBase)Activator.CreateInstance(t, true);
				e.m_PersistentCalls = CloneValue(ev.m_PersistentCalls, map, depth + 1) as PersistentCall[] ?? new PersistentCall[0];
				return e;
			}
			if (v is Array a)
			{
				if (a.Rank != 1) return Skip;
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var e = CloneValue(a.GetValue(i), map, depth + 1); if (e != Skip) r.SetValue(e, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) { var e = CloneValue(x, map, depth + 1); r.Add(e == Skip ? null : e); }
				return r;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return Skip;
			var n = New(t);
			foreach (var f in SerializedFields(t))
			{
				var e = CloneValue(f.GetValue(v), map, depth + 1);
				if (e != Skip) f.SetValue(n, e);
			}
			return n;
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}
	}
}
