/*
 * Detail popup for one mission. Show takes a MissionDataInfo and a did_ok callback, fills the
 * title, name, info and progress text from the matching table row, lays out the reward slots, and
 * turns on the status panel and story buttons for the mission's status. The OK button accepts,
 * closes or claims the reward. Accept, reward and give-up go to the server when connected (accept
 * and reward also need the local-data flag off); otherwise they change local state directly. After
 * a reward, the notify popup's callback leads to NextProgress, which either fires did_ok or hands
 * it to the stage story check. Hide fires any did_ok still held.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DorteTor.Service;
using DorteTor.Data;
using DorteTor;

namespace BaseFrame
{
    public class Popup_MissionStageInfo : PopupViewController
    {
        /// <summary>
        /// Caller's callback, taken from did_ok. Each place here that calls it directly sets it to
        /// null afterwards.
        /// </summary>
        Action m_didOk;

        [SerializeField]
        private GameObject missionInfoObj;
        [SerializeField]
        private GameObject[] statusObjs;
        [SerializeField]
        private GameObject statusSuddenProgressObjs;
        [SerializeField]
        private GameObject storyBtnParent;
        [SerializeField]
        private Button btnStartStory;
        [SerializeField]
        private Button btnEndStory;

        [SerializeField]
        private Button[] btnReward;
        [SerializeField]
        private AtlasImage[] rewardIcon;
        [SerializeField]
        private RawImage[] rewardBg;
        [SerializeField]
        private Text[] txtRewardCount;

        private string missionTitle;
        private string missionName;
        private string missionInfo;
        private MissionDataInfo nowMissionDataInfo;
        /// <summary>
        /// False while Show is building the view and after Hide. OnBtnRewardItemInfo ignores taps
        /// until it is true.
        /// </summary>
        private bool isShowComplete = false;
        /// <summary>
        /// Set from the reward response. NextProgress reads it to choose between firing did_ok
        /// directly and running the stage story check.
        /// </summary>
        private bool isSuddenMissionRewardComplete = false;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalTexture();
        }

        /// <summary>
        /// The back key closes the popup only when the mission is in Progress or Complete and the
        /// info panel is showing. Both reward paths hide that panel, so back is blocked once a
        /// reward is claimed.
        /// </summary>
        public override bool IsCloseableAsBackKey()
        {
            var missionStatus = nowMissionDataInfo.missionStatus == eMissionStatus.Progress ||
                nowMissionDataInfo.missionStatus == eMissionStatus.Complete;

            return missionStatus && missionInfoObj.activeSelf;
        }

        public override void Show(Parameters parameters)
        {
            // Cleared before anything else so reward taps are ignored until the view is fully
            // built.
            isShowComplete = false;
            base.Show(parameters);
            missionInfoObj.SetActive(true);
            m_didOk = parameters.GetValue<Action>("did_ok");
            nowMissionDataInfo = parameters.GetValue<MissionDataInfo>("mission_data");

            // Type 3 reads the sudden-mission table and type 0 the stage table. Any other type
            // keeps the three strings from the previous Show.
            if (nowMissionDataInfo.missionType == 3)
            {
                var tb = TableData.Instance.GetMissionSudden(nowMissionDataInfo.missionIndex);
                missionTitle = tb.GetTitle();
                missionName = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tb.GetName(), nowMissionDataInfo);
                missionInfo = tb.GetInfo();
            }
            else if (nowMissionDataInfo.missionType == 0)
            {
                var tb = TableData.Instance.GetMissionStage(nowMissionDataInfo.missionIndex);
                missionTitle = tb.GetTitle();
                missionName = BF_Singleton<BF_DataManager>.Instance.missionData.GetMissionName(tb.GetName(), nowMissionDataInfo);
                missionInfo = tb.GetInfo();
            }

            Labels["Text_Title"].text = missionTitle;
            Labels["Text_Name"].text = missionName;
            Labels["Text_Info"].text = missionInfo;
            // For nowCount 3 and target_count 10 this shows "(3 / 10)".
            Labels["Text_Progress"].text = string.Format("({0} / {1})",
                nowMissionDataInfo.nowCount,
                nowMissionDataInfo.target_count);
            Textures["Icon_Image"].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(
                BF_Enum.eIconType.MissionStageInfo,
                nowMissionDataInfo.missionStageInfoImageId);

            // Every slot is hidden first so slots past this mission's reward count stay off. The
            // loop bound is rewardIcon's length but it indexes btnReward, so btnReward must be at
            // least as long.
            for (int i = 0; i < rewardIcon.Length; i++)
            {
                btnReward[i].gameObject.SetActive(false);
            }

            // rewardIndex and rewardCount must line up and fit within the slot arrays. For
            // example, two rewards fill slots 0 and 1.
            for (int i = 0; i < nowMissionDataInfo.rewardIndex.Length; i++)
            {
                btnReward[i].gameObject.SetActive(true);
                rewardIcon[i].gameObject.SetActive(true);

                // Partner items and ordinary items use separate tables and atlases. The index
                // decides which table supplies the rarity background, and which atlas and sprite
                // name draw the icon.
                if (ResourceHelper.IsPartnerItemFromIndex(nowMissionDataInfo.rewardIndex[i]))
                {
                    var tb = tb_PartnerItem.Manager.GetItemByIndex(nowMissionDataInfo.rewardIndex[i]);
                    rewardBg[i].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tb.Rarity);
                    rewardIcon[i].atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                    rewardIcon[i].spriteName = ResourceHelper.PartnerItemSpriteName(nowMissionDataInfo.rewardIndex[i]);
                }
                else
                {
                    var tb = tb_Item.Manager.GetItemByIndex(nowMissionDataInfo.rewardIndex[i]);
                    rewardBg[i].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tb.Rarity);
                    rewardIcon[i].atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                    rewardIcon[i].spriteName = ResourceHelper.ItemSpriteName(nowMissionDataInfo.rewardIndex[i]);
                }

                txtRewardCount[i].text = string.Format("{0}", nowMissionDataInfo.rewardCount[i]);
            }

            // Exactly one status object is turned on: the one whose index equals the status's
            // integer value.
            for (int i = 0; i < statusObjs.Length; i++)
            {
                if ((int)nowMissionDataInfo.missionStatus == i)
                {
                    statusObjs[i].SetActive(true);
                }
                else
                {
                    statusObjs[i].SetActive(false);
                }
            }

            // In Progress, index 1 is set again: it is shown for missions other than type 3, while
            // type 3 shows the sudden progress object instead. In every other status the sudden
            // object is hidden.
            if (nowMissionDataInfo.missionStatus == eMissionStatus.Progress)
            {
                var activeCurMissionData = nowMissionDataInfo.missionType != 3;
                statusObjs[1].SetActive(activeCurMissionData);
                statusSuddenProgressObjs.SetActive(!activeCurMissionData);
            }
            else
            {
                statusSuddenProgressObjs.SetActive(false);
            }

            // Story buttons start hidden and appear only for types 0 and 3 in Complete or
            // Progress. In Progress the end-story button is shown but not interactable.
            storyBtnParent.SetActive(false);
            btnStartStory.gameObject.SetActive(false);
            btnEndStory.gameObject.SetActive(false);

            switch (nowMissionDataInfo.missionType)
            {
                case 0:
                case 3:
                    if (nowMissionDataInfo.missionStatus == eMissionStatus.Complete)
                    {
                        storyBtnParent.SetActive(true);
                        btnStartStory.gameObject.SetActive(true);
                        btnEndStory.gameObject.SetActive(true);

                        btnStartStory.interactable = true;
                        btnEndStory.interactable = true;
                    }
                    else if (nowMissionDataInfo.missionStatus == eMissionStatus.Progress)
                    {
                        storyBtnParent.SetActive(true);
                        btnStartStory.gameObject.SetActive(true);
                        btnEndStory.gameObject.SetActive(true);

                        btnStartStory.interactable = true;
                        btnEndStory.interactable = false;
                    }
                    break;
            }

            // Marks the view as ready for reward-info taps.
            isShowComplete = true;
        }

        public void OnBtnReplayMissionStory(int _storyType)
        {
            // Both cases pass the current mission to the story manager and differ only in start
            // type. Any other value does nothing.
            switch (_storyType)
            {
                case 0:
                    // 시작 스토리 재생
                    BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.ReplayMissionStageStory(nowMissionDataInfo, eStageMissionStoryStartType.Wait);
                    break;
                case 1:
                    // 완료 스토리 재생
                    BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.ReplayMissionStageStory(nowMissionDataInfo, eStageMissionStoryStartType.Reward);
                    break;
            }
        }

        public void OnBtnOk(int _startType)
        {
            // 1 accepts the mission, 2 only closes, and 3 claims the reward. Other values do
            // nothing.
            switch (_startType)
            {
                case 1:
                    {
                        // The server path runs only when connected and the local-mission-data
                        // cheat is off. Otherwise the story manager marks the current stage
                        // mission as in progress locally, and the popup closes at once.
                        if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer() && !BF_Singleton_MonoBehaviour<BF_App>.Instance.CheatUseLocalMissionData)
                        {
                            MissionAcceptService missionAcceptService = MissionAcceptService.Spawn();
                            missionAcceptService.Context.mission_idx = nowMissionDataInfo.missionIndex;
                            // The response is handled only on success. On this path the popup
                            // stays open until CallBackServerMissionAccept pops it.
                            missionAcceptService.Request(true).OnSuccess((MissionAcceptService.ResponseContext res) => {
                                CallBackServerMissionAccept(res);
                            });
                        }
                        else
                        {
                            BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.SetNowStageMissionStatusForOffLine(eMissionStatus.Progress);
                            FlowNavigationHelper.Pop(this);
                            // Runs after Pop, the same order as the server path's callback.
                            CheckPredatorRadarMission();
                        }
                    }
                    break;
                case 2:
                    {
                        FlowNavigationHelper.Pop(this);
                    }
                    break;
                case 3:
                    {
                        // Same gating as accept: a server request when connected with the cheat
                        // off, local completion otherwise.
                        if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer() && !BF_Singleton_MonoBehaviour<BF_App>.Instance.CheatUseLocalMissionData)
                        {
                            MissionRewardService missionRewardService = MissionRewardService.Spawn();
                            missionRewardService.Context.mission_idx = nowMissionDataInfo.missionIndex;
                            missionRewardService.Request(true).OnSuccess((MissionRewardService.ResponseContext res) => {
                                CallBackServerMissionReward(res);
                            });
                        }
                        else
                        {
                            // Offline reward: marks the mission complete locally, hides the info
                            // panel and pushes the notify popup with only a did_ok parameter,
                            // which leads back to OnCompleteRewardReceiveNotify.
                            BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.SetNowStageMissionStatusForOffLine(eMissionStatus.Complete);
                            missionInfoObj.SetActive(false);
                            Parameters parameters = FlowNavigationHelper.SpawnParam();
                            parameters["did_ok"] = (Action)OnCompleteRewardReceiveNotify;
                            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionRewardReceiveNotify, parameters);
                        }
                    }
                    break;
            }
        }

        public void OnBtnGiveUp()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // Only the connection is checked here, not the local-data cheat flag that OnBtnOk also
            // tests.
            if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
            {
                MissionGiveupService missionGiveupService = MissionGiveupService.Spawn();
                missionGiveupService.Context.mission_idx = nowMissionDataInfo.missionIndex;
                missionGiveupService.Request(true).OnSuccess((MissionGiveupService.ResponseContext res) => {
                    CallBackServerMissionGiveup(res);
                });
            }
            else
            {
                SuccessGiveUp();
            }
        }

        // Predator Radar Mission Check
        void CheckPredatorRadarMission()
        {
            // Compared with the tutorial manager's radar mission index. A match passes 1 to
            // SetTutorialPredatorRadar.
            if (nowMissionDataInfo.missionIndex == BF_Singleton_MonoBehaviour<TutorialManager>.Instance.PREDATOR_RADAR_MISSION_INDEX)
            {
                BF_Singleton_MonoBehaviour<TutorialManager>.Instance.SetTutorialPredatorRadar(1);
            }
        }

        private void CallBackServerMissionAccept(MissionAcceptService.ResponseContext res)
        {
            // The server's mission record replaces the local one before the popup closes.
            BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(res.mission);
            FlowNavigationHelper.Pop(this);

            CheckPredatorRadarMission();
        }

        private void CallBackServerMissionReward(MissionRewardService.ResponseContext res)
        {
            // Hiding the info panel also makes IsCloseableAsBackKey return false.
            missionInfoObj.SetActive(false);
            // A rewarded type-3 mission is removed from the local list. Other types are stored
            // again with the server's updated state.
            isSuddenMissionRewardComplete = res.mission.type == 3;

            if (isSuddenMissionRewardComplete)
            {
                BF_Singleton<BF_DataManager>.Instance.missionData.RemoveMissionDataInfo(res.mission.mission_idx);
            }
            else
            {
                BF_Singleton<BF_DataManager>.Instance.missionData.SetMissionDataInfo(res.mission);
            }

            // Every reward list in the response is passed on, with OnCompleteRewardReceiveNotify
            // as the completion callback.
            BF_PopupManager.PopupMissionRewardReceiveNotify(
                res.player,
                res.reward_currencies,
                res.reward_items,
                res.reward_partner_invens,
                res.reward_gifts,
                res.reward_exp,
                res.reward_supply_boxes,
                OnCompleteRewardReceiveNotify);
        }

        public void OnCompleteRewardReceiveNotify()
        {
            // When some content is marked unlocked, the contents guide is pushed with NextProgress
            // as its did_ok. Otherwise NextProgress runs immediately. In both cases this popup is
            // popped afterwards.
            if (0 < BF_Singleton<BF_DataManager>.Instance.unlockContentsType)
            {
                var parameters = FlowNavigationHelper.SpawnParam();
                parameters["did_ok"] = (Action)NextProgress;
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_ContentsOpenGuide, parameters);
            }
            else
            {
                NextProgress();
            }

            FlowNavigationHelper.Pop(this);
        }

        private void NextProgress()
        {
            // Type-3 rewards end here: did_ok is fired and cleared so Hide does not fire it again.
            // Other types go through the stage story check.
            if (isSuddenMissionRewardComplete)
            {
                m_didOk.CallSafe();
                m_didOk = null;
            }
            else
            {
                var inGameUi = FlowNavigationHelper.GetPageViewController<FF_InGame_Ui>(ePageUi.InGame_Ui);
                // Outside a stage there is no stage story to check.
                if (inGameUi == null)
                {
                    RefreshLobbyMissionList();
                    return;
                }
                // The all-clear flag is recomputed for the current stage's index before the story
                // manager receives did_ok.
                BF_Singleton<BF_DataManager>.Instance.missionData.isAllClearStageMission = BF_Singleton<BF_DataManager>.Instance.missionData.IsAllClearStageMission(inGameUi.tbStage.Index);

                BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.CheckStageMissionStory(m_didOk);
            }
        }

        private void CallBackServerMissionGiveup(MissionGiveupService.ResponseContext res)
        {
            SuccessGiveUp();
        }

        private void SuccessGiveUp()
        {
            // The local record is removed before either the in-stage mission button or the lobby
            // list is refreshed, and before the popup closes.
            BF_Singleton<BF_DataManager>.Instance.missionData.RemoveMissionDataInfo(nowMissionDataInfo.missionIndex);

            var inGameUi = FlowNavigationHelper.GetPageViewController<FF_InGame_Ui>(ePageUi.InGame_Ui);
            if (inGameUi != null)
                inGameUi.SetBtnStageMissionInfo();
            else
                RefreshLobbyMissionList();
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Outside a stage the popup is opened from the lobby's mission list, whose stage panel is
        /// built again to show the change.
        /// </summary>
        private static void RefreshLobbyMissionList()
        {
            // Null when the lobby mission popup is not open, in which case nothing is refreshed.
            var missionUi = FlowNavigationHelper.GetPopupViewController<Popup_Mission>(ePopupUi.Popup_Mission);
            if (missionUi != null)
                missionUi.GetComponentInChildren<MissionStageObj>().ShowMission();
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            // Fires any callback still held, so closing by any route reports back to the caller.
            m_didOk.CallSafe();
            m_didOk = null;
            isShowComplete = false;
            base.Hide();
        }

        public void OnBtnRewardItemInfo(int _arrIndex)
        {
            if (!isShowComplete)
            {
                return;
            }

            var itemInfoPopup = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo);
            // _arrIndex is the slot number and must be below the reward count, because it indexes
            // rewardIndex and rewardCount directly.
            itemInfoPopup.OpenGainItem(nowMissionDataInfo.rewardIndex[_arrIndex], nowMissionDataInfo.rewardCount[_arrIndex], eCommonItemInfo_ButtonType.Normal);
        }
    }
}
