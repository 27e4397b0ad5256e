// Stands in for the Unity player's main loop: the host API the Player program and tests drive the engine with.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
		static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
		static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();

		public static IDictionary<string, string> Variables { get; } = new Dictionary<string, string>();
		// The device's name lookup: a web address starting with a key is fetched from its value instead.
		public static IDictionary<string, string> Hosts { get; } = new Dictionary<string, string>();
		public static bool QuitRequested { get; internal set; }
		internal static string ResourcesRoot { get; private set; }

		public static void Init(string persistentDataPath, string resourcesRoot)
		{
			// A new start leaves the earlier run's objects destroyed, so stale references compare equal to null.
			foreach (var go in s_Objects)
			{
				foreach (var c in go.m_Components) c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			s_Objects.Clear(); s_Behaviours.Clear(); s_Operations.Clear(); s_Destroy.Clear();
			while (s_Posted.TryDequeue(out _)) { }
			Coroutines.Reset(); Invokes.Reset(); Time.Reset(); Input.Reset(); Scenes.Reset(); Resources.Reset(); SceneData.Reset();
			QuitRequested = false;
			ResourcesRoot = resourcesRoot;
			// As under Unity's Mono on the phone, numbers and dates use the invariant culture; the machine's locale
			// setting (LANG) stays the device's language and region (Application.systemLanguage, the locale plug-in).
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			// Unity's game assembly is loaded up front so the data file's type names resolve.
			foreach (var dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "Assembly-CSharp*.dll"))
				try { System.Reflection.Assembly.LoadFrom(dll); } catch (Exception e) { Debug.LogException(e); }
			Application.Init(persistentDataPath);
			PlayerPrefs.Load();
		}

		public static void Post(Action a) { s_Posted.Enqueue(a); }

		public static string Command(string line) { return DeviceConsole.Run(line); }

		public static void RunSeconds(float seconds)
		{
			float end = Time.unscaledTime + seconds - Time.Step / 2f;
			while (Time.unscaledTime < end && !QuitRequested) Frame();
		}

		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition())
			{
				if (Time.unscaledTime >= end || QuitRequested) return false;
				Frame();
			}
			return true;
		}

		// One frame, in Unity's order: posted callbacks, scene loads, async operations, Start, FixedUpdate,
		// Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, then destruction.
		public static void Frame()
		{
			Time.Advance();
			while (s_Posted.TryDequeue(out var a))
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			Scenes.ProcessPending();
			foreach (var op in s_Operations.ToArray())
			{
				bool done;
				try { done = op.Tick(); } catch (Exception e) { Debug.LogException(e); done = true; }
				if (done) { s_Operations.Remove(op); op.Complete(); }
			}
			// What a loaded scene's Awake destroyed is gone before its first Start, as after Unity's load frame.
			ProcessDestroys();

			var list = s_Behaviours.ToArray();
			foreach (var mb in list)
			{
				if (!mb.m_Live || mb.m_Started || mb.m_Destroyed) continue;
				mb.m_Started = true;
				if (Messages.Call(mb.Msg.Start, mb) is System.Collections.IEnumerator routine && mb.gameObject.activeInHierarchy)
					Coroutines.Start(mb, routine, "Start");
			}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Each(list, m => m.FixedUpdate);
			}
			Each(list, m => m.Update);
			Invokes.Run();
			Coroutines.Run(false);
			Each(list, m => m.LateUpdate);
			Coroutines.Run(true);

			ProcessDestroys();
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			Thread.Sleep(1);
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < s_Destroy.Count; i++)
			{
				if (s_Destroy[i].Value > Time.time) continue;
				var o = s_Destroy[i].Key;
				s_Destroy.RemoveAt(i--);
				Lifecycle.DestroyNow(o);
			}
		}

		static void Each(MonoBehaviour[] list, Func<Messages, System.Reflection.MethodInfo> pick)
		{
			foreach (var mb in list)
			{
				if (!mb.m_Live || !mb.m_Started || mb.m_Destroyed) continue;
				var m = pick(mb.Msg);
				if (m != null) Messages.Call(m, mb);
			}
		}

		// The phone going to the background and back: OnApplicationPause(true/false) on every live script.
		internal static void Pause(bool paused)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (mb.m_Live && !mb.m_Destroyed) Messages.Call(mb.Msg.OnApplicationPause, mb, paused);
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static IEnumerable<GameObject> AllObjects() { return s_Objects.ToArray(); }
		internal static IEnumerable<MonoBehaviour> AllBehaviours() { return s_Behaviours.ToArray(); }
		internal static void Track(AsyncOperation op) { s_Operations.Add(op); }
		internal static void QueueDestroy(Object o, float delay)
		{
			s_Destroy.Add(new KeyValuePair<Object, float>(o, delay > 0f ? Time.time + delay : float.MinValue));
		}
	}
}
