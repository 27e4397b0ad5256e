/*
 * Fills one row in the owned-item selection popup from an ItemInfo. It looks up the item's table
 * record and sets the rarity background, frame and grade textures, the reinforcement badge,
 * durability text, sprite, tier, name and description. The detail button opens the common
 * item-info popup for this item, and the choice button hands the item back to the owning popup
 * through ChoiceFromSlot with no partner item. Init must run before either button so that the
 * stored popup and item are set.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class HaveItemSelectListUnit : MonoBehaviour
    {
        [SerializeField] private AtlasImage icon;
        [SerializeField] private Image reinforceBg;
        [SerializeField] private Text textReinforceCount;
        [SerializeField] private Text textDurability;
        [SerializeField] private Text textTier;
        [SerializeField] private Text textName;
        [SerializeField] private Text textExplain;

        [SerializeField] private RawImage iconBg;           // 아이템 희귀도 배경
        [SerializeField] private RawImage iconFrame;          // 아이템 희귀도 프레임
        [SerializeField] private RawImage iconGrade;          // 아이템 희귀도 등급

        private Popup_HaveItemSelectList popupItemTradeChoiceUi;
        private ItemInfo itemInfo;
        private tb_Item tbItem;
        private Color textColor;
        private bool isSelected;
        private int count;

        public void Init(Popup_HaveItemSelectList _popupItemTradeChoiceUi, ItemInfo _itemInfo, int _count)
        {
            popupItemTradeChoiceUi = _popupItemTradeChoiceUi;
            itemInfo = _itemInfo;
            count = _count;

            tbItem = TableData.Instance.GetItem(itemInfo.itemIndex);

            this.iconBg.gameObject.SetActive(false);
            this.iconFrame.gameObject.SetActive(false);

            this.iconBg.gameObject.SetActive(true);
            this.iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);

            this.iconFrame.gameObject.SetActive(true);
            this.iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, tbItem.Rarity);

            this.iconGrade.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbItem.Rarity);

            // 강화간 수치
            reinforceBg.gameObject.SetActive((0 < itemInfo.reinforceCount));
            textReinforceCount.text = string.Empty;

            if (0 < itemInfo.reinforceCount)
            {
                textReinforceCount.text = string.Format("+{0}", itemInfo.reinforceCount);
            }

            // 내구도
            if (ItemData.IsRepairableItem(itemInfo.itemType, itemInfo.itemIndex))
            {
                textDurability.text = string.Format("{0}/{1}", itemInfo.durability, itemInfo.maxDurability);
            }
            else if (0 < itemInfo.maxDurability && 0 < itemInfo.durability)
            {
                textDurability.text = string.Format("x{0}", itemInfo.durability);
            }
            else
            {
                // 내구도 및 소비 재료가 없는 풀
                textDurability.text = string.Empty;
            }

            icon.spriteName = ResourceHelper.ItemSpriteName(tbItem.Index);
            // The tier uses the record's TierMatch; for example, 4 gives "T4".
            textTier.text = string.Format("T{0}", tbItem.TierMatch);
            textName.text = tbItem.GetName();
            textExplain.text = tbItem.GetExplain();
        }

        public void OnBtnDetailInfo()
        {
            var popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            popup.Open(itemInfo, eCommonItemInfo_ButtonType.Normal, null);
        }

        public void OnBtnChoice()
        {
            // The item goes in the first argument with a null second argument, the reverse of the
            // partner-item row.
            popupItemTradeChoiceUi.ChoiceFromSlot(itemInfo, null);
        }
    }
}
