/*
 * Asks for the player's nickname in one of two modes, chosen by Open's flag. First-time entry
 * shows only an OK button. Changing an existing name shows close and change buttons and an item
 * cost. OnBtnOk checks the text with IsApplyInputNickName and only then passes it to the callback
 * and closes. A failed check opens an error popup and leaves this one open.
 */
using System;
using System.Linq;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_InputNickName : PopupViewController
    {
        [SerializeField]
        private Text txtGuide;
        [SerializeField]
        private InputField input;
        [SerializeField]
        private Button btnBlindClose;
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Button btnOk;
        [SerializeField]
        private AtlasImage iconCost = default;
        [SerializeField]
        private Text txtCost = default;
        [SerializeField]
        private Color costColor = default;
        [SerializeField]
        private Button btnChange = default;

        private Action<string> _didOk;
        /// <summary>
        /// Set by Open, and returned by IsCloseableAsBackKey to decide whether the back key may
        /// close the popup.
        /// </summary>
        private bool _isActiveCancel;

        public void Open(bool isActiveCancel, Action<string> did = null)
        {
            _isActiveCancel = isActiveCancel;
            btnBlindClose.interactable = isActiveCancel;
            btnClose.gameObject.SetActive(isActiveCancel);
            // The two modes show opposite buttons: OK only when cancelling is not allowed, Close
            // and Change only when it is.
            btnOk.gameObject.SetActive(!isActiveCancel);
            btnChange.gameObject.SetActive(isActiveCancel);

            string guideFormat = BF_Localization.Instance.GetText("Popup_InputNickName_Guide", eTextCategory.Popup);
            txtGuide.text = string.Format(guideFormat, BF_Define.PLAYER_NAME_MIN_CHAR, BF_Define.PLAYER_NAME_MAX_CHAR);
            if (isActiveCancel)
            {
                // Single throws unless exactly one row has Index 16. That row's Field1 is used as
                // the cost item type and Field2 as the required count.
                var record = tb_Definedvalue.Objects.Single(x => x.Index == 16); //닉네임 변경권 아이템 인덱스
                var cost_itemType = record.Field1;
                var cost_count = record.Field2;
                var count = GameIoc.PlayerViewModel.GetConsumeItemCount(cost_itemType);

                // Example: with Field2 equal to 1 and 0 held, enough is false, so the cost turns
                // red and the change button is disabled.
                var enough = cost_count <= count;

                iconCost.spriteName = ResourceHelper.ItemSpriteName(cost_itemType);
                txtCost.text = cost_count.ToString();
                txtCost.color = enough ? costColor : Color.red;
                btnChange.interactable = enough;
            }

            _didOk = did;
            // Change mode pre-fills the current nickname, while first-time entry starts empty.
            input.text = isActiveCancel ? BF_DataManager.Instance.playerData.nickName : string.Empty;
            Show();
        }

        public override bool IsCloseableAsBackKey()
        {
            return _isActiveCancel;
        }

        public void OnBtnOk()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            if (IsApplyInputNickName() == false)
            {
                return;
            }
            _didOk?.Invoke(input.text);
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        private bool IsApplyInputNickName()
        {
            string errorDescText = string.Empty;
            // Checks run in order and only the first failing one sets a message. For example, a
            // name shorter than PLAYER_NAME_MIN_CHAR reports too short and skips the character
            // checks. Length counts UTF-16 code units.
            if (input.text.Length < BF_Define.PLAYER_NAME_MIN_CHAR)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorTooShort", eTextCategory.Popup);
                errorDescText = string.Format(errorDescText, BF_Define.PLAYER_NAME_MIN_CHAR);
            }
            else if (input.text.Length > BF_Define.PLAYER_NAME_MAX_CHAR)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorTooLong", eTextCategory.Popup);
                errorDescText = string.Format(errorDescText, BF_Define.PLAYER_NAME_MAX_CHAR);
            }
            else if(BF_Util.CheckHangul(input.text) == false)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorNotAllowWord", eTextCategory.Popup);
            }
            else if(BF_Util.ExistSpecialChar(input.text) == true)
            {
                errorDescText = BF_Localization.Instance.GetText("Popup_InputNickName_ErrorNotAllowWord", eTextCategory.Popup);
            }

            // An empty message means every check passed. Otherwise the error popup opens and
            // OnBtnOk returns without closing this popup.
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
