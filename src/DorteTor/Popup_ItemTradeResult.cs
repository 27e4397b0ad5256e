/*
 * Shows the item obtained from a trade: its icon, rarity background and frame, name and reinforce
 * level. Open is called on a pushed instance. On the PartnerItem tab it reads the partner
 * inventory entry, and on other tabs it reads the plain item, looking up rarity and name in the
 * table. It then shows itself with a pooled parameter set.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service.Param;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor {
    /// <summary>
    /// 아이템 교환 결과 팝업
    /// </summary>
    public class Popup_ItemTradeResult : PopupViewController {
        [SerializeField] private RawImage iconBg; //backgraund    
        [SerializeField] private AtlasImage icon; //item - source
        [SerializeField] private RawImage iconFrame; //frame
        //---------------------------------------------------------------------------------------
        [SerializeField] private Text textItemName; //이름
        [SerializeField] private Image reinforceBg; //강화 수치 배경
        [SerializeField] private Text textReinforce; //강화 수치
        //---------------------------------------------------------------------------------------
        private int itemIndex;
        private int itemReinforce;
        private int itemRarity;
        private string itemName;

        //---------------------------------------------------------------------------------------

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        /// <summary>
        /// 팝업 실행시
        /// TAB과  ItemTradeSuccessType(enum), Service에서 뽑은 결과아이템을 바탕으로
        /// Item의 정보 입력
        /// </summary>
        /// <param name="_nowItemTradeTabType">tap으로 골라놓은 값</param>
        /// <param name="_itemTradeSuccessType">결과 enum값(미사용)</param>
        /// <param name="_resultItem">결과값(정보 요구됨)</param>
        /// <param name="_resultPartnerItem">결과값(정보 요구됨)</param>
        public void Open(eItemTradeTabType _nowItemTradeTabType, eItemTradeSuccessType _itemTradeSuccessType, Item _resultItem, PartnerInven _resultPartnerItem)
        {
            //실제로 교환이 성공했을때 실행되는 코드
            //열린 팝업에서 시각정보 입력

            //폰초이스요
            if(_nowItemTradeTabType == eItemTradeTabType.PartnerItem)
            {
                // On this tab _resultPartnerItem is read and _resultItem is not.
                itemIndex = _resultPartnerItem.item_idx;
                tb_PartnerItemEx tempTbPartnerItemEx = TableData.Instance.GetPartnerItem(itemIndex);
                itemRarity = tempTbPartnerItemEx.Rarity;
                itemReinforce = 0;
                itemName = tempTbPartnerItemEx.GetName();

                icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                icon.spriteName = ResourceHelper.PartnerItemSpriteName(itemIndex);
            }
            else
            {
                // Any other tab reads _resultItem, including the reinforce level sent by the
                // server.
                itemIndex = _resultItem.item_idx;
                tb_Item tempTbItemEx = TableData.Instance.GetItem(itemIndex);
                itemRarity = tempTbItemEx.Rarity;
                itemReinforce = _resultItem.reinforce;
                itemName = tempTbItemEx.GetName();

                icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                icon.spriteName = ResourceHelper.ItemSpriteName(itemIndex);
            }

            // Rarity picks both the background and the frame texture.
            iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, itemRarity);
            iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, itemRarity);
            textItemName.text = itemName;
            // Both reinforce elements are hidden at 0; for example, reinforce 2 shows "+2".
            reinforceBg.gameObject.SetActive(0 < itemReinforce);
            textReinforce.gameObject.SetActive(0 < itemReinforce);
            textReinforce.text = string.Format("+{0}", itemReinforce);

            // A pooled parameter set is taken for Show and returned right after, because no values
            // are put into it.
            var param = FlowNavigationHelper.SpawnParam();
            Show(param);
            FlowNavigationHelper.DespawnParam(param);
        }

        /// <summary>
        /// 팝업 종료
        /// </summary>
        public void OnBtnOk()
        {
            // Closes this popup through the navigation stack.
            FlowNavigationHelper.Pop(this);
        }
    }
}
