/*
 * Handles the buttons for an item that is already equipped. Open shows the panel and stores the
 * list popup, the item and the completion callback, so it must run before either button handler
 * reads them. OK only invokes the callback. Unequip asks the server to clear the item's type when
 * connected, or goes straight to the local step offline.
 */
using System;
using UnityEngine;
using BaseFrame;

namespace DorteTor
{
    public class CommonItemInfo_Buttons_TradeEquipped : CommonItemInfo_Buttons_Base
    {
        private ItemInfo itemInfo = null;
        private Popup_HaveItemSelectList popupHaveItemSelectList = null;
        private Action m_didOk = null;

        public void Open(Popup_HaveItemSelectList _PopupHaveItemSelectList, ItemInfo _itemInfo, Action _didOk = null)
        {
            SetActive(true);

            popupHaveItemSelectList = _PopupHaveItemSelectList;
            itemInfo = _itemInfo;
            m_didOk = _didOk;
        }


        public void OnBtnOk()
        {
            m_didOk.CallSafe();
        }

        public void OnBtnUnEquip()
        {
            if (BF_App.Instance.IsConnectServer())
            {
                var service = DorteTor.Service.ClearItemService.Spawn();
                service.Context.item_type = itemInfo.itemType;
                // Only a success handler is attached, so the local unequip and the list refresh
                // happen only after the server confirms.
                service.Request()
                    .OnSuccess(_ => SuccessUnEquip());
            }
            else
            {
                SuccessUnEquip();
            }
        }

        private void SuccessUnEquip()
        {
            // The inventory change comes first so that SetData rebuilds the popup list from the
            // updated state.
            GameIoc.InventoryViewModel.SetUnEquipItem(itemInfo.itemType, itemInfo.itemUId);
            popupHaveItemSelectList.SetData();
            m_didOk.CallSafe();
        }
    }
}
