/*
 * Popup that runs the optional callback and closes when OK is pressed. The back key cannot close
 * it.
 */
using System;
using BaseFrame;

namespace DorteTor
{
    public class Popup_LandingReward_Effect : PopupViewController
    {
        private Action m_didOk;

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);
        }

        public void OnBtnOk()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }

        public override bool IsCloseableAsBackKey()
        {
            // Returning false keeps the back key from closing this popup, so only OK closes it.
            return false;
        }
    }
}
