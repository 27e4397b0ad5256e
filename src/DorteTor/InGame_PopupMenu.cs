/*
 * Each button pops this popup off the navigation stack, then hands the chosen action to the
 * in-game UI it received in Show, so Show must run before any button.
 */
using BaseFrame;

namespace DorteTor
{
    /// <summary>
    /// 인게임 메뉴: 인벤토리, 수족관, 파트너로 가거나 로비로 나간다. 수족관, 파트너에서 돌아오면 메뉴가 다시 열린다.
    /// </summary>
    public class InGame_PopupMenu : PopupViewController
    {
        private FF_InGame_Ui inGameUi;

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            // The button handlers below all call into this reference, so a missing "ingame_ui"
            // parameter leaves them without a target.
            inGameUi = parameters.GetValue<FF_InGame_Ui>("ingame_ui", true);
        }

        public void OnBtnInventory()
        {
            // Popping first removes the menu before the next screen or popup is opened.
            FlowNavigationHelper.Pop(this);
            inGameUi.OpenPopupInventory();
        }

        public void OnBtnFishTank()
        {
            FlowNavigationHelper.Pop(this);
            inGameUi.GoFishTank(true);
        }

        public void OnBtnPartner()
        {
            FlowNavigationHelper.Pop(this);
            inGameUi.GoPartner(true);
        }

        public void OnBtnLobby()
        {
            FlowNavigationHelper.Pop(this);
            inGameUi.StopGame(true);
        }

        public void OnBtnClose()
        {
            // Only Close plays the button sound itself.
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }
    }
}
