/*
 * Network error popup whose buttons depend on ePopupType. ButtonType0 shows only the full-screen
 * OK blind, and ButtonType1 shows the OK button plus the OK blind unless the back key is locked.
 * ButtonType2 shows both buttons plus the cancel blind unless locked. Open resets all buttons and
 * texts before applying the type, so one instance can be reopened with any type.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using System;

namespace DorteTor
{
    public class Popup_NetworkConnectError : MonoBehaviour
    {
        //BaseButton
        [SerializeField] Button btnBlindCancel;
        [SerializeField] Button btnBlindOk;

        [SerializeField] Text textTitle;
        [SerializeField] Text textInfo;
        [SerializeField] Text textInfoCenter;
        [SerializeField] Text textOk;

        //GeneralButton
        [SerializeField] Button btnCancel;
        [SerializeField] Button btnOk;
        
        ePopupType popupType;
        System.Action _didOk;
        string strTextOk;
        bool isLockBackKey;

        void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }
        
        public void Open(ePopupType _type, string info, string title = "", Action didOk = null, bool _isLockBackKey = false)
        {
            popupType = _type;
            isLockBackKey = _isLockBackKey;

            //Blind 모두 비활성화
            btnBlindCancel.gameObject.SetActive(false); 
            btnBlindOk.gameObject.SetActive(false);

            //버튼 모두 활성화
            btnCancel.gameObject.SetActive(true);
            btnOk.gameObject.SetActive(true);

            //Text 설정
            //Text1
            textInfo.gameObject.SetActive(_type != ePopupType.ButtonType0); //알림팝업 아닐때(버튼타입0 이 아닐때) textInfo 활성화
            textInfoCenter.gameObject.SetActive(_type == ePopupType.ButtonType0); //알림팝업일때(Info문구 중앙정렬 혹은 이미지 등 별도로 쓸때) textInfoCenter 활성화
            
            _didOk = didOk;

            //설정
            switch (_type)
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
                    btnBlindCancel.gameObject.SetActive(!_isLockBackKey);
                    break;
            }

                textInfo.text = info;
                textInfoCenter.text = info;

            // Both close handlers clear strTextOk, so each Open after a close reloads the
            // localized Common_Ok label.
            if (strTextOk.IsNullOrEmpty())
            {
                strTextOk = BF_Singleton<BF_Localization>.Instance.GetText("Common_Ok", eTextCategory.Common);    
            }

            textOk.text = strTextOk;

            //팝업활성화
            SetActive(true);
        }
        
        /// <summary>
        /// Closes without running the OK callback.
        /// </summary>
        public void BtnCancel()
        {
            SetActive(false);
            strTextOk = string.Empty;
        }

        /// <summary>
        /// Hiding before the callback means a callback that reopens this popup leaves it visible.
        /// </summary>
        public void BtnOk()
        {
            SetActive(false);
            _didOk.CallSafe();
            strTextOk = string.Empty;
        }        
    }
}
