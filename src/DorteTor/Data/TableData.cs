/*
 * Loads the game's tab-separated data tables into one persistent Unity component and answers
 * lookups over them. Instance finds an existing TableData in the scene, or else creates one on a
 * new GameObject. LoadAsync runs CoLoad as a coroutine. CoLoad waits for BF_UiManager and, in the
 * Explicit and Implicit modes, for XUpdate. It then picks a base path by file-access mode and
 * calls the inherited Load, whose per-table fetch is overridden by LoadData. The query methods
 * read tables through inherited Get...Raw accessors, so they return useful rows only once loading
 * has finished.
 */
using BaseFrame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
	public class TableData : TsvTableData
	{
		/// <summary>
		/// Set only at the very end of CoLoad, so a LoadAsync after a finished load returns at
		/// once; a call made while a load is still running does not see it.
		/// </summary>
		bool _isLoaded = false;

		public TableData() { }
		private static TableData instance = null;
		/// <summary>
		/// Lazy singleton: a scene search comes first, then a new GameObject named TableData with
		/// the component added; only that created object is marked to survive scene loads.
		/// </summary>
		public static TableData Instance
		{
			get
			{
				if( (null == instance))
				{
					instance = FindObjectOfType(typeof(TableData)) as TableData;
					if(null == instance)
					{
						GameObject gameObject = new GameObject("TableData");
						instance = gameObject.AddComponent<TableData>();
						DontDestroyOnLoad(gameObject);
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// 로딩 시작
		/// </summary>
		public Coroutine LoadAsync()
		{
			// Callers can yield the returned Coroutine to wait until all tables are loaded.
			return StartCoroutine(CoLoad());
		}

		/// <summary>
		/// 1프레임 씩 데이터테이블 로딩
		/// </summary>
		IEnumerator CoLoad()
		{
			if( (true == _isLoaded))
				yield break;
			// Polls every 0.01 seconds until the UI manager singleton exists.
			while(null == BF_UiManager.Instance)
			{
				yield return new WaitForSeconds(0.01f);
			}

			// In these two modes LoadData reads table text from BF_PlayerPrefs, and loading does
			// not start until XUpdate reports completion.
			if(XUpdate.Instance.Settings.eFileAccess == XUpdate.FileAccess.Explicit
			|| XUpdate.Instance.Settings.eFileAccess == XUpdate.FileAccess.Implicit)
			{
				while(false == XUpdate.Instance.IsComplete)
				{
					yield return new WaitForSeconds(0.001f);
				}
			}

			string path = string.Empty;

			if (XUpdate.Instance.Settings.eFileAccess == XUpdate.FileAccess.Absolute)
			{
				path = @"file://" + Application.dataPath + @"/1_TableData/new_table/";
			}
			else if (XUpdate.Instance.Settings.eFileAccess == XUpdate.FileAccess.Resources)
			{
				path = "new_table/";
			}

			Load(path);
			// Load is inherited; IsComplete is polled every 0.01 seconds before the loaded flag is
			// set.
			while(false == IsComplete())
			{
				yield return new WaitForSeconds(0.01f);
			}
			_isLoaded = true;
		}

		/// <summary>
		/// Fetches one table's text and hands it to callback as lines split on '\n'; a '\r' before
		/// each break stays on its line.
		/// </summary>
		protected override IEnumerator LoadData(string path, Action<string[]> callback)
		{
			string [] tsvData = null;

			// Stripping ".txt" gives the Resources name or BF_PlayerPrefs key, e.g. a path ending
			// "tb_Stage.txt" becomes one ending "tb_Stage"; the WWW branch still uses the full
			// path.
			string filename = path.Replace(".txt", string.Empty);
			if(XUpdate.FileAccess.Resources == XUpdate.Instance.Settings.eFileAccess)
			{
				ResourceRequest rr = Resources.LoadAsync<TextAsset>(filename);

				// Polled every 0.1 seconds until the asset request finishes.
				while (!rr.isDone)
				{
					yield return new WaitForSeconds(0.1f);
				}

				var ta = rr.asset as TextAsset;

				tsvData = ta.text.Split(new char[] { '\n' });
			}
			else if (XUpdate.FileAccess.Implicit == XUpdate.Instance.Settings.eFileAccess
				|| XUpdate.FileAccess.Explicit == XUpdate.Instance.Settings.eFileAccess)
			{
				// The key is lower-cased, so stored entries are found only under lower-case names.
				tsvData = BF_PlayerPrefs.GetString(filename.ToLower()).Split(new char[] { '\n' });
			}
			else
			{
				BF_PlayerPrefs.DeleteKey(filename);

				WWW www = new WWW(path);

				while (!www.isDone)
				{
					yield return new WaitForSeconds(0.1f);
				}

				tsvData = www.text.Split(new char[] { '\n' });
			}

			UnityExtension.CallSafe(callback, tsvData);
		}

		/// <summary>
		/// 물고기 사이즈 Scale 구하는 함수
		/// </summary>
		/// <param name="_fishLength">물고기 Length</param>
		/// <param name="_isFighting">싸움중인지</param>
		public float GetFishScale(float _fishLength, bool _isFighting)
		{
			float fishScale = 1f;
			// Rows are scanned in dictionary enumeration order, and the first row with Length >=
			// _fishLength wins. Rows are therefore expected in ascending Length: with Lengths 30
			// and 60, a length of 45 picks the 60 row. When no row qualifies, the scale stays 1.
			List<KeyValuePair<int, tb_FishScale>> tbFishScales = instance.GetFishScaleRaw().ToList();

			for (int i = 0; i < tbFishScales.Count; i++)
			{
				if (_fishLength <= tbFishScales[i].Value.Length)
				{
					if (_isFighting)
						fishScale = tbFishScales[i].Value.FightingScale;
					else
						fishScale = tbFishScales[i].Value.ResultScale;
					break;
				}
			}
				
			return fishScale;
		}

		public int GetFishWaterParticleIndex(float _fishLength)
		{
			// Same first-match scan as GetFishScale; returns 0 when no row's Length covers the
			// fish length.
			int waterParticleIndex = 0;
			List<KeyValuePair<int, tb_FishScale>> tbFishScales = instance.GetFishScaleRaw().ToList();

			for (int i = 0; i < tbFishScales.Count; i++)
			{
				if (_fishLength <= tbFishScales[i].Value.Length)
				{
					waterParticleIndex = tbFishScales[i].Value.WaterParticleIndex;
					break;
				}
			}

			return waterParticleIndex;
		}
		/// <summary>
		/// 휴대폰 스테이지에 Index와 레이더 타입 별로 어그로 수치를 구할 수 있는 함수
		/// </summary>
		/// <param name="_stageIndex">스테이지 Index</param>
		/// <param name="_radarType">레이더 타입</param>
		public tb_PredationInfo GetPredationInfo(int _stageIndex, int _radarType)
		{
			// First throws InvalidOperationException when no row matches both the stage and the
			// radar type.
			return PredationInfo.Values.First(x => x.StageIndex == _stageIndex && x.RadarType == _radarType);
		}

		public List<tb_Stage> GetStageToList()
		{
			return GetStageRaw().Values.ToList();
		}
		/// <summary>
		/// 미션 스테이지 제목과 설명을 적어놓은 데이터 List로 반환
		/// </summary>
		/// <param name="_missionIndex">미션 Index</param>
		/// <param name="_startType">언제 시작되는지 타입</param>
		public List<tb_MissionStageStory> GetMissionStageStory(int _missionIndex, int _startType)
		{
			// Returns every matching row, or an empty list when none match.
			return GetMissionStageStoryRaw().Values.ToList().FindAll(x => x.StageMissionIndex == _missionIndex && x.StartType == _startType);
		}
		public List<tb_MissionSuddenStory> GetMissionSuddenStory(int _missionIndex, int _startType)
		{
			return GetMissionSuddenStoryRaw().Values.ToList().FindAll(x => x.StageMissionIndex == _missionIndex && x.StartType == _startType);
		}

		public List<tb_Help> GetHelpList()
		{
			return GetHelpRaw().Values.ToList();
		}

		public List<tb_TensionDamage> GetTbTensionDamageList(int perfectCount)
		{
			return GetTensionDamageRaw().Values.ToList().FindAll(x => x.DamagePinGroup == perfectCount);
		}

		public int GetTbTensionDamageLineCount()
		{
			// Counts the rows in the group numbered by eTensionDamageTypes.IsLine.
			return GetTensionDamageRaw().Values.ToList().FindAll(x => x.DamagePinGroup == (int)eTensionDamageTypes.IsLine).Count;
		}

		public tb_FinalPinCombo GetTbFinalPinCombo(int _comboCount)
		{
			// Find returns null when no row has this combo count.
			return GetFinalPinComboRaw().Values.ToList().Find(x => x.ComboCount == _comboCount);
		}

		public List<tb_FinalPinInfoEx> GetTbFinalPinInfo(int _group)
		{
			return GetFinalPinInfoRaw().Values.ToList().FindAll(x => x.GroupType == _group);
		}

		/// <summary>
		/// Returns the first row of the group whose half-open range [MinRange, MaxRange) holds the
		/// rate. For example, with ranges [0,0.5) and [0.5,1), a rate of 0.7 returns the second
		/// row. When no range matches, the first row is returned, and an empty group makes the
		/// final index throw ArgumentOutOfRangeException.
		/// </summary>
		public tb_FinalPinInfoEx GetTbFinalPinInfo(int _group, float _tensionRate)
		{
			List<tb_FinalPinInfoEx> tbFinalPinInfoEx = GetTbFinalPinInfo(_group);
			int finalPinOrder = 0;

			for (int i = 0; i < tbFinalPinInfoEx.Count; i++)
			{
				if (tbFinalPinInfoEx[i].MinRange <= _tensionRate && _tensionRate < tbFinalPinInfoEx[i].MaxRange)
				{
					finalPinOrder = i;
					break;
				}
			}

			return tbFinalPinInfoEx[finalPinOrder];
		}

		public float GetTbStackBoostInfoDamageIncRate(int _stackCount)
		{
			// Reads rows by key i + 1 for i from 0 to Count - 1, so keys 1..Count are expected.
			// The first row whose StackCountMax is at least _stackCount supplies
			// DamageRatio_Normalized; with maxes 5 and 10, a count of 7 reads key 2. When no row
			// qualifies, the result is 0.
			var tbStackBoostInfo = GetStackBoostInfoRaw();
			float damageIncRate = 0f;

			for (int i = 0; i < tbStackBoostInfo.Count; i++)
			{
				if (_stackCount <= tbStackBoostInfo[i + 1].StackCountMax)
				{
					damageIncRate = tbStackBoostInfo[i + 1].DamageRatio_Normalized;
					break;
				}
			}

			return damageIncRate;
		}

		public float GetTbGlobal(int _eGlobal)
		{
			tb_Global tbGlobal = GetGlobal(_eGlobal);
			float tbGlobalValue = tbGlobal.DefaultValue;

			// IsPercent of 1 turns the value into a fraction, e.g. a DefaultValue of 25 returns
			// 0.25.
			if (tbGlobal.IsPercent == 1)
				tbGlobalValue /= 100f;

			return tbGlobalValue;
		}

        /// <summary>
        /// Filters by SetType; returns an empty list when none match.
        /// </summary>
        public List<tb_ItemSetOptionEx> GetTbItemSetOptionList(int _itemSetType)
        {
            return GetItemSetOptionRaw().Values.Where(x => x.SetType == _itemSetType).ToList();
        }

        public List<tb_ItemTradeEx> GetTbItemTradeList(int _tabType)
        {
            return GetItemTradeRaw().Values.Where(x => x.TabType == _tabType).ToList();
        }
	}

}
