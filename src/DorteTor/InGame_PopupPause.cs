/*
 * Pause popup during fishing. Show pauses the in-game sound and sets the time scale to 0, and Hide
 * sets it back to 1. During a tutorial, both steps are skipped while a tutorial chapter popup is
 * open. Continue resumes the sound, runs the callback and closes. Give up asks for confirmation
 * first. In a tutorial it then ends the chapter as not completed. Otherwise it reports the end to
 * the server and stops the game only after the server answers with success. Options hides this
 * popup and passes SetActive as the settings popup's callback, so the pause popup comes back when
 * settings closes.
 */
using System;
using UnityEngine;
using BaseFrame;
using DorteTor.Service;
using DorteTor;

namespace DorteTor
{
    public class InGame_PopupPause : ViewController
    {
        BaseFrame.FF_InGame_Ui inGameUi;
        Action did = null;

        public override void OnBackKey()
        {
            // While the settings popup has hidden this one, the back key does nothing here.
            if (gameObject.activeSelf)
                OnBtnContinue();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            inGameUi = parameters.GetValue<BaseFrame.FF_InGame_Ui>("ingame_ui", true);
            did = parameters.GetValueOrDefault<Action>("did_ok", null, true);

            inGameUi.CheckPauseInGameSound(true);
            gameObject.SetActive(true);

            // 튜토리얼
            if (TutorialManager.Instance.isTutorial)
            {
                var tPop = FlowNavigationHelper.GetPopupViewController<Popup_TutorialChapter>(ePopupUi.Popup_TutorialChapter);

                // The tutorial chapter popup controls the time scale itself while it is open.
                if (tPop == null)
                    Time.timeScale = 0f;
            }else
                Time.timeScale = 0f;
        }

        public void OnBtnGiveup()
        {
            string msg = BF_Singleton<BF_Localization>.Instance.GetText("InGame_Popup_GiveUp", eTextCategory.InGame);

            BF_PopupManager.Open(ePopupType.ButtonType2, msg, string.Empty, CallBackGiveUp, false);
        }

        private void CallBackGiveUp()
        {
            if (TutorialManager.Instance.isTutorial)
            {
                Popup_TutorialChapter tPop = FlowNavigationHelper.GetPopupViewController<Popup_TutorialChapter>(ePopupUi.Popup_TutorialChapter);

                if (tPop != null)
                    FlowNavigationHelper.Pop(tPop);

                TutorialManager.Instance.SetCompleteTutorialChapter(false);
                FlowNavigationHelper.Pop(this);

            }
            else
            {
                // Without a server connection, confirming give up does nothing.
                if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
                {
                    var service = RetryFishingEndService.Spawn();

                    service.Context.stage_idx = inGameUi.tbStage.Index;

                    service.Request(true).OnSuccess((RetryFishingEndService.ResponseContext res) =>
                    {                    

                        // The retry count is reset only for the Stage game type.
                        if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Stage)
                            BF_Singleton<BF_DataManager>.Instance.playerData.SetRetryCount(inGameUi.tbStage.Index, 0);

                        // The game is stopped and the popup closed only inside the success
                        // handler, so a failed request leaves the game paused.
                        inGameUi.StopGame(false);
                        FlowNavigationHelper.Pop(this);

                    });
                }
            }
        }

        public void OnBtnContinue()
        {
            inGameUi.CheckPauseInGameSound(false);
            did.CallSafe();
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            base.Hide();

            // 튜토리얼
            if (TutorialManager.Instance.isTutorial)
            {
                var tPop = FlowNavigationHelper.GetPopupViewController<Popup_TutorialChapter>(ePopupUi.Popup_TutorialChapter);

                if (tPop == null)
                    Time.timeScale = 1f;
            }
            else
                Time.timeScale = 1f;
        }

        public void OnBtnOption()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["ingame_ui"] = inGameUi;
            // The settings popup calls this back to show the pause popup again.
            param["did_ok"] = new Action(SetActive);
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_InGameSettingUi, param);

            gameObject.SetActive(false);
        }

        private void SetActive()
        {
            gameObject.SetActive(true);
        }
    }
}
