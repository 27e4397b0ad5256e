/*
 * Builds the daily-mission panel of the mission popup. The panel shows a progress bar and a count
 * of completed daily missions, one slot per daily mission, and a button for the reward given once
 * every daily mission is done. Init loads both mission lists once and must run before ShowMission
 * or Refresh. Each of those recomputes the progress state first and then rebuilds every slot from
 * the stored list. The all-complete button either previews that reward, claims it through the
 * server, or marks it locally; after a claim, both the parent popup and this panel redraw.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;

namespace BaseFrame
{
    public class MissionDailyObj : IBaseUi
    {
        [SerializeField]
        private GameObject content;

        [SerializeField]
        private GameObject m_slotPrefeb;

        [SerializeField]
        private Text TextAllCompleteReward;

        /// <summary>
        /// 확인
        /// </summary>
        private Action m_didOk;

        [HideInInspector]
        public Popup_Mission ui;

        /// <summary>
        /// Slot components created by SetListObj; ClearListChild empties this list together with
        /// the slot objects.
        /// </summary>
        private List<DailyMissionListUnit> dailyMissionListUnitList;
        /// <summary>
        /// The single mission entry whose status tracks the all-daily-complete reward;
        /// SetProgressInfo rewrites its status on every refresh.
        /// </summary>
        private MissionDataInfo allRewardMissionData;

        /// <summary>
        /// Loaded in Init and replaced with a sorted copy by DictionaryToList; its count is the
        /// denominator of the progress bar.
        /// </summary>
        private List<MissionDataInfo> dailyMissionList;

        /// <summary>
        /// Number of daily missions in Complete status, cached by SetProgressInfo and read again by
        /// OnBtnAllCompleteReward to choose between preview and claim.
        /// </summary>
        private int completeCount;


        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        public void Init(Popup_Mission _ui)
        {
            ui = _ui;

            allRewardMissionData = BF_DataManager.Instance.missionData.GetMissionDataInfoForDailyAllCompleteReward();
            dailyMissionList = BF_DataManager.Instance.missionData.GetMissionDataInfolist(eMissionType.Daily);

            // The slot template is hidden so that only the copies made by SetListObj appear; each
            // copy is activated explicitly.
            m_slotPrefeb.SetActive(false);
            dailyMissionListUnitList = new List<DailyMissionListUnit>();

            SetActive(false);
        }

		public void ShowMission()
		{
			Show();

            SetActive(true);
            // Progress is computed before the slots are rebuilt; the re-sort in SetData changes
            // order only, not the counts read here.
            SetProgressInfo();
			SetData();
		}

		private void SetProgressInfo()
        {
            // Example: 5 daily missions with 3 in Complete give completeCount 3, a fill of 0.6 and
            // the text "3 / 5".
            completeCount = dailyMissionList.FindAll(x => x.missionStatus == eMissionStatus.Complete).Count;

            Sprites["bar"].fillAmount = (float)completeCount / dailyMissionList.Count;
            Labels["Text_Progress"].text = string.Format("{0} / {1}", completeCount, dailyMissionList.Count);

            // The button stays clickable until the all-complete reward itself is Complete, so it
            // still opens the reward preview while missions remain unfinished.
            bool isInteractable = true;
            if(allRewardMissionData.missionStatus == eMissionStatus.Complete)
            {
                isInteractable = false;
            }
            Buttons["Button_AllCompleteReward"].interactable = isInteractable;

            // Status for the all-complete entry: Progress while any daily mission is unfinished,
            // Reward once all are done but the reward is not yet Complete, and Complete after it
            // is claimed. The Progress label uses a fixed key; the other two build the key from
            // the status's integer value.
            eMissionStatus missionStatus = eMissionStatus.Complete;
            string btn = string.Empty;
            if(completeCount < dailyMissionList.Count)
			{
                missionStatus = eMissionStatus.Progress;
                btn = BF_Localization.Instance.GetText("Mission_Button_4", eTextCategory.Mission);
            }
            else if(completeCount == dailyMissionList.Count && allRewardMissionData.missionStatus != eMissionStatus.Complete)
            {
                missionStatus = eMissionStatus.Reward;
                btn = BF_Localization.Instance.GetText("Mission_Button_" + (int)missionStatus, eTextCategory.Mission);
            }
            else if(allRewardMissionData.missionStatus == eMissionStatus.Complete)
            {
                missionStatus = eMissionStatus.Complete;
                btn = BF_Localization.Instance.GetText("Mission_Button_" + (int)missionStatus, eTextCategory.Mission);
            }
            
            // The derived status is written back every time, so the stored entry follows the
            // current completion count.
            BF_DataManager.Instance.missionData.EditMissionDataInfoStatus(allRewardMissionData, (int)missionStatus);
            TextAllCompleteReward.text = btn;
        }

        private void SetData()
        {
            // Scroll content returns to the top before the slots are rebuilt.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            DictionaryToList();
        }

        private void DictionaryToList()
        {
            ClearListChild();

            // Sorts by missionListSortType descending, then by missionIndex ascending as a
            // tiebreak. The result replaces the field, so ExistRewardMission and later refreshes
            // see the sorted order.
            dailyMissionList = dailyMissionList.OrderByDescending(data => data.missionListSortType).ThenBy(data=>data.missionIndex).ToList();

            if (dailyMissionList != null)
            {
                for (int i = 0; i < dailyMissionList.Count; i++)
                {
                    SetListObj(dailyMissionList[i], i);
                }
            }
        }

        private void SetListObj(MissionDataInfo _missionData, int _slotIndex)
        {
            GameObject _slotObj = CreateChild(content, m_slotPrefeb);
            _slotObj.SetActive(true);
            // The slot index is the mission's position after sorting, not its missionIndex.
            _slotObj.name = "mission_" + _slotIndex;

            DailyMissionListUnit _slotCell = _slotObj.GetComponent<DailyMissionListUnit>();
            _slotCell.Init(this, _missionData, _slotIndex);
            dailyMissionListUnitList.Add(_slotCell);
        }

        private void ClearListChild()
        {
            foreach (Transform child in content.transform)
            {
                // The template is skipped because CreateChild keeps copying it. Unity's Destroy
                // removes the other children at the end of the frame, not at once.
                if (m_slotPrefeb != child.gameObject)
                    Destroy(child.gameObject);
            }

            dailyMissionListUnitList.Clear();
        }

        /// <summary>
        /// Returns true at the first daily mission in Reward status; an empty list gives false.
        /// </summary>
        public bool ExistRewardMission()
        {
            bool exist = false;

            for(int i=0; i<dailyMissionList.Count; i++)
            {
                if(dailyMissionList[i].missionStatus == eMissionStatus.Reward)
                {
                    exist = true;
                    break;
                }
            }

            return exist;
        }

        /// <summary>
        /// Does the same work as ShowMission without showing the panel; called after a reward claim
        /// changes mission data.
        /// </summary>
        public void Refresh()
        {
            SetProgressInfo();
            SetData();
        }

        #region [Button Event] On Click
        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            base.Hide();
            BF_Sound.Instance.PlayUiButtonSound();

            m_didOk.CallSafe();
        }

        public void OnBtnAllCompleteReward()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            // While any daily mission is unfinished, the button only opens a preview of the
            // all-complete reward; completeCount comes from the last SetProgressInfo.
            if(completeCount < dailyMissionList.Count)
            {
                FlowNavigationHelper.PushPopup<Popup_DailyCompleteReward>(ePopupUi.Popup_DailyCompleteReward).Open(allRewardMissionData.missionIndex);
            }
            else
            {
                // Online, the claim goes to the server and local data changes only from its
                // response. Offline, the entry is marked Complete locally and both views refresh
                // at once.
                if (BF_App.Instance.IsConnectServer())
                {
                    MissionRewardService _service = MissionRewardService.Spawn();
                    _service.Context.mission_idx = allRewardMissionData.missionIndex;
                    _service.Request(true)
                        .OnSuccess(res =>
                        {
                            OnCompleteServerMissionReward(res);
                        });
                }
                else
                {
                    BF_DataManager.Instance.missionData.EditMissionDataInfoStatus(allRewardMissionData, (int)eMissionStatus.Complete);
                    ui.Refresh();
                    Refresh();
                }
            }
        }

        private void OnCompleteServerMissionReward(MissionRewardService.ResponseContext res)
        {
            // The mission returned by the server replaces the local entry before the parent popup
            // and this panel redraw.
            BF_DataManager.Instance.missionData.SetMissionDataInfo(res.mission);
            ui.Refresh();
            Refresh();

            // CheckUnlockContents is handed to the reward notice as its callback.
            BF_PopupManager.PopupMissionRewardReceiveNotify(res.player, res.reward_currencies, res.reward_items, res.reward_partner_invens, res.reward_gifts, res.reward_exp, res.reward_supply_boxes, CheckUnlockContents);
        }

        private void CheckUnlockContents()
        {
            // A positive unlockContentsType on the data manager opens the contents-open guide
            // popup.
            if (0<BF_DataManager.Instance.unlockContentsType)
            {
                var param = FlowNavigationHelper.SpawnParam();
                param["did_ok"] = null;
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_ContentsOpenGuide, param);
            }
        }
        #endregion
    }
}
