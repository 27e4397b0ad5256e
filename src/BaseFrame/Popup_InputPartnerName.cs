/*
 * Asks for a name for the selected partner and returns it through Open's callback. The name must
 * pass the same checks used for nicknames, with the partner length limits. Open shows a coral cost
 * taken from defined value 1. It enables OK according to the partner's NameCheck flag and the
 * player's coral.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_InputPartnerName : PopupViewController
    {
        public InputField input;
        public Button BtnOk;
        public Text textCost;
        public Text textOk;
        public Text guideText;

        /// <summary>
        /// Read from Field2 of defined value 1 on each Open, and compared with GetCoral to decide
        /// whether OK is enabled.
        /// </summary>
        private int cost;
        private System.Action<string> didOk;

        public void Open(System.Action<string> _did = null)
        {
            cost = TableData.Instance.GetDefinedvalue(1).Field2;
            textCost.text = cost.ToString();

            guideText.text = string.Format(BF_Localization.Instance.GetText("Popup_InputPartnerName_Guide", eTextCategory.Popup), BF_Define.PARTNER_NAME_MIN_CHAR, BF_Define.PARTNER_NAME_MAX_CHAR);
            var partnerinfo = GameIoc.PartnerViewModel.GetSelectedPartner();
            // When NameCheck is false, OK is enabled and the displayed cost is 0. The cost field
            // keeps the table value but is not compared in this case.
            if (partnerinfo.NameCheck == false)
            {
                textOk.color = Color.white;
                BtnOk.interactable = true;
                textCost.text = 0.ToString();
            }
            else if (GameIoc.PlayerViewModel.GetCoral() < cost)
            {
                textOk.color = Color.gray;
                BtnOk.interactable = false;
            }
            else
            {
                textOk.color = Color.white;
                BtnOk.interactable = true;
            }

            didOk = _did;
            // The input is cleared on every open, so no earlier name carries over.
            input.text = string.Empty;
            Show();
        }

        public void OnBtnOk()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            if (IsApplyInputNickName() == false)
            {
                return;
            }
            didOk?.Invoke(input.text);
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnClose()
        {
            input.text = string.Empty;
            FlowNavigationHelper.Pop(this);
        }

        private bool IsApplyInputNickName()
        {
            string errorDescText = string.Empty;
            // Uses the nickname error texts with the PARTNER_NAME limits, and the first failing
            // check decides the message.
            if (input.text.Length < BF_Define.PARTNER_NAME_MIN_CHAR)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorTooShort", eTextCategory.Popup);
                errorDescText = string.Format(errorDescText, BF_Define.PARTNER_NAME_MIN_CHAR);
            }
            else if (input.text.Length > BF_Define.PARTNER_NAME_MAX_CHAR)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorTooLong", eTextCategory.Popup);
                errorDescText = string.Format(errorDescText, BF_Define.PARTNER_NAME_MAX_CHAR);
            }
            else if (BF_Util.CheckHangul(input.text) == false)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorNotAllowWord", eTextCategory.Popup);
            }
            else if (BF_Util.ExistSpecialChar(input.text) == true)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorNotAllowWord", eTextCategory.Popup);
            }

            // Returns true only when no check failed. Otherwise it shows the error popup and
            // OnBtnOk returns without closing.
            if (errorDescText.Equals(string.Empty))
            {
                return true;
            }
            else
            {
                BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType1, errorDescText);
                return false;
            }
        }
    }
}
