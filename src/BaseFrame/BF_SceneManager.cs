/*
 * Tracks which game scene is shown and switches between them. ChangeScene despawns the current
 * scene's objects, records the target in a history list, and starts a coroutine that loads the
 * scene asynchronously behind the loading overlay and then finds the new IBaseSceneMain. Init must
 * run before any scene change, because it creates that history list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace BaseFrame
{
	public class BF_SceneManager : BF_Singleton_MonoBehaviour<BF_SceneManager>
	{
		[HideInInspector]
		public bool bInit = false;

		public IBaseSceneMain baseSceneMain = null;

		BF_Enum.eGameScene sceneType;
		List<BF_Enum.eGameScene> sceneHistory;

		public BF_Enum.eGameUi activeUi = BF_Enum.eGameUi.Null;

		public void Init()
		{
			if (bInit)
			{
				return;
			}

			sceneHistory = new List<BF_Enum.eGameScene>();

			bInit = true;

		}

		/// <summary>
		/// Scene 변경
		/// </summary>
		public void ChangeScene(BF_Enum.eGameScene _sceneType, BF_Enum.eGameUi _ui = BF_Enum.eGameUi.Null, bool _bLoadedScene = false)
		{
			// The outgoing scene's objects are cleared before loading; baseSceneMain is replaced
			// only once CreateScene finds the new one.
			if (baseSceneMain != null)
			{
				baseSceneMain.AllDespawn();
			}

			activeUi = _ui;

			AddSceneHistory(_sceneType);

			sceneType = _sceneType;

			LoadScene(_bLoadedScene);
		}

		void LoadScene(bool _bLoadedScene)
		{	
			StartCoroutine("CreateScene", _bLoadedScene);
		}


		IEnumerator CreateScene(bool _bLoadedScene)
		{
			// When true, the scene counts as already loaded, so only the scene main lookup, the
			// short delay and the cleanup run.
			if (!_bLoadedScene)
			{
				AsyncOperation async;

				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(true);

				string sceneName = sceneType.ToString();
				async = SceneManager.LoadSceneAsync(sceneName);

				while (!async.isDone)
				{
					// Holds activation while progress is 0.8 or less; Unity reports at most 0.9
					// until activation is allowed, so the loop can end only after this turns true.
					async.allowSceneActivation = ( async.progress > 0.8 );
					yield return null;
				}
			}

			baseSceneMain = FindObjectOfType<IBaseSceneMain>();

			yield return new WaitForSeconds(0.1f);

			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.SetLoading(false);

			System.GC.Collect();
			Resources.UnloadUnusedAssets();		
		}

		/// <summary>
		/// 이전 씬으로 전환
		/// </summary>
		public void BackChangeScene()
		{
			// Needs at least two entries, or RemoveAt(-1) throws. Example: [A, B, C] drops C,
			// reads B, then drops B as well because ChangeScene adds it again, ending at [A, B].
			sceneHistory.RemoveAt(sceneHistory.Count - 1);
			var beforeScene = LoadBeforeScene();
			sceneHistory.RemoveAt(sceneHistory.Count - 1);
			ChangeScene(beforeScene);
		}

		void AddSceneHistory(BF_Enum.eGameScene _scene)
		{
			// Entering the intro starts the history over, so going back cannot reach any scene
			// before it.
			if (_scene == BF_Enum.eGameScene.BF_Intro)
			{
				sceneHistory.Clear();
			}

			sceneHistory.Add(_scene);
		}

		public BF_Enum.eGameScene LoadBeforeScene()
		{
			return sceneHistory[sceneHistory.Count - 1];
		}

		void RemoveSceneHistory(BF_Enum.eGameScene _showScene)
		{
			sceneHistory.Remove(_showScene);
		}
	}
}
