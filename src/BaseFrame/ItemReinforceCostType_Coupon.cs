/*
 * Shows the coupon cost tab of the item reinforce popup. SetData fills one list unit per coupon in
 * the reinforce row, hides the spare units, and clears the selection. Choosing a slot records its
 * list and coupon index, highlights that unit, and refreshes the parent popup's success-rate text
 * and reinforce button. The parent reads selectCouponIndex when it builds the reinforce request.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace BaseFrame {
  public class ItemReinforceCostType_Coupon : PopupViewController {
    [SerializeField]
    private Popup_ItemReinforce itemReinforceUi = null;
    [SerializeField]
    private ItemReinforceNeedCouponListUnit[] itemReinforceNeedCouponListUnit = null;
    // UI OBJ END.

    private ItemInfo itemInfo;
    private tb_ItemReinforceEx tbItemReinforce;
    /// <summary>
    /// -1 means no coupon is chosen, and the reinforce button stays disabled while it is negative.
    /// </summary>
    private int selectListIndex;
    [HideInInspector] public int selectCouponIndex;

    public void SetActive(bool _isActive) {
      this.gameObject.SetActive(_isActive);
    }

    public void SetData(tb_ItemReinforceEx _tbItemReinforce, ItemInfo _itemInfo) {
      SetActive(true);

      tbItemReinforce = _tbItemReinforce;
      itemInfo = _itemInfo;

      // CouponEffect is read with the same index, so it must be at least as long as CouponIndex.
      int needCouponUnitSize = tbItemReinforce.CouponIndex.Length;
      for (int i = 0; i < itemReinforceNeedCouponListUnit.Length; i++) {
        if (i < needCouponUnitSize) {
          itemReinforceNeedCouponListUnit[i].SetData(tbItemReinforce.CouponIndex[i], tbItemReinforce.CouponEffect[i], i);
        } else {
          itemReinforceNeedCouponListUnit[i].SetActive(false);
        }
      }

      // Reset.
      SelectedFromSlot(-1, 0);
      // Runs after the reset, so it sees selectListIndex -1 and disables the button that
      // SelectedFromSlot has just enabled.
      SetBtnReinforceInteractable();
    }

    public void SelectedFromSlot(int _selectListIndex, int _selectCouponIndex) {
      selectListIndex = _selectListIndex;
      selectCouponIndex = _selectCouponIndex;

      for (int i = 0; i < itemReinforceNeedCouponListUnit.Length; i++) {
        itemReinforceNeedCouponListUnit[i].SetSelected(i == _selectListIndex);
      }

      // Enabled here whatever the index is; only the reset path in SetData disables it again
      // afterwards.
      itemReinforceUi.SetBtnReinforceInteractable(true);
      if (0 <= _selectListIndex) {
        int couponEffect = tbItemReinforce.CouponEffect[_selectListIndex];
        // Effect 0 shows the table rate for the next level, and effect 1 makes the popup show
        // 100%. Any other value leaves the previous text in place.
        if (couponEffect == 0) {
          itemReinforceUi.SetReinforceSuccesRateInfo(itemInfo.reinforceType, itemInfo.reinforceCount);
        } else if (couponEffect == 1) {
          itemReinforceUi.SetReinforceSuccesRateInfo(itemInfo.reinforceType, itemInfo.reinforceCount, couponEffect);
        }
      }
    }

    void SetBtnReinforceInteractable() {
      itemReinforceUi.SetBtnReinforceInteractable(0 <= selectListIndex);
    }
  }
}
