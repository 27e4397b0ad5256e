/*
 * Shows a confirmation popup for buying a fish tank. Open looks up the tank's table entry and
 * shows its name, its cost and the icon of the item it costs, and it enables Ok only when the
 * player holds at least that many of the item. Ok sends a purchase request, and on success the
 * caller's callback runs and the popup pops itself. Open must run before Ok, because Ok reads the
 * tank info that Open stores.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_FishTankBuy : DorteTor.PopupViewController
    {
        private FishTankInfo fishTankInfo;
        private Action m_didOk;
        
        
        [SerializeField] private AtlasImage iconCost;

        private int costItemIndex;
        private int cost;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public void Open(FishTankInfo _itemInfo, Action _didOk = null)
        {
            fishTankInfo = _itemInfo;
            var fishTank = TableData.Instance.GetFishTank(_itemInfo.index);
            Labels["Text_FishTankName"].text = fishTank.GetName();

            costItemIndex = fishTank.BuyItemIndex;
            iconCost.spriteName = ResourceHelper.ItemSpriteName(costItemIndex);
            var itemCount = GameIoc.PlayerViewModel.GetConsumeItemCount(fishTank.BuyItemIndex);

            cost = fishTank.BuyCost;

            // For example, a cost of 100 with 80 items held disables Ok and turns the cost label
            // red. With 100 held, both checks pass, since the test is cost <= itemCount.
            Buttons["Button_Ok"].interactable = cost <= itemCount ? true : false;

            Labels["Text_Cost"].text = cost.ToString();
            Labels["Text_Cost"].color = cost <= itemCount ? Color.white : Color.red;

            m_didOk = _didOk;

            Show(null);
        }

        public void OnBtnCancel()
        {
            DorteTor.FlowNavigationHelper.Pop(this);
        }

        public void OnBtnOk()
        {
            var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            // Nothing happens here on failure: the popup closes only from the success
            // continuation.
            fishTankViewModel.RequestBuyAquarium(fishTankInfo.index).OnSuccessContinueWith(SuccessOpenFishTank);
        }

        private void SuccessOpenFishTank()
        {
            // The callback runs before the popup is popped, so the caller's refresh happens while
            // this popup is still on the stack.
            m_didOk.CallSafe();
            DorteTor.FlowNavigationHelper.Pop(this);
        }
    }
}
