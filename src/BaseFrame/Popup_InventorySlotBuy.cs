/*
 * Confirms the purchase of extra inventory slots. Show reads how many times slots were already
 * added and uses that as an index into the slot-count, cost and cost-item tables. OK is enabled
 * only when the player holds enough of the cost item. Online, OK asks the server to extend the bag
 * and applies the returned player. Offline, it deducts the cost and raises the local slot count
 * itself. Both paths run the caller's DID_OK callback and close the popup.
 */
using System.Collections.Generic;
using DorteTor;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_InventorySlotBuy : PopupViewController
    {
        #region UIObj Variables

        #endregion

        private System.Action m_didOk;
        
        [SerializeField]
        private AtlasImage iconCost;
        
        private int costItemIndex;
        private int cost;
        
        #region BaseFrame Stuffs

        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            m_didOk = parameters.GetValueOrDefault<System.Action>(Parameters.DID_OK, null);

            int currIdx = BF_DataManager.Instance.playerData.GetInventorySlotAddTimes();
            Labels["Text_Title"].text = BF_Localization.Instance.GetText("Common_Title_Buy_Slot", eTextCategory.Common);
            string questionString = BF_Localization.Instance.GetText("Common_Question_Buy_Slot", eTextCategory.Common);
            Labels["Text_Info"].text = string.Format(questionString, BF_Define.ADD_INVENTORY_SLOT_COUNT[currIdx]);
            // Past the end of the cost tables the last entry is reused. For example, with 3
            // entries and 5 earlier purchases, index 2 applies.
            if (BF_Define.ADD_INVENTORY_SLOT_COST_INDEX.Length-1 < currIdx)
            {
                currIdx = BF_Define.ADD_INVENTORY_SLOT_COST_INDEX.Length-1;
            }
            cost = BF_Define.ADD_INVENTORY_SLOT_COST[currIdx];
            costItemIndex = BF_Define.ADD_INVENTORY_SLOT_COST_INDEX[currIdx];
            iconCost.spriteName = ResourceHelper.ItemSpriteName(costItemIndex);

            var haveCount = GameIoc.PlayerViewModel.GetConsumeItemCount(costItemIndex);
            // The same comparison drives the button and the red or white cost color.
            Buttons["Button_Ok"].interactable = cost <= haveCount ? true : false;
            Labels["Text_Cost"].text = cost.ToString();
            Labels["Text_Cost"].color = cost <= haveCount ? Color.white : Color.red;
        }
        

        #endregion

        #region Unity UI Callbacks

        public void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnOk()
        {
            if ( BF_App.Instance.IsConnectServer() )
            {
                var svc = ExtendBagService.Spawn();
                svc.Request(true).OnSuccess(res => {
                    var playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
                    // Player state is replaced from the response before the callback runs, so
                    // DID_OK sees the updated values.
                    playerViewModel.UpdatePlayer(res.player);
                    SuccessSlotBuy();
                });
            }
            else
            {
                // Offline, the callback and close happen first, and the cost and slot count change
                // locally afterwards.
                SuccessSlotBuy();
                GameIoc.PlayerViewModel.AddConsumeItem(costItemIndex, -cost);
                BF_DataManager.Instance.playerData.AddInventorySlotCount();
            }
        }
        
        /// <summary>
        /// Shared by the online and offline paths. DID_OK is null when the caller passed none.
        /// </summary>
        private void SuccessSlotBuy()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }
        
        #endregion
        
    }
}
