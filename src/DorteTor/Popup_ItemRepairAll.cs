/*
 * Confirms repairing all equipped items for a price given by the caller. Show reads the equipped
 * item list, the price and a completion callback from the parameters. When coins are short, it
 * shows the price in red and disables the repair button. OnBtnOk sends, for each of four equipment
 * types, the item's unique id, or -1 when that item is at full durability. On success it updates
 * the player, closes the popup and runs the callback.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using static BaseFrame.BF_Enum;
using UnityEngine;
using UnityEngine.UI;

using DorteTor.Service;

namespace DorteTor
{
    public class Popup_ItemRepairAll : PopupViewController
    {
        [SerializeField]
        private Text textPrice;

        [SerializeField]
        private Text textRepairInfo;

        [SerializeField]
        private Button btnRepair;


        /// <summary>
        /// Items searched by type in OnBtnOk; the popup expects one per repaired equipment type.
        /// </summary>
        private List<ItemInfo> equipItemList;   // 모든 장착을 위한 수리 아이템 리스트
        /// <summary>
        /// Run after a successful repair, once the popup has been closed.
        /// </summary>
        private Action m_didOk;                 // 콜백
        /// <summary>
        /// The cost is supplied by the caller, not computed here.
        /// </summary>
        private int price;

        //==============================================================================
        // MonoBehaviours
        //==============================================================================
        private void Awake()
        {
            this.InitInternalLabel();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            equipItemList = parameters.GetValue<List<ItemInfo>>("equip_item_list", true);
            price = parameters.GetValue<int>("price", true);
            m_didOk = parameters.GetValue<Action>("did_ok", true);

            // set price
            textPrice.text = price.ToString();

            // check coin 
            int curHaveCoin = GameIoc.PlayerViewModel.GetCoin();
            // A price of 500 against 300 coins is short. An exactly equal amount is allowed.
            bool isLackOfCoin = price > curHaveCoin;
            textPrice.color = isLackOfCoin ? Color.red : Color.white;

            // set interactable
            btnRepair.interactable = (false == isLackOfCoin);
        }

        public override void OnBackKey()
        {
            this.OnBtnCancel();
        }

        //==============================================================================
        // UI
        //==============================================================================

        //********** 취소 **********
        public void OnBtnCancel()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        //********** 수리 **********
        public void OnBtnOk()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            // One variable is reused for the four type lookups below.
            ItemInfo info = null;
            // 무기
            info = equipItemList.Find(x => x.itemType == (int)eItemType.Rod);
            // -1 marks a slot that needs no repair. For example, durability 40/40 sends -1, while
            // 25/40 sends the item's id.
            int itemUIdx_1 = info.durability == info.maxDurability ?
                                             -1 : info.itemUId;

            // 모자
            info = equipItemList.Find(x => x.itemType == (int)eItemType.Reel);
            int itemUIdx_2 = info.durability == info.maxDurability ?
                                             -1 : info.itemUId;

            // 의상
            info = equipItemList.Find(x => x.itemType == (int)eItemType.Lure);
            int itemUIdx_3 = info.durability == info.maxDurability ?
                                             -1 : info.itemUId;

            // 낚싯대
            info = equipItemList.Find(x => x.itemType == (int)eItemType.Line);
            int itemUIdx_4 = info.durability == info.maxDurability ?
                                             -1 : info.itemUId;

            // request service
            RepairEquipAllService repairAllSrv = RepairEquipAllService.Spawn();
            // The four ids fill the context in the same order as the type lookups above.
            RepairEquipAllService.RequestContext context = repairAllSrv.Context;
            context.user_item_idx_1 = itemUIdx_1;
            context.user_item_idx_2 = itemUIdx_2;
            context.user_item_idx_3 = itemUIdx_3;
            context.user_item_idx_4 = itemUIdx_4;
            // Nothing here handles a failed request, so the popup stays open in that case.
            repairAllSrv.Request().OnSuccess(res =>
            {
                // view model
                // player			
                PlayerViewModel viewModel = GameIoc.PlayerViewModel;
                // The player data from the response replaces the view model state, which includes
                // the coins spent.
                viewModel.UpdatePlayer(res.player);

                // success repair all
                this.SuccessRepairAll();

                // facebook 
                PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Repair, "EquipAll");
            });
        }

        // 모두 수리 성공
        void SuccessRepairAll()
        {
            //closeUi
            FlowNavigationHelper.Pop(this);

            // Called after Pop, so the callback runs once this popup is already closed.
            UnityExtension.CallSafe(m_didOk);
        }
    }
}
