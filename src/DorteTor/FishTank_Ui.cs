/*
 * Runs the main fish tank screen by coordinating four child controllers: the tank list, the fish
 * list, the fish detail panel and the buff description. Child units and popups reach it through
 * MessageBroker messages, which it turns into calls such as entering a tank, selecting a slot,
 * buying slots or selling fish. Most changes end in SetData, which clears the selected tank's slot
 * selection, clears the fish selection and rebuilds the fish list from the tank list controller.
 * The view model is fetched in Show, so handlers that use it depend on Show having run first.
 * Enjoy mode fades out the info overlay and tells the camera script to allow sideways dragging.
 */
using System;
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public partial class FishTank_Ui : BaseFrame.ViewController
    {
        [SerializeField] private CanvasGroup _allInfoCanvasGroup;
        [SerializeField] private Button _enjoyButton;
        [SerializeField] private Button _shareButton;
        [SerializeField] private Image _enjoyOnImage;
        [SerializeField] private Image _enjoyOffImage;
        [SerializeField] private float _allInfoFadeDuration = 0.5f;

        [SerializeField] private Button _buffDescOpenButton;
        [SerializeField] private FishTank_BuffViewController _buffDescVc;
        [SerializeField] private FishTank_FishDetailViewController _fishDetailVc;
        [SerializeField] private FishTank_FishTankListViewController _fishTankListVc;
        [SerializeField] private FishTank_FishListViewController _fishListVc;

        [SerializeField] private Transform _effectAnchor;

        private bool _isEnjoy;

        private FishTankViewModel _fishTankViewModel;

        
        private void Awake()
        {
            // The buff panel starts inactive, and OnBtnBuffDesc activates it before showing it.
            _buffDescVc.gameObject.SetActive(false);
            
            _enjoyButton.onClick.AddListener(OnBtnEnjoy);
            _shareButton.onClick.AddListener(OnBtnShare);
            _buffDescOpenButton.onClick.AddListener(OnBtnBuffDesc);
            
            // These subscriptions are disposed with this object and ignored while the screen is
            // hidden.
            MessageBroker.Default.Receive<FishTankListUnit.EnterMessage>().Where(_ => IsVisible).Subscribe(msg =>
            {
                EnterFishTank(msg.Index);
            }).AddTo(this);
            MessageBroker.Default.Receive<FishTankSlotListUnit.AddSlotMessage>().Where(_ => IsVisible).Subscribe(_ =>
            {
                AddFishSlot();
            }).AddTo(this);
            MessageBroker.Default.Receive<FishTankSlotListUnit.SelectMessage>().Where(_ => IsVisible).Subscribe(msg =>
            {
                OnBtnSelectFromUnit(msg.SlotIndex);
            }).AddTo(this);
            MessageBroker.Default.Receive<FishTankListUnit.AddSlotMessage>().Where(_ => IsVisible).Subscribe(msg =>
            {
                AddSlotFromFishTankList(msg.Info);
            }).AddTo(this);
            MessageBroker.Default.Receive<FishTank_FishDetailViewController.SellFishMessage>().Where(_ => IsVisible).Subscribe(msg =>
            {
                PopupSellFish(msg.SellType, msg.SaleProceedsList, msg.Amount);
            }).AddTo(this);
            MessageBroker.Default.Receive<RefreshFishListMessage>().Where(_ => IsVisible).Subscribe(_ =>
            {
                ChangeFishList();
            }).AddTo(this);
            MessageBroker.Default.Receive<SuccessSellMessage>().Where(_ => IsVisible).Subscribe(_ => 
            {
                SuccessSellAllFish();
            }).AddTo(this);
            MessageBroker.Default.Receive<SuccessMoveMessage>().Where(_ => IsVisible).Subscribe(_ =>
            {
                SuccessMoveFish();
            }).AddTo(this);
            MessageBroker.Default.Receive<FishTank_FishListViewController.CloseMessage>().Where(_ => IsVisible).Subscribe(_ =>
            {
                ClosedFishList();
            }).AddTo(this);
        }

        
        /// <summary>
        /// Back closes the topmost layer first: the buff panel, then the fish detail, then enjoy
        /// mode, which is toggled off through the same handler as its button. Only when none of
        /// these is open does Back leave the scene.
        /// </summary>
        public override void OnBackKey()
        {
            if (_buffDescVc.IsVisible)
            {
                _buffDescVc.Hide();
            }
            else if (_fishDetailVc.isActiveAndEnabled)
            {
                DeselectFishSlot();
            }
            else if(_isEnjoy)
            {
                OnBtnEnjoy();
            }
            else
            {
                OnBtnClose();
            }
        }
        
        public override void OnForeground(string closedEntityName)
        {
            base.OnForeground(closedEntityName);

            // Only a closing shop page reloads the tank info, while any other page just restores
            // the fish view below.
            if (closedEntityName.Equals(ePageUi.Shop_Ui.ToString()))
            {
                _fishTankListVc.ChangeFishTankInfo();
            }

            // A page whose name ends in _Ui hides the fish in OnBackground and shows them again
            // here, because both methods use the same suffix test.
            if (closedEntityName.EndsWith("_Ui"))
            {
                _fishDetailVc.ShowFish(true);
            }
            
            SetUiTitle();
        }
        
        public override void OnBackground(string foregroundName)
        {
            base.OnBackground(foregroundName);
            
            if (foregroundName.EndsWith("_Ui"))
            {
                _fishDetailVc.ShowFish(false);
            }
        }

        private void SetUiTitle()
        {
            var title = BF_Singleton<BF_Localization>.Instance.GetText("Common_FishTank", eTextCategory.Common);
            BF_UiManager.Instance.topInfo.SetTopMenuTitle(title);
        }
        
        public override void Show(Parameters parameters)
        {
            // Order matters here: the view model is fetched before SetData, which uses it, and
            // both child lists are shown before SetData fills the fish list.
            base.Show(parameters);

            SetUiTitle();
            
            // 사운드 플레이
            BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
            BF_Singleton<BF_Sound>.Instance.PlayBgm(BF_Enum.eSound.BGM_Fishtank);

            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(eTutorialEvent.FishTank_ck);
            _fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            _fishTankListVc.Show();
            _fishListVc.Show(null);
            
            // Every Show starts outside enjoy mode, so the overlay and the top info are visible
            // again.
            SetEnjoy(false);
            SetData();
            _fishTankListVc.SetupFishTankListView();
            
            _fishDetailVc.Setup();
        }

        public override void Hide()
        {
            // The shared top menu title is cleared here because Show and OnForeground set it.
            _fishTankListVc.Hide();
            BF_UiManager.Instance.topInfo.SetTopMenuTitle(string.Empty);
            
            base.Hide();
        }

        private void EnterFishTank(int index)
        {
            _fishTankListVc.EnterFishTank(index);
            SetData();
            _fishListVc.EnterFishTank();
        }

        /// <summary>
        /// Clears the selected tank's slot selection in the view model and hides the detail panel.
        /// It sets the fish selection to -1, so SetBottomBtnStatus disables the buttons, and then
        /// rebuilds the fish list for the tank list controller's current tank.
        /// </summary>
        private void SetData()
        {
            _fishTankViewModel.SetFishTankUnSelectedSlotAllFish(_fishTankListVc.SelectedFishTankInfo.index);
            
            DeselectFishSlot();
            
            _fishListVc.SelectedIndex = -1;
            SetBottomBtnStatus();

            _fishListVc.DictionaryToList(_fishTankListVc);
        }

        public void RefreshList()
        {
            SetData();
        }

        private void SetBottomBtnStatus()
        {
            // The buttons work only when a slot is selected and its fish is not locked. Because of
            // the &&, GetFishInfo is never called with -1.
            var isCanValidButton = -1 < _fishListVc.SelectedIndex && !_fishListVc.GetFishInfo(_fishListVc.SelectedIndex).isLock;
            _fishDetailVc.SetBottomBtnStatus(isCanValidButton);
        }

        private void AddSlotFromFishTankList(FishTankInfo fishTankInfo)
        {
            var popup = FlowNavigationHelper.PushPopup<Popup_FishTankSlotBuy>(ePopupUi.Popup_FishTankSlotBuy);
            // A slot bought for the tank being viewed also needs the fish list rebuilt, through
            // SuccessAddSlot. For any other tank, only the tank list is refreshed before the
            // success notice.
            if (_fishTankListVc.selectFishTankIndex == fishTankInfo.index)
            {
                popup.Open(fishTankInfo, SuccessAddSlot);
            }
            else
            {
                popup.Open(fishTankInfo, () =>
                {
                    _fishTankListVc.ChangeFishTankInfo();
                    
                    var successAddText = BF_Singleton<BF_Localization>.Instance.GetText("Common_Result_Buy_Slot", eTextCategory.Common);
                    BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, successAddText, string.Empty);
                });  
            }
        }
        
        private void AddFishSlot()
        {
            var popup = FlowNavigationHelper.PushPopup<Popup_FishTankSlotBuy>(ePopupUi.Popup_FishTankSlotBuy);
            popup.Open(_fishTankListVc.SelectedFishTankInfo, SuccessAddSlot);
        }

        private void SuccessAddSlot()
        {
            ChangeFishList();
            var successAddText = BF_Singleton<BF_Localization>.Instance.GetText("Common_Result_Buy_Slot", eTextCategory.Common);
            BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, successAddText, string.Empty);
        }

        private void OnBtnSelectFromUnit(int slotIndex)
        {
            // The old selection is cleared before the new index is stored. A negative index means
            // deselect, and it hides the detail panel.
            _fishListVc.DeselectFishSlot();

            _fishListVc.SelectedIndex = slotIndex;
            
            if (-1 < slotIndex)
            {
                var selectedListUnit = _fishListVc.GetSelectedListUnit();
                var fishInfo = _fishListVc.GetFishInfo(slotIndex);
                _fishDetailVc.Show(fishInfo, selectedListUnit, _fishTankListVc.SelectedFishTankInfo);
            }
            else
            {
                _fishDetailVc.Hide();
            }
            
            SetBottomBtnStatus();
        }
        public void DeselectFishSlot()
        {
            _fishDetailVc.Hide();
            _fishListVc.DeselectFishSlot();
        }

        private void ClosedFishList()
        {
            _fishDetailVc.Hide();
        }
        
        private void OnBtnClose()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();

            // Clearing isFromInGame before the scene change means the next close goes to the lobby
            // unless the flag is set again.
            if (BF_Singleton<BF_DataManager>.Instance.isFromInGame)
            {
                BF_Singleton<BF_DataManager>.Instance.isFromInGame = false;
                FlowNavigationHelper.ChangeScene(eScene.InGame);
            }
            else
            {
                FlowNavigationHelper.ChangeScene(eScene.Lobby);
            }
        }

        private void OnBtnEnjoy()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            // The new state is published to FishTankCamMove, which allows camera dragging only
            // while it is true.
            var toggleValue = !_isEnjoy;
            
            MessageBroker.Default.Publish(new FishTankCamMove.ChangeEnjoyMessage{Enabled = toggleValue});
            
            SetEnjoy(toggleValue);

            // Entering enjoy mode drops the fish selection and then refreshes the bottom buttons.
            // Leaving it keeps the current selection.
            if (_isEnjoy)
            {
                DeselectFishSlot();
                
                SetBottomBtnStatus();
            }

            _fishListVc.CloseToggle();
        }

        private void SetEnjoy(bool isEnjoy)
        {
            _isEnjoy = isEnjoy;
            _enjoyOnImage.gameObject.SetActive(!_isEnjoy);
            _enjoyOffImage.gameObject.SetActive(_isEnjoy);

            // Raycasts turn off at once when the overlay hides. They turn back on only when the
            // fade-in finishes, _allInfoFadeDuration later (0.5 s by default), so the overlay
            // cannot be clicked while it is still faded.
            if (isEnjoy)
            {
                _allInfoCanvasGroup.blocksRaycasts = false;
            }
            var alpha = _isEnjoy ? 0f : 1f;
            _allInfoCanvasGroup.DOFade(alpha, _allInfoFadeDuration).OnComplete(() =>
            {
                // This checks the captured isEnjoy parameter rather than the field, so each
                // tween's callback acts on the state it was started for.
                if (!isEnjoy)
                {
                    _allInfoCanvasGroup.blocksRaycasts = true;
                }
            });
            BF_UiManager.Instance.topInfo.gameObject.SetActive(!_isEnjoy);
        }

        private void OnBtnShare()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            BF_App.Instance.ActiveShare(1);
        }

        private void OnBtnBuffDesc()
        {
            _buffDescVc.gameObject.SetActive(true);
            _buffDescVc.Show(null);
        }
        
        private void ChangeFishTank(HaveFishInfo fishInfo)
        {
            var popup = FlowNavigationHelper.PushPopup<Popup_FishTankChange>(ePopupUi.Popup_FishTankChange);
            // The popup is also stored on the data manager. On success, the lists are refreshed
            // and PlayBubbleEffect is passed to the notice popup.
            BF_Singleton<BF_DataManager>.Instance.popupFishTankChange = popup;

            BF_Singleton<BF_DataManager>.Instance.popupFishTankChange.Open(_fishTankListVc.SelectedFishTankInfo, fishInfo, () =>
                {
                    ChangeFishList();
                    var successText = BF_Singleton<BF_Localization>.Instance.GetText("FishTank_Complete_Move_Fish", eTextCategory.FishTank);
                    BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, successText, string.Empty, PlayBubbleEffect);
                });

        }

        private void ChangeFishList()
        {
            RefreshList();
            _fishTankListVc.ChangeFishTankInfo();
        }

        private void SuccessMoveFish()
        {
            PlayBubbleEffect();
        }

        private void PopupSellFish(eFishTankSellType sellType, FishSaleProceeds[] saleProceedses, int fishAmount)
        {
            // With zero fish, no sell popup opens. An info notice appears instead, with text
            // chosen by sell type, and the text stays empty for any other type.
            if (fishAmount == 0)
            {
                var noFishText = string.Empty;
                if (sellType == eFishTankSellType.AllFish)
                {
                    noFishText = BF_Singleton<BF_Localization>.Instance.GetText("FishTank_No_Sell_Fish_Info", eTextCategory.FishTank);
                }
                else if (sellType == eFishTankSellType.AllMaxFish)
                {
                    noFishText = BF_Singleton<BF_Localization>.Instance.GetText("FishTank_No_Max_Fish_Info", eTextCategory.FishTank);
                }
                BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType1, noFishText, string.Empty);
            }
            else
            {
                // The confirmation popup only collects the player's Ok, and the sell request
                // itself is sent from CallBackBtnOkSellFish.
                var popup = FlowNavigationHelper.PushPopup<Popup_FishTankSellFish>(ePopupUi.Popup_FishTankSellFish);
                popup.Open(sellType, fishAmount, saleProceedses, () =>
                {
                    CallBackBtnOkSellFish(sellType);
                });
            }
        }
        
        private void CallBackBtnOkSellFish(eFishTankSellType sellType)
        {
            tb_FishTank fishtank = _fishTankListVc.SelectedFishTank;

            // Sell types other than AllMaxFish and AllFish send no request. Both requests end in
            // SuccessSellAllFish, which also runs on a SuccessSellMessage.
            switch (sellType)
            {
                case eFishTankSellType.AllMaxFish:
                    _fishTankViewModel.RequestSellMaxFishTank(fishtank.Index).OnSuccessContinueWith(SuccessSellAllFish);
                    break;
                case eFishTankSellType.AllFish:
                    _fishTankViewModel.RequestSellAllFishTank(fishtank.Index).OnSuccessContinueWith(SuccessSellAllFish);
                    break;
            }
        }
        
        private void SuccessSellAllFish()
        {
            ChangeFishList();
            PlayBubbleEffect();
            
            var message = BF_Singleton<BF_Localization>.Instance.GetText("FishTank_Fish_Sell_Complete_Info", eTextCategory.FishTank);
            BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, message, string.Empty);
        }

        /// <summary>
        /// Plays the bubble sound and spawns the bubble effect under _effectAnchor, turned 180
        /// degrees about X. It runs after fish are moved or sold.
        /// </summary>
        private void PlayBubbleEffect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Aqua_Bubble);
            BF_PoolManager.Instance.SpawnEffect("Effect_Bubble03", 1f, Vector3.zero, Quaternion.Euler(180, 0, 0), _effectAnchor);
        }
    }
}
