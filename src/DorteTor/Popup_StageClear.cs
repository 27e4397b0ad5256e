/*
 * Stage clear popup. Open plays a jingle, sets the text, keeps the callback and shows itself. OK,
 * the back key and the auto-play timer all close it through OnBtnOk.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Service;
using BaseFrame;

namespace DorteTor
{
    public class Popup_StageClear : PopupViewController
    {
        [SerializeField]
        private Text textExplain;
        [SerializeField]
        private Animator ani;

        private Action m_didOk;

        public override void OnBackKey()
        {
            OnBtnOk();
        }

        /// <summary>
        /// In auto play the popup closes itself after a global delay. The stored callback is
        /// invoked once when the popup closes.
        /// </summary>
        public void Open(Action _didOk = null)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.Jingle_Levelup_Player);
            textExplain.text = BF_Singleton<BF_Localization>.Instance.GetText("InGame_StageClear_Text", eTextCategory.InGame);
            m_didOk = _didOk;

            if (BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay())
            {
                // The delay comes from a global value; Invoke finds OnBtnOkForAuto by name.
                Invoke("OnBtnOkForAuto", BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(BF_Enum.eGlobal.AUTO_LEVEL_UP_CLOSE_TIME));
            }


            Show(null);
        }

        private void OnBtnOkForAuto()
        {
            OnBtnOk();
        }

        public void OnBtnOk()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
            // The callback is cleared before it runs, so a second OnBtnOk (from the timer and a
            // tap) does not run it again.
            Action didOk = m_didOk;
            m_didOk = null;
            didOk.CallSafe();
        }

    }
}
