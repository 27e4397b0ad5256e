/*
 * Lists every fish tank so that a selected fish can be moved into another one. SetData gets the
 * tank list from the view model, puts open tanks first and orders each group by index, then gives
 * the count to the recycling scroll view. Each cell reads its data back through the
 * IFishTankChangeDataSource methods. Cells pass their row position in listItem, not the tank
 * index, to AddSlot, ChangeFishTank and BuyFishTank. Buying a slot or a tank rebuilds the list,
 * while a successful move runs the caller's callback and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public partial class Popup_FishTankChange : PopupViewController, IFishTankChangeDataSource
    {
        [SerializeField] private LoopVerticalScrollRect _scrollRect;
        [SerializeField] private Button _blindCloseButton;
        [SerializeField] private Button _closeButton;
        public FishTankInfo nowFishTankInfo; 
        private HaveFishInfo fishInfo;
        private Action m_didOk;
        public List<FishTankInfo> listItem;

        
        private void Awake()
        {
            _blindCloseButton.onClick.AddListener(OnBtnCancel);
            _closeButton.onClick.AddListener(OnBtnCancel);
        }

        public void Open(FishTankInfo _fishTankInfo, HaveFishInfo _fishInfo, Action _didOk = null)
        {
            nowFishTankInfo = _fishTankInfo;
            fishInfo = _fishInfo;

            SetData();

            m_didOk = _didOk;

            Show(null);
        }

        private void SetData()
        {
            var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            listItem = fishTankViewModel.GetFishTankInfoList();
            // For example, tank 3 (open), tank 1 (closed) and tank 2 (open) become 2, 3, 1, since
            // true sorts before false when descending.
            listItem = listItem.OrderByDescending(data => data.isOpen).ThenBy(data => data.index).ToList();

            // The cell callback and the count are set before RefillCells, so new cells are set up
            // from the freshly sorted list.
            _scrollRect.initializeCellFunc = OnInitializeCell;
            _scrollRect.totalCount = listItem.Count;
            _scrollRect.RefillCells(0);
        }

        private void OnInitializeCell(Transform cell, int index)
        {
            var fishTankListUnit = cell.GetComponent<FishTankChangeListUnit>();
            fishTankListUnit.Setup(this, index);
        }

        public void RefreshFishTankList()
        {
            SetData();
        }

        public FishTankInfo GetNowFishTankInfo()
        {
            return nowFishTankInfo;
        }
        
        public FishTankInfo GetFishTankInfo(int index)
        {
            // The index is a row in the sorted listItem, so it stays valid only until the next
            // SetData reorders the list.
            return listItem[index];
        }

        public HaveFishInfo GetFishInfo()
        {
            return fishInfo;
        }

        private void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }
        
        public void AddSlot(int fishTankIndex)
        {
            var fishTankInfo = listItem[fishTankIndex];

            var popup = FlowNavigationHelper.PushPopup<Popup_FishTankSlotBuy>(ePopupUi.Popup_FishTankSlotBuy);
            popup.Open(fishTankInfo, () =>
            {
                RefreshFishTankList();
                var successAdd = BF_Singleton<BF_Localization>.Instance.GetText("Common_Result_Buy_Slot", eTextCategory.Common);
                BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType1, successAdd, string.Empty);
            });
        }
        
        public void ChangeFishTank(int fishTankIndex)
        {
            var fishTankInfo = listItem[fishTankIndex];

            var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            // The request moves the fish from the tank it is in now to the chosen tank's index.
            // Only on success is its slot selection flag cleared, the callback run and the popup
            // popped.
            fishTankViewModel.RequestMoveFish(this.fishInfo.id, this.fishInfo.fishTankIndex, fishTankInfo.index).OnSuccessContinueWith(() =>
            {
                this.fishInfo.isSelectedFishTankSlot = false;
                m_didOk.CallSafe();
                FlowNavigationHelper.Pop(this);
            });
        }

        public void BuyFishTank(int fishTankIndex)
        {
            var fishTankInfo = listItem[fishTankIndex];

            var popup = FlowNavigationHelper.PushPopup<Popup_FishTankBuy>(ePopupUi.Popup_FishTankBuy);
            popup.Open(fishTankInfo, () =>
            {
                RefreshFishTankList();
                var successOpen = BF_Singleton<BF_Localization>.Instance.GetText("FishTank_Complete_Buy_FishTank", eTextCategory.FishTank);
                BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType1, successOpen, string.Empty, () =>
                {
                    // After the purchase notice, a ChangedMessage is published for other
                    // listeners.
                    MessageBroker.Default.Publish(new ChangedMessage());
                });
            });
        }
    }
}
