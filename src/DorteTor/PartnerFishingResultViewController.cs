/*
 * Popup that shows a finished partner catch and lets the player put the fish in a tank, sell it,
 * or give it to the partner's bowl. Show reads the "biting", "reward" and "list_item" parameters
 * and records the player and partner levels before anything changes. Each of the three buttons
 * sends a request. On success it opens a result popup whose callback pops this view, then runs a
 * chain: player level-up popup, contents-open guide, partner level-up popup. Hide publishes
 * FinishFishingMessage with the list item that opened this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Unity.Linq;
using UniRx;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;


namespace DorteTor
{
    public class PartnerFishingResultViewController : ViewController
    {
        [Serializable]
        private class InspectorProperties
        {
            public Text						FishName;
            public Text						FishLength;
            public Text						FishExp;
            public Text						PartnerExp;
            public Text						Gold;

            public AtlasImage				FishThumbnail;

            public Text						PartnerName;
            public RawImage					PartnerThumbnail; 

            public Text						TextDesc;

            public Button					Put;
            public Button					Sell;
            public Button					Gift;
            public GameObject               ItemGrid;

            public RatingViewController				Rating;
        }

        [SerializeField] InspectorProperties _inspector;
        
        PartnerBitingInfo _bitingInfo;

        /// <summary>
        /// The slot that opened this popup. It is sent back in FinishFishingMessage on Hide.
        /// </summary>
        PartnerFishingFishingListItem _listItem;

        PartnerFishingViewModel _partnerFishingVm;

        // 결과 팝업에 접근했을때 플레이어 레벨 확인.
        int oldPlayerLevel;
        // 결과 팝업에 접근했을때 파트너 레벨 확인.
        int oldPartnerLevel;

	    /// <summary>
	    /// The view model is fetched in Start, so the button handlers rely on Start having run
	    /// before a click.
	    /// </summary>
	    void Start()
	    {
		    _inspector.Put.onClick.AddListener(() => StartCoroutine(OnClickPut()));
		    _inspector.Sell.onClick.AddListener(() => StartCoroutine(OnClickSell()));
		    _inspector.Gift.onClick.AddListener(() => StartCoroutine(OnClickGift()));

            _partnerFishingVm = GameIoc.ViewModel.GetInstance<PartnerFishingViewModel>();
	    }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            // All three parameters default to null when missing. Setup reads bitingInfo and
            // rewardItems directly.
            PartnerBitingInfo bitingInfo            = parameters.GetValueOrDefault<PartnerBitingInfo>("biting", null, true);
            List<RewardItem> rewardItems            = parameters.GetValueOrDefault<List<RewardItem>>("reward", null, true);
            _listItem                               = parameters.GetValueOrDefault<PartnerFishingFishingListItem>("list_item", null, true);

            // Levels are taken before any put, sell or gift request. OnCheckPlayerLevelup and
            // CheckPartnerLevelUp compare against them later to decide on level-up popups.
            oldPlayerLevel                          = BF_DataManager.Instance.playerData.PlayerLevel.Value;
            oldPartnerLevel                         = GameIoc.PartnerViewModel.GetSelectedPartner().Level;

            Setup(bitingInfo, rewardItems);
        }

        /// <summary>
        /// The back key does not close this popup. It closes through FlowNavigationHelper.Pop in
        /// OnCheckPlayerLevelup.
        /// </summary>
        public override bool IsCloseableAsBackKey()
        {
            return false;
        }

        public override void Hide()
        {
            base.Hide();
            // Sent on every hide, so the list can react to the finished catch.
            MessageBroker.Default.Publish(new PartnerFishingViewController.FinishFishingMessage{ ListItem = _listItem });
        }
        
        IEnumerator OnClickPut()
        {
		    // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // 요청 대기
            WaitForResponse wait = _partnerFishingVm.RequestFishingPut(_bitingInfo.idx);
            // Nothing happens on failure. The popup stays open so another choice can be made.
            yield return wait;

            // 성공!
            if (wait.IsSuccess())
            {
				// 팝업 덮기
				{
				    string infoText        = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PopupAddFishTankInfo", eTextCategory.InGame);
				    // The result popup's callback, OnCheckPlayerLevelup, closes this view and
				    // starts the level checks.
				    BF_PopupManager.OpenLandingFishHandleResult(infoText, string.Empty, eLandingFishHandleType.Contain, 0, OnCheckPlayerLevelup);
				}
            }
        }

        IEnumerator OnClickSell()
        {
		    // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            
            // 코인 획득량을 얻기 위해
            int previousCoin      = GameIoc.PlayerViewModel.GetCoin();
            
            // 요청 대기
            WaitForResponse<PartnerSellCaughtFishService, PartnerSellCaughtFishService.ResponseContext> wait      = _partnerFishingVm.RequestFishingSell(_bitingInfo.idx);
            // previousCoin is read before the request, so the difference below is the coin from
            // this sale.
            yield return wait;

            // 성공!
            if (wait.IsSuccess())
            {
                // 코인을 얻습니다.
                int current     = wait.GetResponseContext().player.coin;
                // Example: 1200 coins before, 1350 in the response gives a gain of 150.
                int gain        = current - previousCoin;

                // 팝업 덮기
                {
                    string infoText         = BF_Singleton<BF_Localization>.Instance.GetText("InGame_PopupSellInfo", eTextCategory.InGame);
                    BF_PopupManager.OpenLandingFishHandleResult(infoText, string.Empty, eLandingFishHandleType.Sell, gain, OnCheckPlayerLevelup);
                }
            }
        }

        IEnumerator OnClickGift()
        {
		    // 버튼 사운드 재생
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // 파트너의 어항
            var fishBowl            = GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex(_bitingInfo.partner_idx);

            // 요청 대기
            WaitForResponse wait    = _partnerFishingVm.RequestFishingAddBowl(_bitingInfo.idx, _bitingInfo.partner_idx, fishBowl.FishBowlId);
            // The bowl id comes from the partner that caught the fish, not from the selected
            // partner.
            yield return wait;

            // 성공!
            if (wait.IsSuccess())
            {
                // 팝업 덮기
                {
                    string giftDescText     = BF_Singleton<BF_Localization>.Instance.GetText("PartnerDescription_ItemGift"  , eTextCategory.Partner);
                    string partnerNameText  = GameIoc.PartnerViewModel.GetPartnerName(_bitingInfo.partner_idx);
                    string fishNameText     = tb_Fish.Manager.GetItemByIndex(_bitingInfo.fish_index).GetName();
                    string infoText         = string.Format( giftDescText, partnerNameText, fishNameText );
                    BF_PopupManager.OpenLandingFishHandleResult(infoText, string.Empty, eLandingFishHandleType.Gift, 0, OnCheckPlayerLevelup );
                }
            }
        }

	    /// <summary>
	    /// Pops this view first, then starts the popup chain. Each later step is passed as a
	    /// callback, so the popups appear one after another.
	    /// </summary>
	    void OnCheckPlayerLevelup()
	    {
		    // 팝업 나가기
		    FlowNavigationHelper.Pop(this);

		    // 레벨이 변동되었으면 팝업 띄우기
		    int newPlayerLevel          = BF_DataManager.Instance.playerData.PlayerLevel.Value;
		    // The player level-up popup gets CheckContentsOpen as its callback, so the contents
		    // check still runs after it.
		    if (oldPlayerLevel < newPlayerLevel)
		    {
			    // 플레이어 레벨업 팝업 띄우기
			    BF_PopupManager.PopupPlayerLevelUp(oldPlayerLevel, CheckContentsOpen);
		    }
		    else
		    {
			    // 컨텐츠 기능이 열렸는지 체크
			    CheckContentsOpen();
		    }
	    }

        // 컨텐츠 기능이 열렸는지 체크
        private void CheckContentsOpen()
        {
            // A positive unlockContentsType means some content opened. The guide popup's "did_ok"
            // action then continues to the partner level check.
            if (BF_DataManager.Instance.unlockContentsType > 0)
            {
                var param = FlowNavigationHelper.SpawnParam();
                param["did_ok"]	= new Action(CheckPartnerLevelUp);
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_ContentsOpenGuide, param);
            }
            else
            {
                CheckPartnerLevelUp();
            }
        }
        
        // 파트너 레벨업 검증
        private void CheckPartnerLevelUp()
        {
            // Compares the selected partner's level now with the level recorded in Show. The popup
            // appears only if it went up.
            int newPartnerLevel          = GameIoc.PartnerViewModel.GetSelectedPartner().Level;
            if (oldPartnerLevel < newPartnerLevel)
            {
                BF_PopupManager.PopupPartnerLevelUp(null);
            }
        }

        /// <summary>
        /// Setup is called from Show, so this data and _bitingInfo are in place before any button
        /// handler reads _bitingInfo.
        /// </summary>
        private void Setup(PartnerBitingInfo bitingInfo, List<RewardItem> rewardItems)
        {
            _bitingInfo = bitingInfo;

            var fishRecord              = tb_Fish.Manager.GetItemByIndex(bitingInfo.fish_index);
            _inspector.FishName.text    = fishRecord.GetName();
            _inspector.FishLength.text  = string.Format("{0:F2} {1}", BF_Util.ConvertUnitFishSize(bitingInfo.fish_length), BF_Singleton<BF_DataManager>.Instance.distanceUnitType);
            _inspector.FishExp.text     = 	MakePlus( bitingInfo.exp, bitingInfo.plus_exp );
            _inspector.Gold.text		= 	MakePlus( bitingInfo.coin, bitingInfo.plus_coin );
            _inspector.FishThumbnail.spriteName = fishRecord.Code;
            _inspector.Rating.SetCheck( bitingInfo.fish_rarity );
	        
            _inspector.PartnerName.text			= TableData.Instance.GetPartner(_bitingInfo.partner_idx).GetName();
            _inspector.PartnerThumbnail.texture	= ResourceHelper.GetPartnerTexture( BF_Enum.ePartnerTexture.PartnerBig, _bitingInfo.partner_idx );
	        
            _inspector.TextDesc.text    = BF_Singleton<BF_Localization>.Instance.GetText("PartnerFishingResult_Dialogue_" + _bitingInfo.partner_idx, eTextCategory.PartnerFishing);

            // 아이템 그리드 설정
            var items       = _inspector.ItemGrid.Children().Select(x => x.GetComponent<PartnerFishingResultItem>()).ToList();
            // Every grid child is hidden first, so children left over from an earlier result do
            // not show.
            items.ForEach(x => x.gameObject.SetActive(false));
            // The grid must hold at least as many PartnerFishingResultItem children as there are
            // rewards, since items[i] is read for each reward.
            for (var i = 0; i < rewardItems.Count; i++)
            {
                var rewardItem   = rewardItems[i];
                var item         = items[i];
                item.gameObject.SetActive(true);
                item.Set(rewardItem);
            }
        }

        /// <summary>
        /// Example: (10, 5) gives "+ 10 + 5 (+5)" written as "+ 15 (+5)", and (10, 0) gives "+ 10".
        /// </summary>
        string MakePlus(int original, int additive)
        {
            return additive > 0 ? string.Format("+ {0} (+{1})", original + additive, additive) : string.Format("+ {0}", original);
        }
    }
}
