/*
 * Shows one reward in the fishing result grid: its icon from the atlas given by ResourceHelper,
 * and its count when an amount label is assigned. Clicking it opens the common item info popup for
 * the stored reward.
 */
using BaseFrame;
using System;
using Unity.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using DorteTor.Data;
using DorteTor.Service.Param;

namespace DorteTor
{
    public class PartnerFishingResultItem : MonoBehaviour
    {
	    [Serializable]
	    private class InspectorProperties
	    {
            public AtlasImage						Thumbnail;
            public Text								Amount;
            public Button							Info;
	    }

	    [SerializeField] InspectorProperties		_inspector;

        RewardItem _rewardItem;

        void Awake()
        {
            _inspector.Info.onClick.AddListener(OnClickInfo);
        }

        public void Set(RewardItem rewardItem)
        {
            // Kept so OnClickInfo can show the same index and count later.
            _rewardItem                     = rewardItem;

            // 아틀라스 찾기
            UniRx.Tuple<SpriteAtlas, string, string>	tuple		= ResourceHelper.GetRewardItemTuple( rewardItem.index );

            // 아틀라스 및 스프라이트 세팅
            _inspector.Thumbnail.atlas     = tuple.Item1;
            // Item1 of the tuple is the atlas and Item2 the sprite name. Item3 is not used here.
            _inspector.Thumbnail.spriteName = tuple.Item2;
            // 아이템 수량이 있다면 설정
            if (_inspector.Amount != null)
            	_inspector.Amount.text      = string.Format("x{0}", rewardItem.count);
        }

        private void OnClickInfo()
        {
            Popup_CommonItemInfo itemInfoPopup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            // Uses the reward stored by the last Set call, so Set must run before the button is
            // clicked.
            itemInfoPopup.OpenGainItem(_rewardItem.index, _rewardItem.count, eCommonItemInfo_ButtonType.Normal, null);
        }
    }
}
