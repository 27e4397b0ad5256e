using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BaseFrame
{
	/// <summary>
	/// Scene changes and the history of open screens. Lives on the root of the Bootstrap prefab.
	/// Screens come from OnUiSpawn, go under the child of their layer (later layers draw on top)
	/// and go back through OnUiDespawn once they have hidden.
	/// </summary>
	public class FlowNavigation : MonoBehaviourSingleton<FlowNavigation>
	{
		public enum UiLayer
		{
			Page,
			Custom,
			Popup,
			System,
		}

		class Entry
		{
			public string Name;
			public UiLayer Layer;
			public ViewController View;
			public ViewController.HideCompleteDelegate HideCallback;
			public bool WasTop;
		}

		public Func<string, ViewController> OnUiSpawn;
		public Action<string> OnForegroundUi;
		public Action<Transform> OnUiDespawn;

		public ILoadingStepper LoadingStepper { get; set; }

		readonly List<Entry> _history = new List<Entry>();
		Transform[] _layerRoots;
		bool _isChangingScene;

		/// <summary>
		/// The first scene is not opened by ChangeScene, so its controller is initialized here,
		/// once it has loaded.
		/// </summary>
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
		static void InitializeFirstScene()
		{
			SceneController sceneController = FindObjectOfType<SceneController>();
			if (sceneController != null)
				sceneController.Initialize(new Parameters());
		}

		protected override void Awake()
		{
			base.Awake();
			if (Instance != this)
				return;

			_layerRoots = new Transform[Enum.GetValues(typeof(UiLayer)).Length];
			for (int i = 0; i < _layerRoots.Length; i++)
			{
				string layerName = ((UiLayer)i).ToString();
				Transform root = transform.Find(layerName);
				if (root == null)
				{
					root = new GameObject(layerName, typeof(RectTransform)).transform;
					root.SetParent(transform, false);
				}
				_layerRoots[i] = root;
			}
		}

		void Update()
		{
			// Android's back key arrives as Escape.
			if (Input.GetKeyDown(KeyCode.Escape))
				ProcessBackKey();
		}

		public void ChangeScene(FlowNavigationConfiguration configuration)
		{
			if (_isChangingScene)
				return;
			StartCoroutine(CoChangeScene(configuration));
		}

		IEnumerator CoChangeScene(FlowNavigationConfiguration configuration)
		{
			_isChangingScene = true;
			// As in Unity, the scene changes after the frame's input: the click that asked for it ends first.
			yield return null;
			if (LoadingStepper != null)
				LoadingStepper.StartLoading();

			// The old scene's screens close without bringing the ones under them forward.
			Entry[] entries = _history.ToArray();
			_history.Clear();
			for (int i = entries.Length - 1; i >= 0; i--)
			{
				entries[i].View.onHidden = null;
				entries[i].View.Hide();
				Despawn(entries[i]);
			}

			SceneController oldScene = FindObjectOfType<SceneController>();
			if (oldScene != null)
				oldScene.Finalized();

			AsyncOperation operation = SceneManager.LoadSceneAsync(configuration.Name);
			while (!operation.isDone)
			{
				if (LoadingStepper != null)
					LoadingStepper.SetLoadingStep(operation.progress);
				yield return null;
			}

			// Done before Initialize, which may already change scene again.
			_isChangingScene = false;
			if (LoadingStepper != null)
				LoadingStepper.FinishLoading();

			SceneController newScene = FindObjectOfType<SceneController>();
			if (newScene != null)
				newScene.Initialize(GetParameters(configuration));
		}

		/// <summary>
		/// Opens the screen at once and returns it; OnPrepareShow is not waited for.
		/// </summary>
		public T PushUi<T>(FlowNavigationConfiguration configuration) where T : Component
		{
			Entry entry = Spawn(configuration);
			Show(entry, GetParameters(configuration));
			return entry.View.GetComponent<T>();
		}

		/// <summary>
		/// Opens the screen once its OnPrepareShow has run.
		/// </summary>
		public void PushUiAsync(FlowNavigationConfiguration configuration)
		{
			StartCoroutine(CoPushUi(configuration));
		}

		IEnumerator CoPushUi(FlowNavigationConfiguration configuration)
		{
			Entry entry = Spawn(configuration);
			yield return entry.View.StartCoroutine(entry.View.PrepareShow());
			Show(entry, GetParameters(configuration));
		}

		/// <summary>
		/// Takes the screen out of the history and hides it; once it has hidden it goes back to
		/// the pool. A screen that is not in the history is left alone.
		/// </summary>
		public void Pop(ViewController viewController)
		{
			Entry entry = _history.Find(x => x.View == viewController);
			if (entry == null)
				return;
			Remove(entry);
			viewController.Hide();
		}

		public void ProcessBackKey()
		{
			Entry top = GetTop();
			if (top != null && top.View.IsCloseableAsBackKey())
				top.View.OnBackKey();
		}

		public int GetHistoryCount()
		{
			return _history.Count;
		}

		public T GetHistoryUiEntity<T>(string name) where T : ViewController
		{
			Entry entry = _history.FindLast(x => x.Name == name);
			return entry == null ? null : entry.View as T;
		}

		public bool HasHistory(string name)
		{
			return _history.Exists(x => x.Name == name);
		}

		Entry Spawn(FlowNavigationConfiguration configuration)
		{
			ViewController view = OnUiSpawn(configuration.Name);
			view.transform.SetParent(_layerRoots[(int)configuration.Layer], false);
			view.transform.SetAsLastSibling();
			return new Entry
			{
				Name = configuration.Name,
				Layer = configuration.Layer,
				View = view,
				HideCallback = configuration.HideCallback,
			};
		}

		/// <summary>
		/// Screens and scenes read their parameters without checking for null, so none given
		/// means an empty set.
		/// </summary>
		static Parameters GetParameters(FlowNavigationConfiguration configuration)
		{
			return configuration.Parameters ?? new Parameters();
		}

		void Show(Entry entry, Parameters parameters)
		{
			Entry covered = GetTop();
			_history.Add(entry);
			entry.View.onHidden = () => OnHidden(entry);

			if (covered != null && GetTop() == entry)
				covered.View.OnBackground(entry.Name);
			entry.View.Show(parameters);
		}

		void Remove(Entry entry)
		{
			entry.WasTop = GetTop() == entry;
			_history.Remove(entry);
		}

		/// <summary>
		/// A screen of the history has hidden, popped or by itself.
		/// </summary>
		void OnHidden(Entry entry)
		{
			if (_history.Contains(entry))
				Remove(entry);

			if (entry.HideCallback != null)
				entry.HideCallback(entry.View);
			Despawn(entry);

			Entry top = GetTop();
			if (entry.WasTop && top != null)
			{
				top.View.OnForeground(entry.Name);
				if (OnForegroundUi != null)
					OnForegroundUi(top.Name);
			}
		}

		void Despawn(Entry entry)
		{
			if (OnUiDespawn != null)
				OnUiDespawn(entry.View.transform);
		}

		/// <summary>
		/// The screen drawn on top: the newest one of the highest layer.
		/// </summary>
		Entry GetTop()
		{
			Entry top = null;
			foreach (Entry entry in _history)
			{
				if (top == null || entry.Layer >= top.Layer)
					top = entry;
			}
			return top;
		}
	}
}
