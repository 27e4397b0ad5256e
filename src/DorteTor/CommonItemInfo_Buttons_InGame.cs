/*
 * Shows the action buttons for an equipped item during play. Open chooses which of the unequip,
 * repair and change buttons appear from the item's type. Each handler then pushes a popup, sends a
 * server request or opens the inventory, and invokes the stored completion callback. Repair runs
 * in two steps: the repair popup receives CallBackBtnRepair, and on a successful response that
 * method updates the player and inventory and redraws the equipment and durability displays.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using UniRx;
using DorteTor.Data;
using DorteTor.Service;

namespace DorteTor
{
    public class CommonItemInfo_Buttons_InGame : CommonItemInfo_Buttons_Base
    {
        [SerializeField] CommonItemInfo_Info commonItemInfo_Info;
        [SerializeField] Button btnUnEquip;
        [SerializeField] Button btnRepair;
        [SerializeField] Button btnChange;

        private tb_Item tbItem;
        private ItemInfo itemInfo;

        private FF_InGame_Ui inGameUi;

        private Action m_didOk;

        /// <summary>
        /// Must run before any handler, since the handlers read inGameUi, itemInfo and m_didOk
        /// stored here. Change is always shown. Capsule items get unequip; otherwise repairable
        /// items get repair, which is disabled when durability is already at its maximum, for
        /// example 100 of 100.
        /// </summary>
        public override void Open(FF_InGame_Ui _inGameUi, ItemInfo _itemInfo, Action _didOk = null)
        {
            SetActive(true);

            inGameUi = _inGameUi;
            itemInfo = _itemInfo;
            m_didOk = _didOk;

            btnRepair.gameObject.SetActive(false);
            btnUnEquip.gameObject.SetActive(false);
            btnChange.gameObject.SetActive(true);

            if (ItemData.IsCapsuleItem(itemInfo.itemType) == true)
            {
                btnUnEquip.gameObject.SetActive(true);
            }
            else if (ItemData.IsRepairableItem(itemInfo.itemType, itemInfo.itemIndex) == true)
            {
                btnRepair.gameObject.SetActive(true);

                if (itemInfo.durability == itemInfo.maxDurability)
		        {
                    btnRepair.interactable = false;
                }
                else
                {
                    btnRepair.interactable = true;
                }
            }


		}

        public void OnBtnRepair()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["item_info"] = itemInfo;
            param["from_ingame"] = true;
            param["did_ok"] = new Action(CallBackBtnRepair);
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemRepair, param);

            // The completion callback fires as soon as the repair popup is pushed, not after the
            // repair is confirmed.
            m_didOk.CallSafe();
        }

        private void CallBackBtnRepair()
        {
            var service = RepairService.Spawn();
            var context = service.Context;
            context.user_item_idx = itemInfo.itemUId;
            service.Request()
                .OnSuccess((RepairService.ResponseContext res) =>
                {
                    // Player data from the response is applied first; SuccessRepairItem then marks
                    // the item repaired and redraws equipment and durability.
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);

                    SuccessRepairItem();

                    PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Repair, 1);
                });
        }

        void SuccessRepairItem()
		{
            GameIoc.InventoryViewModel.SetRepairItem(itemInfo);

            inGameUi.SetAllEquipItemInfo();
            commonItemInfo_Info.SetDurabiliyInfo();

            string message = BF_Singleton<BF_Localization>.Instance.GetText("Common_Repair", eTextCategory.Common);
            BF_PopupManager.Open(ePopupType.ButtonType0, message, string.Empty, CallBackSetPopupSelectedItemInfo, false);
        }

        private void CallBackSetPopupSelectedItemInfo()
        {

        }

        public void OnBtnChange()
        {
            BF_DataManager.Instance.reserveOpenEquipItemInfoType = -1;
            inGameUi.OpenPopupInventory();

            m_didOk.CallSafe();
        }

        public void OnBtnUnEquip()
        {
            // When offline, the unequip is applied locally without a request. When online, only a
            // successful ClearItemService response applies it.
            if (BF_App.Instance.IsConnectServer() == true)
            {
                var service = ClearItemService.Spawn();
                service.Context.item_type = itemInfo.itemType;
                service.Request()
                    .OnSuccess((ClearItemService.ResponseContext _) => { SuccessUnEquip(); });
            }
            else
            {
                SuccessUnEquip();
            }

        }

        private void SuccessUnEquip()
        {
            GameIoc.InventoryViewModel.SetUnEquipItem(itemInfo.itemType, itemInfo.itemUId);

            inGameUi.SetAllEquipItemInfo();

            m_didOk.CallSafe();
        }
    }
}
