/*
 * Drives the button row of the inventory item-info popup. Open stores the item's table row, its
 * instance and a completion callback. RefreshData then sets the visibility and interactability of
 * reinforce, repair, sell and equip/unequip from the item's type and state; a shortcut button
 * appears only for whale items. Reinforce, repair and sell push their popups and call the
 * completion callback right away. Equip and unequip go through the server when connected, then
 * refresh this row, the sibling info, ability and set panels, and the inventory through a
 * RefreshAllMessage.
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
    public class CommonItemInfo_Buttons_Inventory : CommonItemInfo_Buttons_Base
    {
        [SerializeField] CommonItemInfo_Info commonItemInfo_Info;
        [SerializeField] CommonItemInfo_Ability commonItemInfo_Ability;
        [SerializeField] CommonItemInfo_Set commonItemInfo_Set;

        [SerializeField] Button btnOk;
        [SerializeField] Button btnReinforce;
        [SerializeField] Button btnRepair;
        [SerializeField] Button btnSell;
        [SerializeField] Button btnEquip;
        [SerializeField] Button btnUnEquip;

        [SerializeField] Button btnShortCut;

        private tb_Item tbItem;
        private ItemInfo itemInfo;

        private Action m_didOk;

		private void Start()
		{
            // Start runs once per object, so reopening the panel does not register the shortcut
            // handler again.
            btnShortCut.onClick.AddListener(OnBtnShortCut);
        }

		public override void Open(tb_Item _tbItem, ItemInfo _itemInfo, Action _didOk = null)
        {
            SetActive(true);

            tbItem = _tbItem;
            itemInfo = _itemInfo;
            m_didOk = _didOk;

            // The shortcut is shown only for whale-type items, and its tier check reads tbItem, so
            // Open needs a non-null tbItem for those items.
            var isWhale = itemInfo.itemType == Define.ITEM_TYPE_ENUM.Normal_WHALE;
            btnShortCut.gameObject.SetActive(isWhale);

            if (isWhale == true)
            {
                CheckShortCut();
            }

            RefreshData();
        }

        private void RefreshData()
        {
            SetReinforceButton();
            SetRepareButton();
            SetSellButton();
            SetEquipButton();
        }

        void SetReinforceButton()
        {
            btnReinforce.gameObject.SetActive(ItemData.IsReinforceableItemType(itemInfo.itemType));
            // Shown for any reinforceable type, but clickable only when this specific item can be
            // reinforced and has not reached the maximum reinforce level.
            btnReinforce.interactable = (ItemData.IsReinforceableItem(itemInfo.itemType, itemInfo.itemIndex) && !GameIoc.InventoryViewModel.IsMaxReinforce(itemInfo));
        }

        void SetRepareButton()
        {
            btnRepair.gameObject.SetActive(ItemData.IsRepairableItemType(itemInfo.itemType));
            // Clickable only when the item is repairable and damaged: durability 80 of 100 enables
            // it, while 100 of 100 disables it.
            btnRepair.interactable = (ItemData.IsRepairableItem(itemInfo.itemType, itemInfo.itemIndex) && itemInfo.durability < itemInfo.maxDurability);
        }

        void SetSellButton()
        {
            btnSell.interactable = true;
            // Default items, equipped items and recipes cannot be sold; every other item can.
            if (ItemData.IsDefaultItem(itemInfo.itemType, itemInfo.itemIndex) || itemInfo.isEquipment || itemInfo.itemType == Define.ITEM_TYPE_ENUM.Recipe)
            {
                btnSell.interactable = false;
            }
        }

        void SetEquipButton()
        {
            // Both buttons are hidden and disabled first, so non-equipable types end with neither
            // one shown.
            btnEquip.gameObject.SetActive(false);
            btnEquip.interactable = false;
            btnUnEquip.gameObject.SetActive(false);
            btnUnEquip.interactable = false;

            if (ItemData.IsEquipableItemType(itemInfo.itemType))
            {
                if (itemInfo.isEquipment)
		        {
                    btnUnEquip.gameObject.SetActive(true);
                    // An equipped default item cannot be unequipped, so its unequip button is
                    // shown but disabled.
                    btnUnEquip.interactable = !ItemData.IsDefaultItem(itemInfo.itemType, itemInfo.itemIndex);
                }
                else
		        {
                    btnEquip.gameObject.SetActive(true);
                    btnEquip.interactable = true;
                }

            }

        }

        private void CheckShortCut()
        {
            var tier = BF_Singleton<BF_DataManager>.Instance.playerData.tier;
            // Example: an item with TierMatch 3 is usable from tier 3 upward, so at tier 2 the
            // button is disabled.
            var isOk = tbItem.TierMatch <= tier;
            btnShortCut.interactable = isOk;

        }

        public void OnBtnOk()
        {
            m_didOk.CallSafe();
        }

        public void OnBtnReinforce()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["item_info"] = itemInfo;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemReinforce, param);

            // The completion callback runs right after the popup is pushed, before any
            // reinforcement takes place.
            OnBtnOk();
        }

        public void OnBtnRepair()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["item_info"] = itemInfo;
            param["from_ingame"] = false; 
            // The repair popup calls back into CallBackBtnRepair, which sends the actual server
            // request.
            param["did_ok"] = new Action(CallBackBtnRepair);
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemRepair, param);

            OnBtnOk();
        }

        private void CallBackBtnRepair()
		{
            var service = RepairService.Spawn();
            service.Context.user_item_idx = itemInfo.itemUId;
            service.Request()
                .OnSuccess((RepairService.ResponseContext res) => {
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);

                    SuccessRepairItem();

                    PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Repair, 1);
                });
        }

        private void SuccessRepairItem()
		{
            GameIoc.InventoryViewModel.SetRepairItem(itemInfo);
            // Tells the inventory UI to redraw everything so the new durability appears there as
            // well.
            GameMessenger.Instance.Send(new Inventory_Ui.RefreshAllMessage());

            string message = BF_Singleton<BF_Localization>.Instance.GetText("Common_Repair", eTextCategory.Common);
            BF_PopupManager.Open(ePopupType.ButtonType0, message, string.Empty, CallBackSetPopupSelectedItemInfo, false);
        }

        private void CallBackSetPopupSelectedItemInfo()
		{
        }

        public void OnBtnSell()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["item_info"] = itemInfo;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemSell, param);

            OnBtnOk();
        }

        public void OnBtnEquip()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // When offline, equipping is applied locally. When online, only a successful
            // ChangeItemService response applies it.
            if (BF_App.Instance.IsConnectServer() == true)
            {
                var service = ChangeItemService.Spawn();
                service.Context.user_item_idx_1 = itemInfo.itemUId;
                service.Request()
                    .OnSuccess((ChangeItemService.ResponseContext _) => { SuccessEquip(); });
            }
            else
            {
                SuccessEquip();
            }
        }

        private void SuccessEquip()
		{
            GameIoc.InventoryViewModel.SetEquipItem(itemInfo.itemType, itemInfo.itemUId);
            GameMessenger.Instance.Send(new Inventory_Ui.RefreshAllMessage());

            // Rebuilding the buttons swaps equip for unequip, and the sibling panels redraw the
            // set marker, abilities and set info for the new state.
            RefreshData();
            commonItemInfo_Info.RefreshData();
            commonItemInfo_Ability.RefreshData();
            commonItemInfo_Set.RefreshData();
        }

        public void OnBtnUnEquip()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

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
            GameMessenger.Instance.Send(new Inventory_Ui.RefreshAllMessage());

            RefreshData();
            commonItemInfo_Info.RefreshData();
            commonItemInfo_Ability.RefreshData();
            commonItemInfo_Set.RefreshData();
        }

        public void OnBtnShortCut()
		{
            // Does nothing when not connected. On success it stores the item's tier as the map
            // list index to preselect, saves the stage data from the response and switches to the
            // lobby's map selection page.
            if (BF_App.Instance.IsConnectServer() == true)
            {
                var service = StageSelectService.Spawn();
                service.Request()
                    .OnSuccess((StageSelectService.ResponseContext res) => {
                        BF_DataManager.Instance.shortCutSelectMapListIndex = tbItem.TierMatch;
                        BF_DataManager.Instance.playerData.UpdateStageExtra(res);

                        Parameters param = FlowNavigationHelper.SpawnParam();
                        param["sub_page"] = ePageUi.SelectMap_Ui;
                        FlowNavigationHelper.ChangeScene(eScene.Lobby, param);
                    });
            }
        }
    }
}
