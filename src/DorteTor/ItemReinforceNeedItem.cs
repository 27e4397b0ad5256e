/*
 * Shows one material slot of the item cost tab. The material is either a stackable item counted
 * from the inventory or a single item the player picks from a list. SetData takes the cost row's
 * item for the icon art. For stack items it compares owned and needed counts. For single items it
 * waits for a choice made through Popup_HaveItemSelectList. When the slot becomes ready, it asks
 * the owning cost panel to recompute the reinforce button. The reinforce popup reads the chosen
 * uid through GetSelectItemUid.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DG.Tweening;

namespace DorteTor {
  public class ItemReinforceNeedItem : MonoBehaviour {
    [SerializeField]
    private ItemReinforceCostType_Item itemReinforceCostType_Item = null;
    
    [SerializeField]
    private RawImage iconBg = null;
    
    [SerializeField]
    private AtlasImage icon = null;
    
    [SerializeField]
    private RawImage iconFrame = null;
    
    [SerializeField]
    private Text textItemCount = null;
    
    [SerializeField]
    private Image reinforceBg = null;
    
    [SerializeField]
    private Text textReinforceCount = null;
    
    [SerializeField]
    private GameObject blindObj = null;
    
    [SerializeField]
    private Button btnSelectItem = null;
    // UI OBJ END.
    
    tb_ItemReinforceEx tbItemReinforce;
    eItemReinforceNeedItemType eNeedItemType;

    [HideInInspector]
    public bool isReadyItem;

    tb_Item tbItem;
    ItemInfo selectItemInfo;

    public void SetActive(bool _isActive) {
      this.gameObject.SetActive(_isActive);
    }
    
    public void SetData(tb_ItemReinforceEx _tbItemReinforce, eItemReinforceNeedItemType _eNeedItemType) {
      SetActive(true);
      
      tbItemReinforce = _tbItemReinforce;
      eNeedItemType = _eNeedItemType;
      // Cleared together with selectItemInfo so that readiness from an earlier row does not carry
      // over.
      isReadyItem = false;
      
      tbItem = TableData.Instance.GetItem(tbItemReinforce.CostItemIndex);
      int rarity = tbItem.Rarity;

      selectItemInfo = null;
      
      iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, rarity); 
      iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, rarity); 
      
      icon.spriteName = ResourceHelper.ItemSpriteName(tbItem.Index);
      int haveCount = 0;
      if (eNeedItemType == eItemReinforceNeedItemType.StackItem) {
        haveCount = GameIoc.InventoryViewModel.GetStackItemCount(tbItem.Index);
      } else {
        // For single items the count stays 0, and SetItemCountInfo only hides the count text.
        SetNeedItemInfo();
      }

      SetItemCountInfo(haveCount, tbItemReinforce.CostItemCount);
    }

    public void SetItemCountInfo(int _haveCount, int _needCount) {
      // 보유 수량과 필요 수량을 확인한다.
      if (eNeedItemType == eItemReinforceNeedItemType.StackItem) {
        // Owning exactly the needed amount counts as ready.
        isReadyItem = _needCount <= _haveCount;
        string color = isReadyItem ? "#F0C129" : "#FF0000";
        string fscolor = string.Format("<color={0}>", color);
        // For example, owning 2 of 3 shows a red 2 followed by /3.
        textItemCount.text =  string.Format("{0}{1}</color>/{2}", fscolor, _haveCount, _needCount);
        SetBtnReinforceStatus();
      } else {
        textItemCount.gameObject.SetActive(false);
      }
    }

    void SetBtnReinforceStatus() {
      itemReinforceCostType_Item.SetBtnReinforceStatus();
    }

    void SetNeedItemInfo() {
      // The level badge and text are cleared before the selected item's level is shown.
      reinforceBg.gameObject.SetActive(false);
      textReinforceCount.text = string.Empty;
      if (selectItemInfo != null) {
        blindObj.SetActive(false);

        // The badge appears only for a selected item with a reinforce level above 0.
        reinforceBg.gameObject.SetActive(0 < selectItemInfo.reinforceCount);
        textReinforceCount.text = string.Empty;
        if (0 < selectItemInfo.reinforceCount) {
          textReinforceCount.text = string.Format("+{0}", selectItemInfo.reinforceCount);
        }
        isReadyItem = true;
        SetBtnReinforceStatus();

      } else {

        // With no selection the slot is covered and isReadyItem stays false.
        blindObj.SetActive(true);
      }
    }

    public int GetSelectItemUid() {
      // 0 means nothing is selected.
      int selectItemUid = 0;
      if (selectItemInfo != null) {
        selectItemUid = selectItemInfo.itemUId; 
      }
      return selectItemUid; 
    }

    public void OnBtnSelectItem() {
      BF_Sound.Instance.PlayUiButtonSound();
      Popup_HaveItemSelectList popupHaveItemSelectList = FlowNavigationHelper.PushPopup<Popup_HaveItemSelectList>(ePopupUi.Popup_HaveItemSelectList);
      // The choice comes back later through CallBackSelectItem. The item being reinforced is taken
      // from the parent popup.
      popupHaveItemSelectList.Open(PopupHaveItemSelectListUiType.itemReinforce, tbItem.ItemType, tbItem.Index, itemReinforceCostType_Item.itemReinforceUi.itemInfo, CallBackSelectItem);
    }
    
    void CallBackSelectItem(ItemInfo _itemInfo, PartnerItemPair _partnerItemInfo) {
      selectItemInfo = _itemInfo;
      // Redraws the slot and, when an item was chosen, marks it ready and rechecks the button.
      SetNeedItemInfo();
    }
    
  }
}
