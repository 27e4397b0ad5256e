/*
 * Draws one tab of the achievement mission screen and forwards clicks to the owning
 * MissionAchieveObj. Init stores the owner, the group id the tab stands for and a number used for
 * its label key, then calls Refresh. Refresh swaps in the selected button and shows a reward mark
 * when any mission in the group is in Reward status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
    public class AchieveMissionTabListUnit : MonoBehaviour
    {
        private MissionAchieveObj missionAchieveObj;
        [SerializeField]
        private Text[] txtName = null;
        [SerializeField]
        private Button[] buttons = null;
        [SerializeField]
        private Image rewardMark = null;
        [HideInInspector]
        public int repeatInfo;
        private int count;
        private bool isSelected;

        public void Init(MissionAchieveObj _missionAchieveObj, int _repeatInfo, int _count)
        {
            missionAchieveObj = _missionAchieveObj;
            repeatInfo = _repeatInfo;
            count = _count;
            string textTmp = BF_Singleton<BF_Localization>.Instance.GetText("Mission_Tab_Achieve_Detail_" + count, eTextCategory.Mission);
            txtName[0].text = textTmp;
            txtName[1].text = textTmp;
            Refresh();
        }

        public void Refresh()
        {
            // buttons[0] is shown when this tab is not the owner's nowTabIndex and buttons[1] when
            // it is; Init gives both labels the same text, so either state reads the same.
            isSelected = missionAchieveObj.nowTabIndex == repeatInfo;
            buttons[0].gameObject.SetActive(!isSelected);
            buttons[1].gameObject.SetActive(isSelected);

            // Refresh reward mark.
            bool flag = ExistRewardMission();
            rewardMark.gameObject.SetActive(flag);
        }

        public bool ExistRewardMission()
        {
            bool flag = false;
            // Stops at the first mission in Reward status; an empty group returns false and hides
            // the mark.
            List<MissionDataInfo> missionDataInfoList = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionDataInfolistForAchieve(repeatInfo);
            for(int i = 0; i < missionDataInfoList.Count; i++)
            {
                if(missionDataInfoList[i].missionStatus == eMissionStatus.Reward)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        public void OnBtnSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tab);
            missionAchieveObj.OnSelectFromTabSlot(repeatInfo);
        }
    }
}
