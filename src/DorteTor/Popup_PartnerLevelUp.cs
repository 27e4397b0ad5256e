/*
 * Announces that the selected partner leveled up, showing its icon, new level and an explanation,
 * then hands over to Popup_PartnerLevelUpNoti. Open also flags a new supply box. OK, the back key
 * or auto play pops this popup and pushes the dialogue popup with the same did_ok callback, which
 * that popup runs when it closes.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Popup_PartnerLevelUp : PopupViewController
    {
        [SerializeField]
        private RawImage iconPartner;
        [SerializeField]
        private Text textNowLevel;
        [SerializeField]
        private Text textExplain;
        [SerializeField]
        private Animator ani;

        private System.Action m_didOk;
        private int oldLevel;
        private int nowlevel;

        public Popup_PartnerLevelUp()
        {
        }

        public override void OnBackKey()
        {
            OnBtnOk();
        }

        public void Open(System.Action _didOk = null)
        {
            BF_Sound.Instance.PlayEffect(BF_Enum.eSound.Jingle_Levelup_Player);
            var partner = GameIoc.PartnerViewModel.GetSelectedPartner();
            iconPartner.texture = ResourceHelper.GetPartnerTexture(BF_Enum.ePartnerTexture.PartnerSmall, partner.PartnerIndex);

            nowlevel = partner.Level;
            // Opening this popup marks a supply box as new.
            GameIoc.SupplyBoxViewModel.IsNewSupplyBox.Value = true;
            textNowLevel.text = nowlevel.ToString();
            textExplain.text = BF_Localization.Instance.GetText("Partner_LevelUp_Text", eTextCategory.Partner);
            m_didOk = _didOk;

            if (BF_DataManager.Instance.CheckAutoPlay())
            {
                Invoke("OnBtnOkForAuto", BF_App.Instance.GetGlobal(BF_Enum.eGlobal.AUTO_LEVEL_UP_CLOSE_TIME));
            }

            Show();
        }

        private void OnBtnOkForAuto()
        {
            OnBtnOk();
        }

        public void OnBtnOk()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            // Popped before the push, and the caller's callback is passed on rather than run here.
            FlowNavigationHelper.Pop(this);

            var param = FlowNavigationHelper.SpawnParam();
            param["did_ok"] = m_didOk;
            var pop = FlowNavigationHelper.PushPopup<Popup_PartnerLevelUpNoti>(ePopupUi.Popup_PartnerLevelUpNoti, param);
        }
    }
}
