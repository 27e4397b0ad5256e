/*
 * Builds the fish-record panel for one stage and switches it between a boss-info view and a
 * scrollable fish list. SelectMap_Ui calls SetInfo whenever the selected stage changes, and
 * SetInfo then runs SetData, SetMode and Show. SetData fetches the stage's fish records from
 * player data and creates one SelectMapFishListUnit row per record under content, counting the
 * records the player has caught. OnBtnStartGame saves the chosen stage and the list index (read
 * from the owning SelectMap_Ui) into BF_DataManager, then loads the InGame scene.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service.Param;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class SelectMapFishInfo : IBaseUi
	{
		/// <summary>
		/// Owning screen; nowSelectStageListIndex is read from it when a game starts.
		/// </summary>
		[SerializeField] private SelectMap_Ui ui;

#region UI Component
		[Header("FishList")]
		[SerializeField] private ScrollRect scrollRect;
		[SerializeField] private GameObject content;
		[SerializeField] private GameObject m_slotPrefeb;

		/// <summary>
		/// Indexed by eMode, so element 0 must be the boss-info panel and element 1 the fish-list
		/// panel.
		/// </summary>
		[Header("Boss Fish Data")]
		[SerializeField] private GameObject[] dataObj;

		[Header("BlindFish")]
		[SerializeField] private List<FishWRPInfo> listItem;
#endregion UI Component

		/// <summary>
		/// Numeric values double as indices into dataObj in SetMode.
		/// </summary>
		private enum eMode
		{
			bossInfo = 0,
			fishList,
		}

		/// <summary>
		/// Cached on the first SetInfo together with initContentPosition so later calls can scroll
		/// the list back to its start.
		/// </summary>
		private RectTransform contentRectTransform;
		private Vector3 initContentPosition;

		private List<SelectMapFishListUnit> listSelectMapFishListUnit;

		/// <summary>
		/// Read by SetBossFishInfo for the player's own length and the world record shown in the
		/// boss panel.
		/// </summary>
		private FishWRPInfo bossFishInfo;

		[SerializeField]	private GameObject[] rarity;

		private eMode mode;

		private tb_Stage tbStage;
		/// <summary>
		/// Number of records with a positive player_max_length, recounted from zero on every
		/// SetInfo.
		/// </summary>
		private int fishCatchCount;

		public void SetActive(bool _isActive)
		{
			base.gameObject.SetActive(_isActive);
		}
		
		/// <summary>
		/// Rebuilds the panel for _tbStage; safe to call repeatedly because only the first call
		/// runs the InitInternal setup.
		/// </summary>
		public void SetInfo(tb_Stage _tbStage)
		{
			// A null list marks the first call, so label, texture and button lookups plus the
			// scroll origin are set up once.
			if (listSelectMapFishListUnit == null) 
			{
				InitInternalButton();
				InitInternalLabel();
				InitInternalSprite();
				InitInternalTexture();
				
				listSelectMapFishListUnit = new List<SelectMapFishListUnit>();
				contentRectTransform = content.GetComponent<RectTransform>();
				initContentPosition = contentRectTransform.anchoredPosition3D;
			}
			listSelectMapFishListUnit.Clear();
			m_slotPrefeb.SetActive(false);
			// Resets scrolling so a newly chosen stage's list starts at the top.
			contentRectTransform.anchoredPosition3D = initContentPosition;
			tbStage = _tbStage;
			fishCatchCount = 0;
			SetData();

			// The tutorial stage leaves mode unchanged, so the panel keeps whichever view was last
			// active.
			if(tbStage.Index != BF_Define.TUTORIAL_STAGE_INDEX)
				SetMode(eMode.fishList);
			Show(null);
		}

		private void SetData()
		{
			DictionaryToList();
		}

		private void DictionaryToList()
		{
			ClearListChild();
			// Replaces listItem, discarding any list assigned in the inspector, with the stage's
			// records from player data.
			listItem = BF_Singleton<BF_DataManager>.Instance.playerData.GetStageFishRecord(tbStage.Index);
			for (int i = 0; i < listItem.Count; i++)
			{
				// A record counts as caught once player_max_length is above zero; zero marks a
				// fish not caught yet.
				if(0 < listItem[i].player_max_length)
				{
					fishCatchCount++;
				}
				SetListObj(listItem[i], i);
			}
		}

		/// <summary>
		/// Clones the hidden template row, names it by index such as "slotFish_3", and hands it the
		/// record to display.
		/// </summary>
		private void SetListObj(FishWRPInfo _info, int _slotIndex)
		{
			GameObject listObj = CreateChild(content, m_slotPrefeb);
			listObj.SetActive(true);
			listObj.name = "slotFish_" + _slotIndex;
			SelectMapFishListUnit selectMapFishListUnit = listObj.GetComponent<SelectMapFishListUnit>();
			selectMapFishListUnit.Init(_info, _slotIndex);
			listSelectMapFishListUnit.Add(selectMapFishListUnit);
		}

		/// <summary>
		/// Destroys every generated row but keeps the template, which is also a child of content.
		/// </summary>
		private void ClearListChild()
		{
			foreach (Transform child in content.transform)
			{
				if (m_slotPrefeb != child.gameObject)
				{
					Destroy(child.gameObject);
				}
			}
			listSelectMapFishListUnit.Clear();
		}

		/// <summary>
		/// Hides every panel first, so exactly one panel in dataObj stays visible.
		/// </summary>
		private void SetMode(eMode _mode)
		{
			mode = _mode;
			
			for (int i = 0; i < dataObj.Length; i++)
			{
				dataObj[i].SetActive(false);
			}

			dataObj[(int)mode].SetActive(true);
		}

		/// <summary>
		/// Fills the boss panel from the fish table entry and bossFishInfo; a fish with no recorded
		/// length is treated as not yet caught.
		/// </summary>
		private void SetBossFishInfo(int _bossIndex)
		{
			tb_FishEx bossObject = TableData.Instance.GetFish(_bossIndex);

			bool isBlindFish = bossFishInfo.player_max_length == 0 ? true : false;


			// Turns on the first Rarity markers, so with Rarity 2 and five markers only indices 0
			// and 1 are shown.
			for (int i = 0; i < rarity.Length; i++)
			{
				rarity[i].SetActive(i < bossObject.Rarity);
			}
			Labels["Text_FishName"].text = bossObject.GetName();

			Textures["icon_flag"].gameObject.SetActive(!isBlindFish);
			Labels["Text_PlayerNickName"].gameObject.SetActive(!isBlindFish);
			Labels["Text_FishLength"].gameObject.SetActive(!isBlindFish);
			// Without a world record the flag, nickname and length keep their old values; for an
			// uncaught fish they are hidden above anyway.
			if (bossFishInfo.world_record != null)
			{
				Textures["icon_flag"].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIconFlag(bossFishInfo.world_record.lang);
				Labels["Text_PlayerNickName"].text = bossFishInfo.world_record.nickname;
				Labels["Text_FishLength"].text = $"{BF_Util.ConvertUnitFishSize(bossFishInfo.world_record.fish_length):F2}{BF_Singleton<BF_DataManager>.Instance.distanceUnitType}";
			}
		}

		void CallBallTexture(Texture2D _texture)
		{
			Textures["icon_flag"].texture = _texture;
		}

#region OnButton
		public void OnBtnFishList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			SetMode(eMode.fishList);
		}

		public void OnBtnStageInfo()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			SetMode(eMode.bossInfo);
		}

		public void OnBtnStartGame()
		{					
			BF_Singleton<BF_Sound>.Instance.StopNowBgm();
			BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Start);

			BF_Singleton<BF_DataManager>.Instance.inGameType = BF_Enum.eInGameType.Stage;
			BF_Singleton<BF_DataManager>.Instance.playerData.SetStageData(tbStage);
			// Compares against the previous index before it is overwritten two lines later, so the
			// flag is true only when the player picked a different stage than last time.
			BF_Singleton<BF_DataManager>.Instance.isInGameStartSunglasses = ui.nowSelectStageListIndex != BF_Singleton<BF_DataManager>.Instance.beforeSelectMapListIndex;
			BF_Singleton<BF_DataManager>.Instance.playerData.SaveLastPlayStageListIndex(ui.nowSelectStageListIndex);
			BF_Singleton<BF_DataManager>.Instance.beforeSelectMapListIndex = ui.nowSelectStageListIndex;

			// The analytics event is sent only outside the tutorial.
			if (BF_Singleton_MonoBehaviour<TutorialManager>.Instance.isTutorial == false)
			{
				PlatformService.Facebook.LogEvent(eFacebookEventType.Stage, eFacebookEventParam.Play_Stage, tbStage.EventName);
			}
			FlowNavigationHelper.ChangeScene(eScene.InGame);
		}
#endregion OnButton
	}
}
