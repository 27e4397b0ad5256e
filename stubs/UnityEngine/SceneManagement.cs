// Stands in for UnityEngine.SceneManagement: scenes built from the data file, single and additive loads.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		internal int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }
		public string name { get { return Scenes.Info(m_Handle)?.Name; } }
		public int buildIndex { get { return Scenes.Info(m_Handle)?.BuildIndex ?? -1; } }
		public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
		public override bool Equals(object o) { return o is Scene s && Equals(s); }
		public override int GetHashCode() { return m_Handle; }
		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(Scenes.ActiveHandle); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Queue(Scenes.Resolve(sceneName), mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Scenes.Queue(Scenes.NameAt(sceneBuildIndex), mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// An unknown scene still gets an operation here, which logs the load error only when it
		/// completes; Unity logs the error at once and returns null.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Scenes.LoadAsync(Scenes.Resolve(sceneName), mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Scenes.LoadAsync(Scenes.NameAt(sceneBuildIndex), mode); }
	}
}

namespace UnityEngine
{
	using System.Reflection;
	using UnityEngine.SceneManagement;

	// The loaded scenes; handle 1 is the DontDestroyOnLoad scene, 2 the blank scene the player starts in.
	internal static class Scenes
	{
		internal sealed class SceneInfo { public int Handle, BuildIndex; public string Name; }
		internal const int DontDestroyHandle = 1;
		internal static readonly List<SceneInfo> Loaded = new List<SceneInfo>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();
		static SceneInfo s_DontDestroy;
		static int s_NextHandle;
		static bool s_Started;
		internal static int ActiveHandle;

		internal static void Reset()
		{
			Loaded.Clear(); s_Pending.Clear();
			s_Started = false;
			s_DontDestroy = new SceneInfo { Handle = DontDestroyHandle, BuildIndex = -1, Name = "DontDestroyOnLoad" };
			s_NextHandle = 2;
			var start = new SceneInfo { Handle = s_NextHandle++, BuildIndex = -1, Name = "" };
			Loaded.Add(start);
			ActiveHandle = start.Handle;
		}

		internal static SceneInfo Info(int handle)
		{
			if (handle == DontDestroyHandle) return s_DontDestroy;
			foreach (var s in Loaded) if (s.Handle == handle) return s;
			return null;
		}
		internal static Scene Get(int handle) { return new Scene(handle); }

		internal static List<GameObject> Roots(int handle)
		{
			var list = new List<GameObject>();
			foreach (var go in EngineHost.AllObjects())
				if (go.IsLive && go.transform.m_Parent == null && go.m_Scene == handle) list.Add(go);
			return list;
		}

		internal static string Resolve(string name)
		{
			int slash = name.LastIndexOf('/');
			if (slash >= 0) name = name.Substring(slash + 1);
			return name.EndsWith(".unity") ? name.Substring(0, name.Length - 6) : name;
		}
		internal static string NameAt(int buildIndex)
		{
			var order = SceneData.BuildOrder;
			return buildIndex >= 0 && buildIndex < order.Count ? order[buildIndex] : "#" + buildIndex;
		}

		internal static void Queue(string name, LoadSceneMode mode) { s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(name, mode)); }

		internal static void ProcessPending()
		{
			while (s_Pending.Count > 0)
			{
				var p = s_Pending[0];
				s_Pending.RemoveAt(0);
				try { LoadNow(p.Key, p.Value); } catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static AsyncOperation LoadAsync(string name, LoadSceneMode mode)
		{
			var op = new SceneLoad { m_Name = name, m_Mode = mode };
			op.Begin();
			return op;
		}

		sealed class SceneLoad : AsyncOperation
		{
			internal string m_Name;
			internal LoadSceneMode m_Mode;
			internal override bool Tick()
			{
				if (m_Progress < 0.9f) { m_Progress = Math.Min(0.9f, m_Progress + 0.3f); return false; }
				if (!allowSceneActivation) return false;
				LoadNow(m_Name, m_Mode);
				return true;
			}
		}

		internal static void Unload(int handle)
		{
			var info = Info(handle);
			if (info == null || handle == DontDestroyHandle) return;
			foreach (var go in Roots(handle)) Lifecycle.DestroyNow(go);
			Loaded.Remove(info);
			if (ActiveHandle == handle && Loaded.Count > 0) ActiveHandle = Loaded[0].Handle;
		}

		// Builds the scene's objects from the data file; a single load first unloads every other scene.
		internal static void LoadNow(string name, LoadSceneMode mode)
		{
			if (!SceneData.HasScene(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			bool first = !s_Started;
			s_Started = true;
			// Only these two load types run here, once, around the first scene load; methods
			// marked with any other load type never run, while Unity runs those earlier in
			// startup.
			if (first) RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
			if (mode == LoadSceneMode.Single)
				foreach (var s in Loaded.ToArray()) Unload(s.Handle);
			var info = new SceneInfo { Handle = s_NextHandle++, BuildIndex = SceneData.BuildOrder.IndexOf(name), Name = name };
			Loaded.Add(info);
			if (mode == LoadSceneMode.Single) ActiveHandle = info.Handle;
			SceneData.BuildScene(name, info.Handle);
			if (first) RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		// Static methods marked [RuntimeInitializeOnLoadMethod], run around the first scene load.
		static void RunInitializers(RuntimeInitializeLoadType when)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic || asm.FullName.StartsWith("System") || asm.FullName.StartsWith("Microsoft")) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var a = (RuntimeInitializeOnLoadMethodAttribute)Attribute.GetCustomAttribute(m, typeof(RuntimeInitializeOnLoadMethodAttribute));
						if (a != null && a.loadType == when && !m.ContainsGenericParameters && m.GetParameters().Length == 0) Messages.Call(m, null);
					}
			}
		}
	}
}
