/*
 * Runs the stage-select screen: a horizontal list of stage slots, the selected stage's map details
 * and star summary, and the fish, tutorial and reward sub-panels. Show sets the title and calls
 * Init, which rebuilds the slot list and picks the starting stage from the last played index, a
 * one-time shortcut and the player's tier. Slots report clicks through OnBtnStageInfoFromSlot,
 * which moves the selection and refreshes SetMapInfo and SelectMapFishInfo.
 * nowSelectStageListIndex is shared state read by the slots and the fish panel.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using DorteTor.Service.Param;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class SelectMap_Ui : IBaseUi
	{
		[SerializeField] private SelectMapFishInfo selectMapFishInfo;

		[SerializeField] private SelectMapTutorialInfo selectMapTutorialInfo;

		[SerializeField] private SelectMapRewardInfo selectMapRewardInfo;

		#region UI Component
		public ScrollRect scrollRect;
		public GameObject content;
		public GameObject m_slotPrefeb;
		public Image[] AchieveStar;
		[SerializeField] GameObject helpObj;
		[SerializeField] Image[] helpStar;
		#endregion

		/// <summary>
		/// Created anew on each Init, in the same order as listItem, so a stage's list index is
		/// also its slot index.
		/// </summary>
		private List<SelectMapListUnit> listSelectMapListUnit;

		/// <summary>
		/// Index into listItem of the selected stage; slots compare their own index to it.
		/// </summary>
		[HideInInspector] public int nowSelectStageListIndex;

		private List<tb_Stage> listItem;

		/// <summary>
		/// Width of one slot in the scroll content, used to scroll the selected slot into view.
		/// </summary>
		private float contentGapX = 135f;

		private RectTransform contentRectTrans;
		private float contentPosY;

		private bool isActiveHelp;
		private void Awake()
		{
			InitInternalButton();
			InitInternalLabel();
			InitInternalSprite();
			InitInternalTexture();
		}
		public override void OnForeground(string closedName)
		{
			base.OnForeground(closedName);
			SetUiTitle();
		}

		public override void Show(Parameters parameters)
		{
			base.Show(parameters);
			SetUiTitle();
			Init();
			SetUiBg();
		}

		private void SetUiTitle()
		{
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(BF_Singleton<BF_Localization>.Instance.GetText("Common_SelectMap", eTextCategory.Common));
		}
		private void SetUiBg()
		{
		}

		/// <summary>
		/// Hides the template slot so it is not shown as a real slot, and records the content's
		/// starting y so horizontal scrolling keeps it.
		/// </summary>
		private void Init()
		{
			if (m_slotPrefeb.activeInHierarchy) 
			{
				m_slotPrefeb.SetActive(false);
			}

			listSelectMapListUnit = new List<SelectMapListUnit>();

			contentRectTrans = content.GetComponent<RectTransform>();
			contentPosY = content.GetComponent<RectTransform>().anchoredPosition3D.y;
			SetData();

			BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckTutorialCondition(eTutorialNextConditionType.Select_Map_Ui);
		}



#region Data

		/// <summary>
		/// Selection is chosen before any slot is created, because each slot's Init reads
		/// nowSelectStageListIndex.
		/// </summary>
		private void SetData()
		{
			ClearListChildFishTank();
			listItem = TableData.Instance.GetStageToList();

			nowSelectStageListIndex = BF_Singleton<BF_DataManager>.Instance.playerData.LoadLastPlayStageListIndex();
			// A positive shortcut index overrides the saved one and is reset to 0 so it applies
			// only once.
			if (0 < BF_Singleton<BF_DataManager>.Instance.shortCutSelectMapListIndex)
			{
				nowSelectStageListIndex = BF_Singleton<BF_DataManager>.Instance.shortCutSelectMapListIndex;
				BF_Singleton<BF_DataManager>.Instance.shortCutSelectMapListIndex = 0;
			}
				
			// If the player's tier is below the chosen stage's TierMatch, the selection falls back
			// to the first stage.
			if(BF_Singleton<BF_DataManager>.Instance.playerData.GetPlayerTier() < listItem[nowSelectStageListIndex].TierMatch)
			{
				nowSelectStageListIndex = 0;				
			}
			
			

			selectMapFishInfo.SetInfo(listItem[nowSelectStageListIndex]);
			SetMapInfo(listItem[nowSelectStageListIndex]);

			for (int i = 0; i < listItem.Count; i++)
			{
				SetListObj(listItem[i], i);
			}

			// Invoke finds the method by its string name, so renaming ContentListArrangement would
			// silently stop the scrolling.
			Invoke("ContentListArrangement", 0.01f);
		}

		/// <summary>
		/// Leaves the first three slots at x 0 and otherwise shifts left by one gap per slot past
		/// index 2; index 5 gives x = -135 * 3 = -405.
		/// </summary>
		private void ContentListArrangement()
		{
			if(2 < nowSelectStageListIndex)
			{
				contentRectTrans.anchoredPosition3D = new Vector3(-contentGapX * (nowSelectStageListIndex - 2), contentPosY, 0);
			}
			else
			{
				contentRectTrans.anchoredPosition3D = new Vector3(0, contentPosY, 0);
			}
		}

		private void SetListObj(tb_Stage _tbStage, int _slotIndex)
		{
			GameObject listObj = CreateChild(content, m_slotPrefeb);
			listObj.SetActive(true);
			listObj.name = "slotMap_" + _slotIndex;
			SelectMapListUnit selectMapListUnit = listObj.GetComponent<SelectMapListUnit>();
			selectMapListUnit.Init(_tbStage, _slotIndex);
			listSelectMapListUnit.Add(selectMapListUnit);
		}

		private void ClearListChildFishTank()
		{
			foreach (Transform child in content.transform)
			{
				if (m_slotPrefeb != child.gameObject)
				{
					Destroy(child.gameObject);
				}
			}
			listSelectMapListUnit.Clear();
		}

#endregion Data

		/// <summary>
		/// Clears the old slot's mark using the previous index before overwriting it; the clicked
		/// slot has already marked itself.
		/// </summary>
		public void OnBtnStageInfoFromSlot(int _slotIndex)
		{
			listSelectMapListUnit[nowSelectStageListIndex].SetActiveSelectMark(false);
			nowSelectStageListIndex = _slotIndex;
			SetMapInfo(listItem[_slotIndex]);
			selectMapFishInfo.SetInfo(listItem[_slotIndex]);
		}

		/// <summary>
		/// The tutorial stage hides the flag, fish panel, help button and reward panel and shows
		/// the tutorial panel instead.
		/// </summary>
		private void SetMapInfo(tb_Stage _tbStage)
		{
			var isTutorialStage = _tbStage.Index == BF_Define.TUTORIAL_STAGE_INDEX;
			Textures["Icon_Flag"].gameObject.SetActive(!isTutorialStage);

			if(!isTutorialStage)
			{
				Textures["Icon_Flag"].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIconFlag(_tbStage.Flag);
			}
			Labels["Text_MapName"].text = _tbStage.GetName();
			Labels["Text_ConsumeHook"].text = $"{BF_Singleton<BF_Localization>.Instance.GetText("tb_Stage_Hook", eTextCategory.tb_Stage)} {_tbStage.CostHook}";
			Labels["Text_MapInfo"].text = _tbStage.GetInfo();
			// MapPointPosition holds at least two numbers, used as the marker's local x and y.
			Sprites["Map_Point"].transform.localPosition = new Vector3((float)_tbStage.MapPointPosition[0], (float)_tbStage.MapPointPosition[1]);

			SetAchieveStar(AchieveStar);
			SetHelpStar(helpStar);
			selectMapTutorialInfo.SetActive(isTutorialStage, _tbStage);
			selectMapFishInfo.SetActive(!isTutorialStage);
			Buttons["Button_AchieveHelp"].gameObject.SetActive(!isTutorialStage);
			
			// The help panel is closed on every stage change.
			SetActiveHelp(false);

			selectMapRewardInfo.SetActive(!isTutorialStage);
			if(!isTutorialStage)
				selectMapRewardInfo.SetData(_tbStage.Index);
		}

		/// <summary>
		/// Counts stars for the selected stage in listItem, not for any stage passed in; the
		/// tutorial uses lastChapterIndex - 1, so chapter 3 gives 2 stars.
		/// </summary>
		private void SetAchieveStar(Image[] iconStar)
		{
			var data = listItem[nowSelectStageListIndex];

			for (int i = 0; i < iconStar.Length; i++)
			{
				iconStar[i].gameObject.SetActive(false);
			}

			int _numberOfStar = 0;
			if (data.Index == BF_Define.TUTORIAL_STAGE_INDEX)
			{
				_numberOfStar = BF_Singleton_MonoBehaviour<TutorialManager>.Instance.lastChapterIndex - 1;
				for (int i = 0; i < iconStar.Length; i++)
				{
					if(i < _numberOfStar)
					{
						iconStar[i].gameObject.SetActive(true);
					}
				}
			}
			else
			{
				// Uses the same three tests as SelectMapListUnit, so the header and the slot show
				// the same count.
				var haveFishCount = BF_Singleton<BF_DataManager>.Instance.playerData.GetHaveFishHistoryCountForStage(data.Index);
				if (0 < haveFishCount) { _numberOfStar++; }

				if (data.FishIndex.Length == haveFishCount) { _numberOfStar++; }

				if (BF_Singleton<BF_DataManager>.Instance.playerData.GetHaveBossFishHistoryForStage(data.Index)) { _numberOfStar++; }

				for (int i = 0; i < iconStar.Length; i++)
				{
					iconStar[i].gameObject.SetActive(false);
					if (i < _numberOfStar)
					{
						iconStar[i].gameObject.SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// Unlike SetAchieveStar, each icon stands for one goal: 0 any fish caught, 1 boss caught,
		/// 2 every fish caught, so at least three icons are needed.
		/// </summary>
		private void SetHelpStar(Image[] iconStar)
		{
			var data = listItem[nowSelectStageListIndex];

			for (int i = 0; i < iconStar.Length; i++)
			{
				iconStar[i].gameObject.SetActive(false);
			}

			if (data.Index == BF_Define.TUTORIAL_STAGE_INDEX)
			{
				var _numberOfStar = BF_Singleton_MonoBehaviour<TutorialManager>.Instance.lastChapterIndex - 1;
				for (int i = 0; i < iconStar.Length; i++)
				{
					if(i < _numberOfStar)
					{
						iconStar[i].gameObject.SetActive(true);
					}
				}
			}
			else
			{
				var haveFishCount = BF_Singleton<BF_DataManager>.Instance.playerData.GetHaveFishHistoryCountForStage(data.Index);
				if (0 < haveFishCount) { iconStar[0].gameObject.SetActive(true); }

				if (BF_Singleton<BF_DataManager>.Instance.playerData.GetHaveBossFishHistoryForStage(data.Index)) { iconStar[1].gameObject.SetActive(true); }

				if (data.FishIndex.Length == haveFishCount) { iconStar[2].gameObject.SetActive(true); }
			}
		}

		private void SetActiveHelp(bool _isActive)
		{
			isActiveHelp = _isActive;

			helpObj.SetActive(isActiveHelp);
		}

		public void OnBtnHelp()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			SetActiveHelp(!isActiveHelp);
		}

		/// <summary>
		/// Clears the shared top-menu title so the next screen does not inherit it.
		/// </summary>
		public override void Hide()
		{
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);
			base.Hide();
		}
	}
}
