/*
 * Popup with Cancel and OK handlers that both remove it through FlowNavigationHelper.Pop; OK first
 * invokes m_didOk, and Open shows the popup without parameters.
 */
using DorteTor;
using System;
using UnityEngine;

namespace BaseFrame
{
    public class Popup_MasterCupResult : PopupViewController
    {
        private Action m_didOk = null;

        public void Open(ePopupType _type, string _info, string _title = "", Action _didOk = null)
        {
            base.Show(null);
        }

        #region OnButtonEvent

        public void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnOk()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }

        #endregion
    }
}
