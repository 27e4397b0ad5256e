/*
 * Shows one required reinforcement coupon: its rarity art, its icon and owned-versus-needed count,
 * and forwards taps to the coupon cost panel. SetData stores the required item and its slot
 * position, clears the selection, and calls SetSelectMark and SetCountInfo. SetCountInfo decides
 * isSelectable, which SetSelected later combines with the selection state to set the button.
 * OnBtnSelect passes the slot position and item index to the coupon panel.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class ItemReinforceNeedCouponListUnit : MonoBehaviour
    {
        //==============================================================================
        // SerializeField
        //==============================================================================

        [SerializeField]
        Popup_ItemReinforce itemReinforceUi;

        [SerializeField]
        ItemReinforceCostType_Coupon itemReinforceCostType_CouponUi;

        [SerializeField]
        RawImage iconBg;

        [SerializeField]
        AtlasImage icon;

        [SerializeField]
        RawImage iconFrame;

        [SerializeField]
        Text txtCount;

        [SerializeField]
        GameObject selectedMark;

        [SerializeField]
        Button btnSelect;

        //==============================================================================
        // private var
        //==============================================================================

        private int needItemCount = 1;
        /// <summary>
        /// Table row of the required item; only its rarity is used here.
        /// </summary>
        private Data.tb_Item tbItem;
        private int needItemIndex;
        private int needItemEffect;
        /// <summary>
        /// Position of this row in the coupon list; it is sent back on tap.
        /// </summary>
        private int arrIndex;

        /// <summary>
        /// True when the owned count covers needItemCount; set in SetCountInfo.
        /// </summary>
        private bool isSelectable;
        private bool isSelected;

        //==============================================================================
        // init
        //==============================================================================

        public void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }
        
        /// <summary>
        /// Also activates the row, so a hidden row can be reused by calling this again.
        /// </summary>
        public void SetData(int _needItemIndex, int _needItemEffect, int _arrIndex)
        {
            this.SetActive(true);

            needItemIndex = _needItemIndex;
            needItemEffect = _needItemEffect;
            arrIndex = _arrIndex;
            isSelected = false;

            // Rarity for both the background and frame comes from this table row.
            tbItem = Data.TableData.Instance.GetItem(needItemIndex);

            int rarity = tbItem.Rarity;
            iconBg.texture =
                BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, rarity);

            icon.spriteName = ResourceHelper.ItemSpriteName(needItemIndex);

            iconFrame.texture =
                BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, rarity);

            // Only the mark is refreshed here; the button's interactable state changes only
            // through SetSelected.
            SetSelectMark();
            SetCountInfo();            
        }

        void SetCountInfo()
        {
            // The owned count of the stackable item is read from the inventory view model on each
            // refresh.
            int possessionCount = GameIoc.InventoryViewModel.GetStackItemCount(needItemIndex);

            // 필요한 개수보다 보유하고 있는 개수가 많은 경우 >>> 노랑, 적은 경우 >>> 빨강
            isSelectable = needItemCount <= possessionCount;

            // With the need fixed at 1, owning 3 shows yellow "3/1", while owning 0 shows red
            // "0/1".
            string color = isSelectable ? "#F0C129" : "#FF0000";
            string tag = string.Format("<color={0}>", color);
            txtCount.text =
                string.Format("{0}{1}</color>/{2}", tag, possessionCount, needItemCount);
        }

        /// <summary>
        /// Updates both the mark and the button state, because selection affects whether the button
        /// can be pressed.
        /// </summary>
        public void SetSelected(bool _isSelect)
        {
            isSelected = _isSelect;

            SetSelectMark();
            SetBtnSelectStatus();
        }

        void SetSelectMark()
        {
            selectedMark.SetActive(isSelected);
        }

        void SetBtnSelectStatus()
        {
            // Pressable only when enough items are owned and this row is not already selected.
            btnSelect.interactable = isSelectable && !isSelected;
        }

        //==============================================================================
        // ui
        //==============================================================================

        //********** 스택식 아이템 선택 **********
        public void OnBtnSelect()
        {
            // The button sound plays before the selection is passed on.
            BF_Sound.Instance.PlayUiButtonSound();

            //선택
            itemReinforceCostType_CouponUi.SelectedFromSlot(arrIndex, needItemIndex);
        }
    }
}
