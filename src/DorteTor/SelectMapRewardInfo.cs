/*
 * Shows a stage's clear reward with its icon and count, the player's achieved stars, and whether
 * the reward can be claimed. SelectMap_Ui calls SetData for each non-tutorial stage it selects.
 * RefreshRewardStatus derives one of three states: already claimed, claimable at three stars, or
 * not yet earned. OnBtnSelect acts on that state by claiming through StageClearRewardService, or
 * by showing item details.
 */
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class SelectMapRewardInfo : MonoBehaviour
	{
		[SerializeField] private SelectMap_Ui ui;

		[SerializeField] private Button btnReward;
		[SerializeField] private GameObject[] starObj;
		[SerializeField] private AtlasImage rewardIcon;
		[SerializeField] private Text rewardCount;

		[SerializeField] private GameObject rewardEffect;
		[SerializeField] private GameObject imageRewardComplete;
		[SerializeField] private GameObject rewardBlind;

		private tb_Stage tbStage;

		private int stageIndex;
		/// <summary>
		/// Stars recorded for the stage; exactly 3 makes the reward claimable.
		/// </summary>
		private int achieveStarCount;

		private bool isRewardComplete;
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		/// <summary>
		/// Loads the reward from the stage table; the icon is looked up as a normal item first and
		/// then as a partner item.
		/// </summary>
		public void SetData(int _stageIndex)
		{
			stageIndex = _stageIndex;
			tbStage = TableData.Instance.GetStage(stageIndex);
			rewardIcon.atlas = ResourceHelper.ItemSpriteAtlas(tbStage.RewardType);
			var itemObject = TableData.Instance.GetItem(tbStage.RewardIndex);
			// If the index is in neither table, the icon keeps its previous sprite name.
			if (itemObject != null)
			{
				rewardIcon.spriteName = ResourceHelper.ItemSpriteName(tbStage.RewardIndex);
			}
			else
			{
				var partnerItem = TableData.Instance.GetPartnerItem(tbStage.RewardIndex);
				if (partnerItem != null)
				{
					rewardIcon.spriteName = ResourceHelper.PartnerItemSpriteName(tbStage.RewardIndex);
				}
			}
			rewardCount.text = tbStage.RewardCount.ToString();
			
			 // Stars light from index 0, so a count of 2 shows starObj[0] and starObj[1].
			 achieveStarCount = BF_Singleton<BF_DataManager>.Instance.playerData.GetStageAchieveStartCount(stageIndex);

			for (int i = 0; i < starObj.Length; i++)
			{
				starObj[i].SetActive(i < achieveStarCount);
			}

			RefreshRewardStatus();
		}

		/// <summary>
		/// Resets every indicator first so switching stages never keeps the previous stage's state.
		/// </summary>
		void RefreshRewardStatus()
		{
			isRewardComplete = BF_Singleton<BF_DataManager>.Instance.playerData.IsStageRewardComplete(stageIndex);
			
			// Claimed rewards take priority: the complete image and blind are shown and the button
			// is disabled; otherwise three stars turn on the claim effect.
			btnReward.interactable = true;
			rewardEffect.SetActive(false);
			imageRewardComplete.SetActive(false);
			rewardBlind.SetActive(false);

			if (this.isRewardComplete)
			{
				this.imageRewardComplete.SetActive(true);
				this.rewardBlind.SetActive(true);

				this.btnReward.interactable = false;
			}
			else if(this.achieveStarCount == 3 && !isRewardComplete)
			{
				this.rewardEffect.SetActive(true);
			}
		}

		/// <summary>
		/// Every branch plays the button sound; a claimed reward does nothing more.
		/// </summary>
		public void OnBtnSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			if (isRewardComplete)
			{}
			else if (this.achieveStarCount == 3 && !this.isRewardComplete)
			{
				// Claims from the server; local state is changed only in the success callback, so
				// a failed request leaves the reward claimable.
				var service = Service.StageClearRewardService.Spawn();
				service.Context.stage_idx = stageIndex;
				service.Request().OnSuccess(res =>
				{
					var param = FlowNavigationHelper.SpawnParam();
					var popup = FlowNavigationHelper.PushPopup<Popup_MissionRewardReceiveNotify>(ePopupUi.Popup_MissionRewardReceiveNotify, param);
					popup.SetData(res.player, res.reward_currencies, res.reward_items, res.reward_partner_invens, res.reward_gifts, res.reward_exp, null);

					// Marks the reward claimed in player data before refreshing, so the button
					// disables and the effect turns off.
					BF_Singleton<BF_DataManager>.Instance.playerData.SetStageRewardComplete(stageIndex);
					this.RefreshRewardStatus();
				});
			}
			else
			{
				// Fewer than three stars shows what the reward would give instead of claiming it.
				var popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
				popup.OpenGainItem(tbStage.RewardIndex, tbStage.RewardCount, eCommonItemInfo_ButtonType.Normal);
			}
		}
	}
}
