/*
 * Shows a shared popup in one of three button layouts and reports the choice both through
 * callbacks and through WaitForRun's return value, 0 for OK and 1 for cancel. Every Open overload
 * funnels into the shared Open, which sets the text and button visibility and then shows the view.
 * BtnOk, BtnCancel and OnBackKey close it by popping it from navigation, and they clear the custom
 * OK label so the next Open falls back to the localized default.
 */
using System;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class BasePopup : PopupViewController
    {
        [SerializeField]
        Button btnBlindCancel;
        [SerializeField]
        Button btnBlindOk;
        [SerializeField]
        Text textTitle;
        [SerializeField]
        Text textInfo;
        [SerializeField]
        Text textInfoCenter;
        [SerializeField]
        Text textOk;
        [SerializeField]
        Button btnCancel;
        [SerializeField]
        Button btnOk;

        ePopupType popupType;
        private System.Action _didOk = null;
        private System.Action _didCancel = null;

        string strTextOk;

        /// <summary>
        /// While true, OnBackKey does nothing; the shared Open sets it again on every call.
        /// </summary>
        bool isLockBackKey = false;

        public override void OnBackKey()
        {
            if (!isLockBackKey)
            {
                // ButtonType0 has no cancel button, so the back key counts as OK there and as
                // cancel in every other layout.
                if (popupType == ePopupType.ButtonType0)
                    BtnOk();
                else
                    BtnCancel();
            }
        }

        public void Open(ePopupType type, string info, string title, string _textOk, System.Action didOk = null, bool isLockBackKey = false)
        {
            // Stored first because the shared Open uses strTextOk only when it is not empty,
            // otherwise the localized Common_Ok text.
            strTextOk = _textOk;
            Open(type, info, title, didOk, isLockBackKey);
        }


        /// <summary>
        /// Only this overload sets a cancel callback; the others keep the previous one until BtnOk
        /// or BtnCancel clears it.
        /// </summary>
        public void Open2did(ePopupType _type, string info, string title = "", System.Action didCancel = null, System.Action didOk = null, bool _isLockBackKey = false)
        {
            _didCancel = didCancel;
            Open(_type, info, title, didOk, _isLockBackKey);
        }

        /// <summary>
        /// 공통 팝업.
        /// </summary>
        public void Open(ePopupType _type, string info, string title = "", System.Action didOk = null, bool _isLockBackKey = false)
        {
            popupType = _type;
            isLockBackKey = _isLockBackKey;

            { // update ui
                // All buttons are reset first because the same instance can be reopened with a
                // different layout.
                btnBlindCancel.gameObject.SetActive(false);
                btnBlindOk.gameObject.SetActive(false);

                btnCancel.gameObject.SetActive(true);
                btnOk.gameObject.SetActive(true);

                textInfo.gameObject.SetActive(!(_type == ePopupType.ButtonType0));
                textInfoCenter.gameObject.SetActive(_type == ePopupType.ButtonType0);
            }

            _didOk = didOk;

            // ButtonType0 shows only the blind OK overlay, ButtonType1 the OK button plus a blind
            // OK, and ButtonType2 both buttons plus a blind cancel; the blind buttons stay hidden
            // while the back key is locked, and any other type keeps both buttons with no blind.
            switch ( _type )
            {
                case ePopupType.ButtonType0:
                    btnCancel.gameObject.SetActive(false);
                    btnOk.gameObject.SetActive(false);
                    btnBlindOk.gameObject.SetActive(true);
                    break;

                case ePopupType.ButtonType1:
                    btnCancel.gameObject.SetActive(false);
                    btnBlindOk.gameObject.SetActive(!_isLockBackKey);
                    break;

                case ePopupType.ButtonType2:
                    btnBlindCancel.gameObject.SetActive( !_isLockBackKey);
                    break;
            }

            textInfo.text = info;
            textInfoCenter.text = info;

            if (UnityExtension.IsNullOrEmpty(strTextOk))
                strTextOk = BF_Localization.Instance.GetText("Common_Ok", eTextCategory.Common);

            textOk.text = strTextOk;

            // The parameter object is pooled and is handed back right after Show.
            var parameters = DorteTor.FlowNavigationHelper.SpawnParam();

            Show(parameters);
            DorteTor.FlowNavigationHelper.DespawnParam(parameters);
        }

        public void BtnCancel()
        {
            WaitForRun.SetReturnValue(1);

            // Copied and cleared before it runs, so a callback that reopens the popup through
            // Open2did keeps its new cancel callback.
            var didCancel = _didCancel;
            _didCancel = null;
            didCancel.CallSafe();
            strTextOk = string.Empty;

            DorteTor.FlowNavigationHelper.Pop(this);
        }

        public void BtnOk()
        {
            WaitForRun.SetReturnValue(0);
            _didOk.CallSafe();

            // Also dropped on OK, so a cancel callback cannot carry over to a later Open that sets
            // none.
            _didCancel = null;
            strTextOk = string.Empty;

            DorteTor.FlowNavigationHelper.Pop(this);
        }
    }
}
