/*
 * Shows the selected partner's name, level and experience, plus the full buff list, while this
 * view is open. Show resolves the partner view model, fills the info and sets up the buff list;
 * Hide releases the buff list. Level and experience come from view-model subscriptions, and the
 * name refreshes when a ChangePartnerMessage arrives; all three subscriptions are held in
 * DisposableManager under this instance. The rename button checks the partner's level against a
 * table requirement. It then either shows an error or opens a name input, sends the entered name
 * to the server and refills the info on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;
using UnityEngine.Purchasing;
using UniRx;

namespace DorteTor
{
    public class PartnerInfoViewController : ViewController
    {
        [Header("Partner PlayerInfo")]
        /// <summary>
        /// 파트너 이름
        /// </summary>
        [SerializeField] private Text _partnerNameText;
        /// <summary>
        /// 파트너 레벨
        /// </summary>
        [SerializeField] private Text _partnerLevelText;
        /// <summary>
        /// 파트너 경험치 게이지
        /// </summary>
        [SerializeField] private Image _partnerExpGauge;
        /// <summary>
        /// 파트너 경험치
        /// </summary>
        [SerializeField] private Text _partnerExpText;
        /// <summary>
        /// 파트너 이름변경 버튼
        /// </summary>
        [SerializeField] private Button _partnerRenameBtn;

        [Header("Partner PlayerBuff")]
        [SerializeField] private AllBuffListViewController _allBuffListVc;

        /// <summary>
        /// Set in Show and used by the rename path, which therefore relies on Show having run.
        /// </summary>
        private PartnerViewModel _partnerVm;

        private void Awake()
        {
            _partnerRenameBtn.onClick.AddListener(ButtonPopupReName);
        }
        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

            SetPartnerInfo();
            _allBuffListVc.Setup();
        }

        public override void Hide()
        {
            base.Hide();

            _allBuffListVc.Release();
        }

        private void SetPartnerInfo()
        {
            var nickname = _partnerVm.GetPartnerName();
            // An empty or missing nickname falls back to the localized default name keyed by the
            // partner index.
            if (string.IsNullOrEmpty(nickname))
            {
                string partnerName = BF_Localization.Instance.GetText(string.Format("PartnerName_{0}", _partnerVm.GetSelectedPartner().PartnerIndex), eTextCategory.Partner);
                _partnerNameText.text = partnerName;
            }
            else
            {
                _partnerNameText.text = nickname;
            }
		
            // Clears the earlier subscriptions first, because SetPartnerInfo runs on every Show
            // and after each successful rename; without this, the handlers would pile up.
            DisposableManager.Dispose(this);
            DisposableManager.Add(this, _partnerVm.SelectedPartnerExp.Subscribe(x => 
            {
                // The experience value is a percentage: 42.5 shows 42.5% and fills the gauge to
                // 0.425.
                _partnerExpText.text = string.Format("{0:f1}%", x);
                _partnerExpGauge.fillAmount = (float)x * 0.01f;
            }));

            DisposableManager.Add(this, _partnerVm.SelectedPartnerLevel.Subscribe(x => 
            {
                _partnerLevelText.text = "Lv " + x;
            }));

            // Keeps the name in step when the selected partner changes while this view is open.
            DisposableManager.Add(this, MessageBroker.Default.Receive<Partner3DObjectViewController.ChangePartnerMessage>().Subscribe(_ =>
            {
                // Like the first fill, an empty nickname falls back to the localized default name.
                var changedName = _partnerVm.GetPartnerName();
                _partnerNameText.text = string.IsNullOrEmpty(changedName)
                    ? _partnerVm.GetPartnerName(_partnerVm.GetSelectedPartner().PartnerIndex)
                    : changedName;
            }));
        }

        public void ButtonPopupReName()
        {
            // Looks up the table row for the selected partner index and 1; its PartnerLvCond is
            // the lowest level at which renaming is allowed.
            tb_PartnerInfo partnerNameData = tb_PartnerInfo.Manager.GetPartnerInfoTypeData(_partnerVm.GetSelectedPartner().PartnerIndex, 1);

            // Below that level, an error popup shows the required level in its text; at or above
            // it, the input popup opens.
            if (_partnerVm.GetSelectedPartner().Level < partnerNameData.PartnerLvCond)
            {
                var text = string.Format(BF_Localization.Instance.GetText("Partner_Name_Change_Error", eTextCategory.Partner), partnerNameData.PartnerLvCond);
                BF_PopupManager.Open(ePopupType.ButtonType1, text);
            }
            else
            {
                var popup = FlowNavigationHelper.PushPopup<Popup_InputPartnerName>(ePopupUi.Popup_InputPartnerName);
                popup.Open(nickname =>
                {
                    // The partner index is read when the name is submitted, not when the popup
                    // opened.
                    StartCoroutine(DespawnPopupInputPartnerName(nickname, _partnerVm.GetSelectedPartner().PartnerIndex));
                });
            }
        }

        IEnumerator DespawnPopupInputPartnerName(string nickname, int partnerIndex)
        {
            // Logs a try event, built from the event name and the partner index, before the
            // request is sent.
            var strEvent = string.Format("{0} {1}", eFacebookEventParam.Partner_NickName_Edit.ToString(), partnerIndex);
            PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, strEvent, "Try");

            var waitFor = _partnerVm.RequestChangeName(nickname, partnerIndex);
            yield return waitFor;

            // The info is refilled only when the request succeeds; on failure the old name stays
            // on screen.
            if (waitFor.IsSuccess())
            {
                SetPartnerInfo();
            }
        }


    }
}
