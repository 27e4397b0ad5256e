/*
 * Drives the partner room screen: it plays the selected partner's theme music, shows the 3D
 * partner with the info and main-menu sub-views, and switches a full-view mode that hides that UI
 * in favor of free viewing and a share button. Child views and buttons broadcast
 * ActivePartnerMainInteraction messages through the UniRx MessageBroker. This class receives them
 * and copies each flag onto the 3D view, the sub-views and the full-view button, so popups opening
 * over the room hide it and the back key can restore it. The current full-view state is read back
 * from the active state of _partnerFullViewOnImg rather than kept in a field.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using BaseFrame;

namespace DorteTor
{
    public class PartnerViewController : ViewController
    {
        #region Variables

        [SerializeField]
        private FishBownGroup _fishBowlBind = null;
        [System.Serializable]
        private class FishBownGroup
        {
            public Button Open;
        }

        [SerializeField]
        private Partner3DObjectViewController _partner3dObjVc = null;
        [SerializeField]
        private PartnerInfoViewController _partnerInfoVc = null;
        [SerializeField]
        private PartnerMainmenuViewController _partnerMainmenuVc = null;

        [SerializeField]
        private Button _partnerFullViewBtn = null;
        [SerializeField]
        private Image _partnerFullViewOnImg = null;
        [SerializeField]
        private Image _partnerFullViewOffImg = null;
        [SerializeField]
        private Button _partnerShareBtn = null;
        [SerializeField]
        private GameObject _partnerFreeViewObj = null;

        [SerializeField]
        private GameObject _subTip = null;

        #endregion

        #region Awake & Init
        private void Awake()
        {
            // Subscribed once in Awake; the handlers run for every message of these types
            // published anywhere, not only for ones sent by this screen's own children.
            MessageBroker.Default.Receive<ActivePartnerMainInteraction>().Subscribe((ActivePartnerMainInteraction msg) => { ActivePartnerMainInteractionMethod(msg); });
            MessageBroker.Default.Receive<RefreshPartnerInfo>().Subscribe((RefreshPartnerInfo msg) => { RefreshPartnerInfo(); });

            _partnerFullViewBtn.onClick.AddListener(ButtonPullView);
            _partnerShareBtn.onClick.AddListener(ButtonShare);

            _fishBowlBind.Open.onClick.AddListener(OnClickFishBowl);

        }
        #endregion

        public override void OnForeground(string closedName)
        {
            base.OnForeground(closedName);
            SetUiTitle();
        }

        private void SetUiTitle()
        {
            // 우측 상단 타이틀 변경
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(BF_Singleton<BF_Localization>.Instance.GetText("Common_Partner", eTextCategory.Common));
        }

        #region Show & Hide
        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(2);
            SetUiTitle();

            BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
            // The current track is stopped first, then a track name is built from the selected
            // partner's index, e.g. index 3 gives BGM_Theme_3.
            BF_Singleton<BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
            _partner3dObjVc.Show();
            // This also shows the info and main-menu sub-views, and showing the main menu reruns
            // its new-mark checks.
            SetPartnerRoomView(true);

            SetFullViewObj(true);
            // Every Show starts outside full view: on image hidden, off image shown, and the
            // free-view object and share button hidden.
            _partnerFullViewOnImg.gameObject.SetActive(false);
            _partnerFullViewOffImg.gameObject.SetActive(true);
            _partnerFreeViewObj.SetActive(false);
            _partnerShareBtn.gameObject.SetActive(false);
        }

        public override void OnBackKey()
        {
            // The back key unwinds one layer at a time. It leaves full view first. Next, it closes
            // the partner option state by restoring the room with everything but the option
            // enabled. Only after that does it leave the screen.
            if (_partnerFullViewOnImg.gameObject.activeSelf)
            {
                ButtonPullView();

            }
            else if (_partner3dObjVc.PartnerOptionObj)
            {
                MessageBroker.Default.Publish(new ActivePartnerMainInteraction() { isPartnerClick = true, isMainmenu = true, isPartnerbowl = true, isPartnerOtion = false, isPullView = true, isInfo = true });
                _partner3dObjVc.SetNpcAniValue(BF_Enum.eNpcAniValue.stand_basic_loop);

            }

            else
            {
                base.OnBackKey();
            }
        }
        public override void Hide()
        {
            // Cleared so the option state does not carry into the next visit, where OnBackKey
            // would otherwise take its second branch.
            _partner3dObjVc.PartnerOptionObj = false;
            BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);
            base.Hide();
        }
        #endregion
        #region Function.
        public void SetPartnerRoomView(bool isActive)
        {
            if (isActive)
            {
                _partner3dObjVc.PartnerBowlObj = isActive;
                _partner3dObjVc.IsPartnerRandomAni = isActive;
                _partnerInfoVc.Show();
                _partnerMainmenuVc.Show();

            }
            else
            {
                _partner3dObjVc.PartnerBowlObj = isActive;
                _partner3dObjVc.IsPartnerRandomAni = isActive;
                _partnerInfoVc.Hide();
                _partnerMainmenuVc.Hide();

            }

        }
        public void SetPartnerMainView(bool IsMainActive, bool IsInfoActive)
        {
            // The sub tip follows the main menu's visibility.
            _subTip.SetActive(IsMainActive);

            if (IsMainActive)
            {
                _partnerMainmenuVc.Show();

            }
            else
            {
                _partnerMainmenuVc.Hide();

            }

            if (IsInfoActive)
            {
                _partnerInfoVc.Show();
            }
            else
            {
                _partnerInfoVc.Hide();
            }
        }

        public void SetFullViewObj(bool isActive)
        {
            _partnerFullViewBtn.gameObject.SetActive(isActive);
        }
        #endregion
        #region Button Envet
        private void ButtonPullView()
        {
            // Toggles the on image, and every following line reads the already-toggled state. From
            // normal view, one press shows the on image, hides the off image, sub tip, room view
            // and top info, and shows the share button and free-view object; a second press
            // reverses each of these.
            _partnerFullViewOnImg.gameObject.SetActive(!_partnerFullViewOnImg.IsActive());
            _partnerFullViewOffImg.gameObject.SetActive(!_partnerFullViewOnImg.IsActive());
            _subTip.SetActive(!_partnerFullViewOnImg.IsActive());

            _partnerShareBtn.gameObject.SetActive(_partnerFullViewOnImg.IsActive());

            SetPartnerRoomView(!_partnerFullViewOnImg.IsActive());
            _partnerFreeViewObj.SetActive(_partnerFullViewOnImg.IsActive());
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetActive(!_partnerFullViewOnImg.IsActive());
        }

        private void ButtonShare()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            // 파트너룸 타입(1)


            BF_Singleton_MonoBehaviour<BF_App>.Instance.ActiveShare(1);
        }
        #endregion
        #region NotifyReceiver method.

        private void ActivePartnerMainInteractionMethod(ActivePartnerMainInteraction msg)
        {
            // Random animation follows the partner click flag, so messages that disable clicking
            // also stop the idle animation.
            _partner3dObjVc.PartnerClickBtn = msg.isPartnerClick;
            _partner3dObjVc.IsPartnerRandomAni = msg.isPartnerClick;
            _partner3dObjVc.PartnerOptionObj = msg.isPartnerOtion;
            _partner3dObjVc.PartnerBowlObj = msg.isPartnerbowl;
            SetPartnerMainView(msg.isMainmenu, msg.isInfo);
            SetFullViewObj(msg.isPullView);

        }

        private void RefreshPartnerInfo()
        {
            // Refreshes by calling Show on the info view again rather than through a separate
            // update method.
            _partnerInfoVc.Show();
        }

        #endregion

        #region

        private void OnClickFishBowl()
        {
            // Hides the room controls the same way the main-menu buttons do, switches the partner
            // to the fishbowl-look animation, then opens the fishbowl popup.
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction() { isPartnerClick = false, isMainmenu = false, isPartnerbowl = false, isPartnerOtion = false, isPullView = false, isInfo = false });
            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage() { AniValue = BF_Enum.eNpcAniValue.fishbowl_look });
            FlowNavigationHelper.PushPopup<Partner_PopupFishBowl>(ePopupUi.Popup_PartnerFishBowl);
        }

        #endregion
    }
}
