/*
 * Shows the item cost tab. It checks the row's pearl and coin costs against the player's balances
 * and colors each price red when the player is short. When the row needs an item, it picks the
 * stack-item or single-item slot to display. That slot reports back through SetBtnReinforceStatus,
 * which enables the parent's reinforce button only when coin, pearl and the needed item are all
 * ready. The parent reads eNeedItemType and the active slot's selection when it sends the request.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace BaseFrame {
  public class ItemReinforceCostType_Item : PopupViewController {
    public Popup_ItemReinforce itemReinforceUi = null;
    
    [SerializeField]
    private Text textPricePearl = null;
    
    [SerializeField]
    private Text textPriceCoin = null;
    
    [SerializeField]
    private GameObject consumeObj = null;
    
    [SerializeField]
    private GameObject itemObj = null;

    public ItemReinforceNeedItem[] ItemReinforceNeedItem;
    // UI OBJ END.

    tb_ItemReinforceEx tbItemReinforce;
    [HideInInspector]
    public eItemReinforceNeedItemType eNeedItemType;
    
    private bool isEnoughPearl;
    private bool isEnoughCoin;

    public void SetActive(bool _isActive) {
      this.gameObject.SetActive(_isActive);
    }
    
    public void SetData(tb_ItemReinforceEx _tbItemReinforce) {
      SetActive(true);
      
      tbItemReinforce = _tbItemReinforce;
      eNeedItemType = eItemReinforceNeedItemType.None;

      isEnoughPearl = tbItemReinforce.CostPearl <= GameIoc.PlayerViewModel.GetPearl();
      textPricePearl.color = isEnoughPearl ? Color.white : Color.red;
      textPricePearl.text = tbItemReinforce.CostPearl.ToString();

      isEnoughCoin = tbItemReinforce.CostCoin <= GameIoc.PlayerViewModel.GetCoin();
      textPriceCoin.color = isEnoughCoin ? Color.white : Color.red;
      textPriceCoin.text = tbItemReinforce.CostCoin.ToString();

      // A CostItemIndex of zero or less means no item is needed, so the item area stays hidden and
      // eNeedItemType stays None.
      itemObj.SetActive(0 < tbItemReinforce.CostItemIndex);    
      if (0 < tbItemReinforce.CostItemIndex) {
        if (BF_DataManager.Instance.itemData.IsStackItem(tbItemReinforce.CostItemType)) {
          eNeedItemType = eItemReinforceNeedItemType.StackItem;
        } else {
          eNeedItemType = eItemReinforceNeedItemType.Item;
        }
        
        // Walks every enum value below Max, so the array needs that many entries. Only the slot
        // matching eNeedItemType is filled, and the rest are hidden.
        for (int i = 0; i < (int)eItemReinforceNeedItemType.Max; i++) {
          if (i == (int)eNeedItemType) {
            ItemReinforceNeedItem[i].SetData(tbItemReinforce, eNeedItemType);
          } else {
            ItemReinforceNeedItem[i].SetActive(false);
          }
        }
      }

      SetBtnReinforceStatus();
    }
    
    public void SetBtnReinforceStatus() {
      // With no needed item the item check passes, so only coin and pearl decide the button.
      bool isReadyItem = true;
      if (eNeedItemType != eItemReinforceNeedItemType.None) {
        isReadyItem = ItemReinforceNeedItem[(int)eNeedItemType].isReadyItem;
      }
      itemReinforceUi.SetBtnReinforceInteractable(isEnoughCoin && isEnoughPearl && isReadyItem);
    }

    public void OnBtnSelectNeedItem() {
    }
  }
}
