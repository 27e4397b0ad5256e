/*
 * Shows the partner room's main menu: three buttons that open the partner change, status and
 * inventory popups, and two new marks that follow observable flags on the shared partner view
 * model. Button listeners are bound once in Awake. Each Show rebuilds the view-model subscriptions
 * and asks the view model to recheck for new items and new partners, which feeds fresh values into
 * the marks. Every button first broadcasts an interaction message that hides most of the
 * surrounding room controls, then pushes its popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using BaseFrame;

namespace DorteTor
{
    public class PartnerMainmenuViewController : ViewController
    {
        #region Variables

        //ButtonViewObj
        [Header("Partner MainMenu Button")]
        [SerializeField]
        private Button _changePartnerBtn;
        [SerializeField]
        private Button _statusBtn;
        [SerializeField]
        private Button _inventoryBtn;

        [Header("New Mark")]
        [SerializeField]
        private GameObject _changeNewMark;
        [SerializeField]
        private GameObject _invenNewMark;


        //ViewModel
        private PartnerViewModel _partnerVm = null;
        /// <summary>
        /// Kept so the next Init can dispose the previous subscription before making a new one;
        /// without this, every Show would add another live subscription to the same flag.
        /// </summary>
        private IDisposable _partnerInvenDispose = null;
        private IDisposable _partnerChangeDispose = null;

        #endregion

        #region Awake & Init
        private void Awake()
        {
            _changePartnerBtn.onClick.AddListener(ButtonShowPartnerChange);
            _statusBtn.onClick.AddListener(ButtonShowStatus);
            _inventoryBtn.onClick.AddListener(ButtonShowInventory);
        }

        #endregion

        #region Show & Hide
        public override void Show(Parameters parameters = null)
        {
            base.Show(parameters);
            Init();
        }

        private void Init()
        {
            _partnerInvenDispose.DisposeSafe();
            _partnerChangeDispose.DisposeSafe();

            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

            _partnerInvenDispose = _partnerVm.InventoryNewIcon.Subscribe(value =>
            {
                _invenNewMark.SetActive(value);
            }).AddTo(this);

            _partnerChangeDispose = _partnerVm.PartnerChangeNewIcon.Subscribe(value =>
            {
                _changeNewMark.SetActive(value);
            }).AddTo(this);

            // Called after the subscriptions exist, so any flag change these checks cause reaches
            // the marks.
            _partnerVm.CheckNewItemInBag();
            _partnerVm.CheckNewPartner();
        }
        #endregion
        #region Button event.

        public void ButtonShowPartnerChange()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction() { isPartnerClick = false, isMainmenu = false, isPartnerbowl = false, isPartnerOtion = false, isPullView = false, isInfo = false });
            FlowNavigationHelper.PushPopup<Partner_PopupChange>(ePopupUi.Popup_PartnerChange);
        }

        public void ButtonShowStatus()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction() { isPartnerClick = false, isMainmenu = false, isPartnerbowl = false, isPartnerOtion = false, isPullView = false, isInfo = false });
            FlowNavigationHelper.PushPopup<Partner_PopupStatus>(ePopupUi.Popup_PartnerStatus);
        }

        public void ButtonShowInventory()
        {
            // Unlike the other two buttons, isInfo is true here, so the partner info panel stays
            // visible beside the inventory popup.
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction() { isPartnerClick = false, isMainmenu = false, isPartnerbowl = false, isPartnerOtion = false, isPullView = false, isInfo = true });
            FlowNavigationHelper.PushPopup<Partner_PopupInventory>(ePopupUi.Popup_PartnerInventory);
        }
        #endregion
    }
}
