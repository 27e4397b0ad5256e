/*
 * Confirms the repair of an item's durability. Show reads the item, whether the popup was opened
 * in-game, and a DID_OK callback. It then draws the item's art, level and tier, the current and
 * full durability, and the repair price. Cancel and the back key send a select message to the
 * in-game or inventory UI, depending on where the popup was opened. OK charges coins locally only
 * when offline, then runs the callback and closes.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
  public class Popup_ItemRepair : PopupViewController
  {
    #region UIObj Variables

    [SerializeField]
    private AtlasImage _iconItem;

    #endregion
    ItemInfo itemInfo;
    private System.Action m_didOk;

    int price;
    bool isFromInGame;

    #region BaseFrame Stuffs

    void Awake()
    {
      InitInternalLabel();
      InitInternalSprite();
      InitInternalTexture();
    }

    public override void Show(BaseFrame.Parameters parameters)
    {
      base.Show(parameters);

      itemInfo = parameters.GetValue<ItemInfo>(Inventory_Ui.ITEM_INFO);
      isFromInGame = parameters.GetValue<bool>(Inventory_Ui.FROM_INGAME);
      m_didOk = parameters.GetValue<System.Action>(BaseFrame.Parameters.DID_OK);

      var item = DorteTor.Data.TableData.Instance.GetItem(itemInfo.itemIndex);
      // The set elements are hidden first and shown only for equipment that belongs to a set.
      Sprites["Image_SetBg"].gameObject.SetActive(false);
      Labels["Text_Set"].gameObject.SetActive(false);

      if (itemInfo.isEquipment) {
        bool isSetItem = BaseFrame.BF_DataManager.Instance.itemData.CheckItemSet(item.ItemSetType);      
        Sprites["Image_SetBg"].gameObject.SetActive(isSetItem);
      }
      
      // The reinforce badge and label appear only above level 0.
      Sprites["Reinforce_bg"].gameObject.SetActive(0 < itemInfo.reinforceCount ? true : false);
      Labels["Text_ItemReinforce"].gameObject.SetActive(0 < itemInfo.reinforceCount ? true : false);
      Labels["Text_ItemReinforce"].text = string.Format("+{0}", itemInfo.reinforceCount);

      _iconItem.spriteName = ResourceHelper.ItemSpriteName(itemInfo.itemType, itemInfo.itemIndex);
      Labels["Text_Tier"].gameObject.SetActive( 0 < item.TierMatch );
      Labels["Text_Tier"].text = string.Format("T{0}", item.TierMatch);
      Labels["Text_ItemName"].text = item.GetName();
      
      Textures["ItemBg_bg"].texture = BaseFrame.BF_App.Instance.GetTextureIcon(BaseFrame.BF_Enum.eIconType.ItemRarity_Bg, itemInfo.itemRarity);
      Textures["IconFrame"].texture = BaseFrame.BF_App.Instance.GetTextureIcon(BaseFrame.BF_Enum.eIconType.ItemRarity_Frame, itemInfo.itemRarity);
      Textures["Item_Grade"].texture = BaseFrame.BF_App.Instance.GetTextureIcon(BaseFrame.BF_Enum.eIconType.ItemRarity_Grade, itemInfo.itemRarity);

      Labels["Text_ItemDurability0"].text = string.Format("{0}/{1}", itemInfo.durability, itemInfo.maxDurability);
      // After repair, durability shows as max over max.
      Labels["Text_ItemDurability1"].text = string.Format("{0}/{0}", itemInfo.maxDurability);
      // The price is the missing points times the per-point cost. For example, 40 of 100 with a
      // cost of 5 per point gives 300.
      price = (itemInfo.maxDurability - itemInfo.durability) * item.DurabilityRepair;
      Labels["Text_Price"].text = price.ToString();
    }

    #endregion

    public override void OnBackKey() {
      OnBtnCancel();
    }
    #region Unity UI Callbacks

    public void OnBtnCancel()
    {
      // Sends the select message to whichever screen opened the popup.
      if (isFromInGame) {
        GameMessenger.Instance.Send<BaseFrame.FF_InGame_Ui.SelectItemMessage>(new BaseFrame.FF_InGame_Ui.SelectItemMessage());
      } else {
        GameMessenger.Instance.Send<Inventory_Ui.SelectItemMessage>(new Inventory_Ui.SelectItemMessage());
      }
      FlowNavigationHelper.Pop(this);
    }
    
    public void OnBtnOk()
    {
      // When connected, no coins are deducted here.
      if ( !BaseFrame.BF_App.Instance.IsConnectServer() )
      {
        GameIoc.PlayerViewModel.AddCoin(-price);
      }

      // The callback runs whether or not coins were deducted.
      m_didOk.CallSafe();
      FlowNavigationHelper.Pop(this);
    }
    #endregion

  }
}
