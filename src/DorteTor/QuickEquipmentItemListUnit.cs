/*
 * Fills one item card in the quick-equipment popup from an ItemInfo: SetData looks up the table
 * record, then sets the rarity textures, sprite, name, main ability line, reinforcement badge and
 * tier. The main ability value comes from item data for the item's type, index and reinforcement
 * count. It is shown as a percent, as a distance in the player's unit, or as a plain number.
 * Tapping the card opens the common item-info popup for this item.
 */
using System;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace DorteTor
{
    public class QuickEquipmentItemListUnit : IBaseUi
    {
        [SerializeField] private AtlasImage icon;
        [SerializeField] private Text textReinforceCount;
        [SerializeField] private Text textDurability;
        [SerializeField] private Text textName;
        [SerializeField] private Text textTier;
        [SerializeField] private Text textAbility;
        
        [SerializeField] private RawImage iconBg;           // 아이템 희귀도 배경
        [SerializeField] private RawImage iconGrade;          // 아이템 희귀도 등급
        [SerializeField] private Image iconAbilityArrowUp;     // 능력 증감 상승

        private ItemInfo itemInfo;

        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }
        
        public void SetData(ItemInfo _itemInfo)
        {
            // SetData activates the card itself, undoing a hide from an earlier Open whose slot
            // was empty.
            SetActive(true);
            
            itemInfo = _itemInfo;
            
            var tbItem = TableData.Instance.GetItem(itemInfo.itemIndex);

            iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);
            icon.spriteName = ResourceHelper.ItemSpriteName(tbItem.ItemType, tbItem.Index);
            textName.text = tbItem.GetName();
            
            // SetAbility reads itemInfo, so it must come after the field is assigned.
            SetAbility();

            iconGrade.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbItem.Rarity);
            
            textReinforceCount.text = string.Empty;
            if (0 < itemInfo.reinforceCount)
            {
                textReinforceCount.text = string.Format("+{0}", itemInfo.reinforceCount);
            }
            
            // Tier 설정
            textTier.gameObject.SetActive((0 < tbItem.TierMatch));
            textTier.text = string.Format("T{0}", tbItem.TierMatch);
        }

        private void SetAbility()
        {
            string abilityName = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemMainSubAbilityName(BF_Enum.eItemAbilityMainSubType.Main, itemInfo.itemType);
            
            float ability = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, itemInfo.itemType, itemInfo.itemIndex, itemInfo.reinforceCount);
            string unit = string.Empty;

            bool needSubMulValue = BF_Singleton<BF_DataManager>.Instance.itemData.CheckPercentMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, itemInfo.itemType);

            if (needSubMulValue)
            {
                // Percent abilities are scaled; for example, 0.25 shows as 25%.
                ability *= 100;
                unit = "%";
            }
            else if (itemInfo.itemType == (int)BF_Enum.eItemType.Line)
            {
                var unitPref = BF_Singleton<BF_DataManager>.Instance.distanceUnitType;
                // A line's ability is a distance. With metres the value is kept with an "m"
                // suffix; with feet, the value times 100 is passed to the yard conversion,
                // truncated to an integer and shown with "yd". Other unit preferences add no
                // suffix.
                if (unitPref == BF_Enum.eUnitType.m)
                {
                    unit = unitPref.ToString();
                }
                else if (unitPref == BF_Enum.eUnitType.ft)
                {
                    ability = (int)BF_Util.ConvertUnit(ability * 100, BF_Enum.eUnitType.yd);
                    unit = BF_Enum.eUnitType.yd.ToString();
                }
            }

            // The ability text is shown only for repairable or capsule items, though its text is
            // filled in every case.
            bool showAbilityValue = ItemData.IsRepairableItem(itemInfo.itemType, itemInfo.itemIndex) || ItemData.IsCapsuleItem(itemInfo.itemType);

            textAbility.gameObject.SetActive(showAbilityValue);
            textAbility.text = string.Format("{0} {1}{2}", abilityName, ability, unit);
        }

        public void OnBtnSelect()
        {
            // 장착중인 장비 능력 비교 팝업
            var popup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            popup.Open(itemInfo, eCommonItemInfo_ButtonType.Normal);
        }
    }
}
