/*
 * Three-tab mission popup. Show reads the starting tab and a stage tab index from the parameters,
 * hands this popup to the stage, daily and achievement panels, then runs SetData. SetData swaps
 * the tab buttons, hides every panel and shows the selected one. Tab buttons go through
 * OnBtnMissionType, which reruns SetData. Refresh only redraws the reward marks, for callers that
 * change mission state without switching tabs.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

namespace BaseFrame
{
    public class Popup_Mission : IBaseUi
    {
        [SerializeField]
        private MissionStageObj missionStageObj;
        [SerializeField]
        public MissionDailyObj missionDailyObj;
        [SerializeField]
        private MissionAchieveObj missionAchieveObj;
        [SerializeField]
        private Image[] rewardMark;

        [HideInInspector]
        public int selectMissionType = 0;
        [HideInInspector]
        public int selectStageMissionTabIndex = 0;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            // Both values are stored before any panel's Init is handed this popup.
            selectMissionType = parameters.GetValue<int>("mission_type");
            selectStageMissionTabIndex = parameters.GetValue<int>("stage_index");
            missionStageObj.Init(this);
            missionDailyObj.Init(this);
            missionAchieveObj.Init(this);
            SetData();
        }

        private void SetData()
        {
            // Tab buttons are looked up by name, so the prefab must hold Button_Tab_off_0..2 and
            // Button_Tab_on_0..2. For example, with type 1 only Button_Tab_on_1 and the off
            // buttons 0 and 2 stay visible.
            for (int i = 0; i < 3; i++)
            {
                if (selectMissionType == i)
                {
                    Buttons["Button_Tab_off_" + i].gameObject.SetActive(false);
                    Buttons["Button_Tab_on_" + i].gameObject.SetActive(true);
                }
                else
                {
                    Buttons["Button_Tab_off_" + i].gameObject.SetActive(true);
                    Buttons["Button_Tab_on_" + i].gameObject.SetActive(false);
                }
            }

            // Every panel is hidden first so only the selected one ends up showing. A type outside
            // 0..2 leaves all panels hidden.
            missionStageObj.SetActive(false);
            missionDailyObj.SetActive(false);
            missionAchieveObj.SetActive(false);

            switch (selectMissionType)
            {
                case 0:
                    missionStageObj.ShowMission();
                    break;
                case 1:
                    missionDailyObj.ShowMission();
                    break;
                case 2:
                    missionAchieveObj.ShowMission();
                    break;
            }

            SetNewMark();
        }

        private void SetNewMark()
        {
            rewardMark[0].gameObject.SetActive(missionStageObj.ExistRewardMission());
            rewardMark[1].gameObject.SetActive(missionDailyObj.ExistRewardMission());
            rewardMark[2].gameObject.SetActive(missionAchieveObj.ExistRewardMission());
        }

        public void Refresh()
        {
            SetNewMark();
        }

        public void OnBtnMissionType(int _missionType)
        {
            // Reselecting the current tab does nothing, so no sound plays and the panel is not
            // rebuilt.
            if (selectMissionType == _missionType) return;
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tab);
            selectMissionType = _missionType;
            SetData();
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }
    }
}
