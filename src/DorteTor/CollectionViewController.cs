/*
 * Runs the fish book screen, a tabbed view whose third tab is the reward list. Before showing, it
 * prepares all three tab sheets in turn behind a loading indicator. Show reads an optional did_ok
 * callback, subscribes the reward badge to the player's reward count, and opens the reward tab
 * when rewards are waiting. Hide calls that callback, ends the subscription and restores the title
 * and music.
 */
using System.Collections;
using BaseFrame;
using UnityEngine;
using UnityEngine.SceneManagement;
using DorteTor;
using UniRx;
using System;

namespace DorteTor
{
    public class CollectionViewController : TabViewController
    {
        // 보상 탭에 붙여야하는 뱃지
        [SerializeField]
        GameObject notiRewardMark;

        /// <summary>
        /// Subscription to the reward count; it is disposed on Show before subscribing again and on
        /// Hide.
        /// </summary>
        IDisposable notiRewardDispose;

        protected override IEnumerator OnPrepareShow()
        {
            BF_UiManager.Instance.SetLoading(true);
            // Sheets are prepared one after another and each waits for the previous one; this
            // needs at least three tab views.
            yield return StartCoroutine(TabViews[0].sheetView.OnPrepareSheet());
            yield return StartCoroutine(TabViews[1].sheetView.OnPrepareSheet());
            yield return StartCoroutine(TabViews[2].sheetView.OnPrepareSheet());
            BF_UiManager.Instance.SetLoading(false);
        }

        public override void OnForeground(string closedName)
        {
            base.OnForeground(closedName);
            SetUiTitle();
        }

        void SetUiTitle()
        {
            BF_UiManager.Instance.topInfo.SetTopMenuTitle(BF_Localization.Instance.GetText("Common_FishBook", eTextCategory.Common));
        }

        void SetUiSound(bool _onOff)
        {
            // 인게임에서 들어왔으면.
            if (SceneManager.GetActiveScene().name == eScene.InGame.ToString())
            {
                BF_Sound.Instance.JustStopNowBgm();
                if (_onOff)
                    BF_Sound.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
            }
        }

        System.Action m_didOk = null;

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            
            // Optional callback from the parameters, called when the screen is hidden.
            m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);
            TutorialManager.Instance.CheckContentsTutorial(eTutorialAchievementType.FishAquarium);
            SetUiTitle();
            SetUiSound(true);
            // Any earlier subscription is released first so reopening does not leave two
            // subscribers updating the badge.
            SetDisposeSafe();
           
            var playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
            notiRewardDispose = playerViewModel.FishCollectionRewardCount.Subscribe(value =>
            {
                SetNotiRewardMark(value);
            });
            
            // 보상 받을거 있으면 보상보기로
            if(0 < playerViewModel.FishCollectionRewardCount.Value)
                    SetActiveView(2);   // 보상
            else
                    SetActiveView(0);   // 캐치
        }

        public override void Hide()
        {
            SetUiSound(false);
            m_didOk.CallSafe();
            SetDisposeSafe();
            BF_UiManager.Instance.topInfo.SetTopMenuTitle(string.Empty);
            base.Hide();
        }

        void SetDisposeSafe()
        {
            notiRewardDispose.DisposeSafe();
        }

        public void SetNotiRewardMark(int _rewardCount)
        {
            notiRewardMark.SetActive(0 < _rewardCount);
        }
    }
}
