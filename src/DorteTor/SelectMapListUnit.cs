/*
 * Draws one stage slot in the map list with its icon, name, selection mark, lock state and up to
 * three achievement stars. SelectMap_Ui creates each slot and calls Init, and each slot reads and
 * updates the screen's nowSelectStageListIndex through ui. Stages with UpdateType 1 show an update
 * lock, never show stars and ignore clicks; other stages hand their tier requirement to
 * ListUnitTierLocked, whose command controls the select button. Stars are redrawn after Init and
 * again whenever a TierUpMessage is published.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Service.Param;
using DorteTor.Data;
using UniRx;
using System;

namespace DorteTor
{
	public class SelectMapListUnit : MonoBehaviour
	{
		[SerializeField] private SelectMap_Ui ui;
		#region UI Component
		[SerializeField] private RawImage iconFlag;
		[SerializeField] private AtlasImage iconStage;
		[SerializeField] private Text textStageName;
		[SerializeField] private Button BtnSelect;
		[SerializeField] private GameObject starObj;
		[SerializeField] private Image[] iconStar;
		[SerializeField] private Image[] iconStarBg;
		[SerializeField] private GameObject selectMark;
		
		[SerializeField] private ListUnitTierLocked _tierLocked = default;
		[SerializeField] private GameObject _updateLockedObj = default;
		#endregion UI Component

		private tb_Stage tbStage;
		private int count;

		/// <summary>
		/// Stars earned in Init: one for catching any fish, one for catching every fish in the
		/// stage and one for the boss.
		/// </summary>
		private int _numberOfStar;
        private void Awake()
        {
            
            // A tier-up can unlock this slot's button, so the stars are redrawn; TakeUntilDestroy
            // ends the subscription when the slot is destroyed.
            MessageBroker.Default.Receive<ListUnitTierLocked.TierUpMessage>().TakeUntilDestroy(this).Subscribe(msg =>
            {
	            RefreshStarMark();
            });
            
        }

        /// <summary>
        /// ui.nowSelectStageListIndex must already be set, because the selection mark is decided
        /// here.
        /// </summary>
        public void Init(tb_Stage _tbStage, int _count)
		{
			count = _count;

			SetActiveSelectMark(count == ui.nowSelectStageListIndex);
			tbStage = _tbStage;
			iconFlag.gameObject.SetActive(false);
			iconStage.spriteName = ResourceHelper.GetMapSmallName(tbStage.Index);
			textStageName.text = tbStage.GetName();
			
			

			// UpdateType 1 marks a stage that is locked behind an update rather than behind the
			// player's tier.
			_updateLockedObj.SetActive(tbStage.UpdateType.Equals(1));
			
			if (tbStage.UpdateType.Equals(1))
			{
				this._tierLocked.gameObject.SetActive(false);
			}
			else
			{
				this._tierLocked.Setup(tbStage.TierMatch, ListUnitTierLocked.OwnerType.Stage);
				// BindTo makes the button's interactable state follow the command's CanExecute,
				// which RefreshStarMark relies on.
				this._tierLocked.UnlockCommand.BindTo(this.BtnSelect);
			}

			int haveFishCount = BF_Singleton<BF_DataManager>.Instance.playerData.GetHaveFishHistoryCountForStage(tbStage.Index);
			_numberOfStar = 0;
			if (0 < haveFishCount) { _numberOfStar++; }

			// With five fish in the stage and all five caught, this adds the second star; a stage
			// with no fish and nothing caught also passes this test.
			if (tbStage.FishIndex.Length == haveFishCount) { _numberOfStar++; }

			if (BF_Singleton<BF_DataManager>.Instance.playerData.GetHaveBossFishHistoryForStage(tbStage.Index)) { _numberOfStar++; }
			// Stars stay hidden for the tutorial stage and for update-locked stages.
			starObj.SetActive(tbStage.Index != BF_Define.TUTORIAL_STAGE_INDEX && !tbStage.UpdateType.Equals(1));

			if (tbStage.Index != BF_Define.TUTORIAL_STAGE_INDEX)
			{
				RefreshStarMark();
			}
		}

		void CallBallTexture(Texture2D _texture)
		{
			iconFlag.texture = _texture;
		}

		public void SetActiveSelectMark(bool _isActive)
		{
			selectMark.SetActive(_isActive);
		}

		/// <summary>
		/// Update-locked stages return before the click sound plays.
		/// </summary>
		public void OnBtnSelect()
		{
			if (this.tbStage.UpdateType.Equals(1)) return;
			
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			// Re-clicking the current stage only plays the sound and changes nothing.
			if (count == ui.nowSelectStageListIndex)
			{
				return;
			}
			SetActiveSelectMark(true);
			ui.OnBtnStageInfoFromSlot(count);
		}

		/// <summary>
		/// A locked slot hides both stars and backgrounds; an unlocked one shows every background
		/// and the first _numberOfStar stars. iconStarBg must be at least as long as iconStar.
		/// </summary>
		void RefreshStarMark()
		{
			var canSelect = this.BtnSelect.interactable;
            for (int i = 0; i < iconStar.Length; i++)
            {
                iconStar[i].gameObject.SetActive(false);

                if (canSelect)
                {
                    iconStarBg[i].gameObject.SetActive(true);
                    if (i < _numberOfStar)
                    {
                        iconStar[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    iconStarBg[i].gameObject.SetActive(false);
                }
               
                
            }
		}
	}
}
