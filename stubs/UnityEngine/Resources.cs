// Stands in for UnityEngine.Resources: text assets from the Resources folder, prefabs from the data file, blanks otherwise.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly HashSet<string> s_Warned = new HashSet<string>();
		internal static void Reset() { s_Cache.Clear(); s_Warned.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var t = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/');
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return As(Prefab(path, t), t);
			if (t == typeof(Object))
			{
				if (SceneData.HasPrefab(path)) return Prefab(path, t);
				return (Object)Text(path) ?? Asset(path, typeof(Object)) ?? Prefab(path, t);
			}
			if (t == typeof(TextAsset)) return Text(path);
			return Asset(path, t);
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest { m_Asset = Load(path, type) };
			r.Begin();
			return r;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		static Object As(GameObject go, Type t)
		{
			if (go == null || t == typeof(GameObject) || t == typeof(Object)) return go;
			return go.GetComponent(t);
		}

		static GameObject Prefab(string path, Type t)
		{
			var key = "prefab:" + path;
			if (s_Cache.TryGetValue(key, out var o) && o) return (GameObject)o;
			var go = SceneData.BuildPrefab(path);
			// A missing prefab yields a blank GameObject named after the path, with the requested
			// component filled in, where Unity's Resources.Load returns null; each path warns only
			// once.
			if (go == null)
			{
				Warn(path, "no prefab in SceneData.json; using a blank one");
				go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
				if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				{
					var c = Lifecycle.Add(go, t, false);
					if (c is MonoBehaviour mb) Placeholders.Fill(mb, go, 1);
				}
			}
			s_Cache[key] = go;
			return go;
		}

		static TextAsset Text(string path)
		{
			var key = "text:" + path;
			if (s_Cache.TryGetValue(key, out var o)) return (TextAsset)o;
			TextAsset ta = null;
			foreach (var ext in new[] { ".txt", ".bytes", ".json", ".csv", ".xml", "" })
			{
				var file = Path.Combine(EngineHost.ResourcesRoot ?? ".", path + ext);
				if (!File.Exists(file)) continue;
				ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				break;
			}
			if (ta != null) s_Cache[key] = ta;
			return ta;
		}

		static Object Asset(string path, Type t)
		{
			var key = t.FullName + ":" + path;
			if (s_Cache.TryGetValue(key, out var o)) return o;
			o = SceneData.BuildAsset(path, t);
			// A missing asset of a specific type likewise becomes a blank asset, and an abstract
			// type becomes a 2 by 2 Texture2D, where Unity returns null.
			if (o == null && t != typeof(Object)) o = Assets.Blank(t.IsAbstract ? typeof(Texture2D) : t, path.Substring(path.LastIndexOf('/') + 1));
			if (o != null && !t.IsInstanceOfType(o)) o = null;
			if (o != null) s_Cache[key] = o;
			return o;
		}

		static void Warn(string path, string what)
		{
			if (s_Warned.Add(path)) Debug.LogWarning("Resources.Load(\"" + path + "\"): " + what);
		}
	}

	// Blank assets: what a placeholder sprite, texture, material or ScriptableObject looks like.
	internal static class Assets
	{
		internal static Object Blank(Type t, string name)
		{
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(t)) o = ScriptableObject.CreateInstance(t);
			else if (t == typeof(Texture2D)) o = new Texture2D(2, 2);
			else if (t == typeof(Material)) o = new Material(null);
			else o = (Object)Cloner.New(t);
			if (o == null) return null;
			o.name = name;
			if (o is ScriptableObject) Placeholders.Fill(o, null, 1);
			return o;
		}
	}
}
