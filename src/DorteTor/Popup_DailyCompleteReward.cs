/*
 * Previews the all-daily-complete reward. It looks up the daily mission row by index and fills a
 * reward slot for each reward with a positive count. On OK it runs the optional callback and then
 * closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
    public class Popup_DailyCompleteReward : PopupViewController
    {
        [SerializeField]
        private DailyCompleteRewardListUnit[] rewardList;

        /// <summary>
        /// 확인
        /// </summary>
        private Action m_didOk;

        public void Open(int _missionIndex, Action _didOk = null)
        {
            m_didOk = _didOk;

            for (int i=0; i< rewardList.Length; i++)
            {                       
                rewardList[i].SetActive(false);
            }

            tb_MissionDaily tb = TableData.Instance.GetMissionDaily(_missionIndex);

            // Slot i shows reward column i, so a zero count leaves that slot hidden; rewardList
            // needs at least as many entries as RewardCount.
            for (int i= 0; i< tb.RewardCount.Length; i++)
            {
                if(0 < tb.RewardCount[i])
                {
                    rewardList[i].SetData(i, tb);
                }
            }

            Show();
        }

        #region [Button Event] On Click
        public void OnBtnOk()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }
        #endregion
    }
}
