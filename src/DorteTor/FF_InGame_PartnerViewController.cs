/*
 * Drives the partner view. Show re-enables the open button, subscribes to partner-interaction
 * messages and sets up the buff list. Hide releases the list and the subscriptions. The open
 * button pushes the partner cheer popup. The return button closes that popup, pops this view and
 * hands control back to the parent UI.
 */
using BaseFrame;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class FF_InGame_PartnerViewController : ViewController
    {
        [SerializeField]
        private FF_InGame_Ui _parent;
        [SerializeField]
        private Button _openButton; //!< 相棒の演出を開くボタン
        [SerializeField]
        private Button _returnButton; //!< 相棒の演出を終了してレディビューに移行するボタン
        [SerializeField]
        private AllBuffListViewController _allBuffListVc;

        /// <summary>
        /// Listeners are added once here, so repeated Show and Hide calls do not add duplicate
        /// click handlers.
        /// </summary>
        private void Awake()
        {
            _openButton.onClick.AddListener(OnClickOpenPartnerMenu);
            _returnButton.onClick.AddListener(OnClickReturnToReadyView);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            SetOpenButtonInteractable(true);
            // Disposing this controller's registrations before adding the new one keeps a repeated
            // Show from holding two subscriptions.
            DisposableManager.Dispose(this);
                DisposableManager.Add(this, MessageBroker.Default.Receive<ActivePartnerMainInteraction>().Subscribe(SetActivePartnerMainInteraction));
            _allBuffListVc.Setup();
        }

        public override void Hide()
        {
            base.Hide();
            _allBuffListVc.Release();
            DisposableManager.Dispose(this);
        }
        
        private void SetActivePartnerMainInteraction(ActivePartnerMainInteraction msg)
        {
            SetOpenButtonInteractable(msg.isPartnerClick);
        }

        private void OpenPartnerCheer()
        {
            FlowNavigationHelper.PushPopup<PartnerCheerViewController>(ePopupUi.Popup_PartnerCheer, null);
        }

        private void ClosePartnerCheer()
        {
            PartnerCheerViewController partnerCheerVc = FlowNavigationHelper.GetPopupViewController<PartnerCheerViewController>(ePopupUi.Popup_PartnerCheer);
            // The popup may not be open, for example when return is pressed without opening it, so
            // a null lookup is skipped.
            if (partnerCheerVc != null)
            {
                FlowNavigationHelper.Pop(partnerCheerVc);
            }
        }

        /// <summary>相棒の演出を開くボタンを押した時に呼ばれる</summary>
        private void OnClickOpenPartnerMenu()
        {
            SetOpenButtonInteractable(false);
            this.OpenPartnerCheer();
        }

        /// <summary>相棒の演出を終了してレディビューに移行するボタンを押した時に呼ばれる</summary>
        private void OnClickReturnToReadyView()
        {
            // The popup is closed first, then this view is popped, and only then is the parent
            // told to switch views.
            this.ClosePartnerCheer();
            FlowNavigationHelper.Pop(this);
            this._parent.OnBtnReturnAndViewPartner();
        }

        private void SetOpenButtonInteractable(bool _isInteractable)
        {
            _openButton.interactable = _isInteractable;
            // One flag drives both buttons: false disables open and hides return, and true enables
            // open and shows return.
            _returnButton.gameObject.SetActive(_isInteractable);
        }
    }
}
