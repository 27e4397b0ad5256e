/*
 * Lists the supply boxes the player owns and opens the selected one. On Show it subscribes to
 * selection messages from list cells, hides the reward view and requests fresh box info. The
 * scroll list is filled only when that request succeeds. A selection message stores the index in
 * the view model and clears the previously selected cell's highlight through its stored callback.
 * Opening sends a request for the selected box and, on success, shows the reward view; Hide drops
 * the subscription and clears every box's new flag.
 */
using DorteTor;
using DorteTor.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class SupplyBoxViewController : ViewController
    {
        [SerializeField] private SupplyBoxRewardViewController _sbRewardVc;
        [SerializeField] private LoopVerticalScrollRect _scrollRect;
        [SerializeField] private Button _blindCloseBtn;
        [SerializeField] private Button _closeBtn;
        [SerializeField] private Button _openBtn;
        [SerializeField] private Text _emptyText;

        private SupplyBoxViewModel _supplyBoxVm;
        /// <summary>
        /// Deselect callback of the currently highlighted cell, invoked when a different cell is
        /// selected.
        /// </summary>
        private Action _callbackNonSelect;

        /// <summary>
        /// Index of the selected box in the view model's list, set by selection messages.
        /// </summary>
        private int _currentArrayIndex;
        private int _openRequestSupplyItemIndex;
        
        void Awake()
        {
            _blindCloseBtn.onClick.AddListener(ButtonClose);
            _closeBtn.onClick.AddListener(ButtonClose);
            _openBtn.onClick.AddListener(ButtonSupplyBoxOpen);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            TutorialManager.Instance.CheckContentsTutorial((int)eTutorialQuestType.SupplyBox);
            
            Init();
        }

        /// <summary>
        /// Unregistering pairs with the registration in Init, which runs on every Show. IsNew is
        /// cleared on all owned boxes before the notification state is rechecked.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            GameMessenger.Instance.Unregister(this);

            List<SupplyBoxDesc> listSupplyBox = _supplyBoxVm.GetHaveSupplyBoxAll();
            listSupplyBox.ForEach(x => x.IsNew = false);
            _supplyBoxVm.CheckSupplyBoxNotification();
        }

        private void Init()
        {
            _supplyBoxVm = GameIoc.SupplyBoxViewModel;
            
            GameMessenger.Instance.Register<SelectItemFromUnitMessage>(this,
                (msg) =>
                {
                    RegisteredCallbackNonSelected(msg.index, msg.action);
                });            
            
            _sbRewardVc.Hide();
            
            StartCoroutine(ReqeustSupplyBoxInfo());
        }

        public void SetSupplyBoxInfo()
        {
            // Cells are cleared before totalCount is set, so the list is rebuilt from the current
            // count.
            _scrollRect.ClearCells();
            
            int listCount = _supplyBoxVm.GetSupplyBoxCount();
            _scrollRect.totalCount = listCount;
            
            // With zero boxes the empty text appears and the open button is disabled, so opening
            // cannot be started from it on an empty list.
            if (listCount > 0)
            {
                _emptyText.text = string.Empty;
                _openBtn.interactable = true;
            }
            else
            {
                _emptyText.text = BF_Localization.Instance.GetText("SupplyBox_Popup_None", eTextCategory.SupplyBox);
                _openBtn.interactable = false;
            }
        }

        public void RegisteredCallbackNonSelected(int arrayIndex, Action callbackNonSelect)
        {
            // Delegate equality compares target and method, so tapping the same cell again gives
            // an equal callback and keeps its highlight; a different cell first runs the old
            // cell's deselect, then its own callback is stored.
            if (_callbackNonSelect != callbackNonSelect)
            {
                UnityExtension.CallSafe(_callbackNonSelect);
                _callbackNonSelect = callbackNonSelect;
            }
            
            _currentArrayIndex = arrayIndex;
            _supplyBoxVm.CurrentSelectIndex = arrayIndex;
        }

        public void ButtonClose()
        {
            FlowNavigationHelper.Pop(this);
        }
        
        public override void OnBackKey()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Opens the box at _currentArrayIndex by its Idx; the reward view's reopen button also
        /// lands here and repeats the same selection.
        /// </summary>
        public void ButtonSupplyBoxOpen()
        {
            StartCoroutine(ReqeustSupplyBoxOpen(_supplyBoxVm.GetSupplyBoxInfo(_currentArrayIndex).Idx));
            _openRequestSupplyItemIndex = _supplyBoxVm.GetSupplyBoxInfo(_currentArrayIndex).ShopItemIndex;
        }

        private IEnumerator ReqeustSupplyBoxInfo()
        {
            WaitForResponse waitFor = _supplyBoxVm.RequestSupplyBoxInfo();
			
            yield return waitFor;
			
            if (waitFor.IsSuccess())
            {
                SetSupplyBoxInfo();
            }
        }
        
        private IEnumerator ReqeustSupplyBoxOpen(int idx)
        {
            WaitForResponse waitFor = _supplyBoxVm.RequestSupplyBoxOpen(idx);
			
            yield return waitFor;

            // Only a successful open stores the box Idx and shows the reward view, which rebuilds
            // its units on every Show.
            if (waitFor.IsSuccess())
            {
                _supplyBoxVm.CurrentSupplyBoxIdx = idx;
                _sbRewardVc.Show(null);
            }
        }

        /// <summary>
        /// Sent by a list cell when it is selected; carries the cell's index and the callback that
        /// clears its highlight.
        /// </summary>
        public struct SelectItemFromUnitMessage
        {
            public int index;
            public Action action;

            public SelectItemFromUnitMessage(int index, Action action)
            {
                this.index = index;
                this.action = action;
            }
        }
    }
}
