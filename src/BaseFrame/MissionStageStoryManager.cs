/*
 * Decides which mission story to show when play enters a stage, and opens the popups for it.
 * CheckStageMissionStory picks the stage's sudden mission if one exists, otherwise its regular
 * stage mission. It maps that mission's status to a story start type, turns the matching story
 * table rows into MissionStoryData and pushes the story popup. With no story to show, it may open
 * the stage-clear popup instead. The chosen mission, start type and callback stay in fields, so
 * later calls to OpenPopupInfo and OpenMissionStageInfo use the state from the last check.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;

namespace BaseFrame
{
    public class MissionStageStoryManager : BF_Singleton_MonoBehaviour<MissionStageStoryManager>
    {
        /// <summary>
        /// Taken from the in-game page on each check; SetNowStageMissionStatusForOffLine reads it
        /// too, so a check must have run first.
        /// </summary>
        [HideInInspector]
        public FF_InGame_Ui inGameUi;
        /// <summary>
        /// Result of the last CheckStageMissionStory; OpenPopupInfo branches on it.
        /// </summary>
        [HideInInspector]
        public eStageMissionStoryStartType storyStartType;

        private MissionDataInfo nowMissionDataInfo;

        /// <summary>
        /// 확인
        /// </summary>
        private Action m_didOk;

        /// <summary>
        /// One list reused for every story popup and cleared before each fill.
        /// </summary>
        private List<MissionStoryData> missionStoryDataList = new List<MissionStoryData>();

        public void CheckStageMissionStory(Action _didOk)
        {
            inGameUi = FlowNavigationHelper.GetPageViewController<FF_InGame_Ui>(ePageUi.InGame_Ui);

            // The tutorial stage skips the story check; the callback is still stored at the end.
            if(inGameUi.tbStage.Index != BF_Define.TUTORIAL_STAGE_INDEX)
            {
                nowMissionDataInfo = BF_DataManager.Instance.missionData.GetMissionDataInfoForSudden(inGameUi.tbStage.Index);

                // A sudden mission for the stage takes priority over the stage's regular mission.
                if (nowMissionDataInfo == null)
                    nowMissionDataInfo = BF_DataManager.Instance.missionData.GetMissionDataInfoForNowStage(inGameUi.tbStage.Index);

                storyStartType = eStageMissionStoryStartType.None;

                // Wait and Reward always start a story. Progress starts one only when
                // CheckActiveMiddleStoryInfo returns true, and any other status leaves None.
                if (nowMissionDataInfo.missionStatus == eMissionStatus.Wait)
                {
                    storyStartType = eStageMissionStoryStartType.Wait;
                }
                else if (nowMissionDataInfo.missionStatus == eMissionStatus.Progress)
                {
                    if (BF_DataManager.Instance.missionData.CheckActiveMiddleStoryInfo(nowMissionDataInfo))
                    {
                        storyStartType = eStageMissionStoryStartType.Progress;
                    }
                }
                else if (nowMissionDataInfo.missionStatus == eMissionStatus.Reward)
                {
                    storyStartType = eStageMissionStoryStartType.Reward;
                }

                if (storyStartType != eStageMissionStoryStartType.None)
                {
                    missionStoryDataList.Clear();

                    // Stage missions read tb_MissionStageStory rows and sudden missions read
                    // tb_MissionSuddenStory rows, both looked up by mission index and by start
                    // type as an int.
                    if (nowMissionDataInfo.missionType == (int)eMissionType.Stage)
                    {
                        List<tb_MissionStageStory> _tbMissionStageStoryList = TableData.Instance.GetMissionStageStory(nowMissionDataInfo.missionIndex, (int)storyStartType);
                        OpenPopupStageStory(_tbMissionStageStoryList);
                    }
                    else if (nowMissionDataInfo.missionType == (int)eMissionType.Sudden)
                    {
                        List<tb_MissionSuddenStory> _tbMissionSuddenStoryList = TableData.Instance.GetMissionSuddenStory(nowMissionDataInfo.missionIndex, (int)storyStartType);
                        OpenPopupSuddenStory(_tbMissionSuddenStoryList);
                    }
                }
                else if(BF_DataManager.Instance.missionData.isAllClearStageMission)
                {
                    BF_DataManager.Instance.missionData.isAllClearStageMission = false;
                    var p = FlowNavigationHelper.PushPopup<Popup_StageClear>(ePopupUi.Popup_StageClear);
                    p.Open(_didOk);
                }
            }
                

            // Stored after every branch, including the tutorial stage, so info popups opened later
            // can pass it on as did_ok.
            m_didOk = _didOk;
        }

        /// <summary>
        /// Rows are converted in the order the table returns them, and the popup receives them in
        /// that order.
        /// </summary>
        private void OpenPopupStageStory(List<tb_MissionStageStory> _tbMissionStageStoryList)
        {
            for (int i = 0; i < _tbMissionStageStoryList.Count; i++)
            {
                MissionStoryData data = new MissionStoryData();
                data.CopyData(_tbMissionStageStoryList[i]);
                missionStoryDataList.Add(data);
            }

            // replay false marks a first showing and stage_mission true marks stage rows; index is
            // the mission's stage index, not its mission index.
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["index"] = nowMissionDataInfo.stageIndex;
            param["list"] = missionStoryDataList;
            param["replay"] = false;
            param["stage_mission"] = true;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionStageStory, param);
        }

        private void OpenPopupSuddenStory(List<tb_MissionSuddenStory> _tbMissionSuddenStory)
        {
            for (int i = 0; i < _tbMissionSuddenStory.Count; i++)
            {
                MissionStoryData data = new MissionStoryData();
                data.CopyData(_tbMissionSuddenStory[i]);
                missionStoryDataList.Add(data);
            }

            Parameters param = FlowNavigationHelper.SpawnParam();
            param["index"] = nowMissionDataInfo.stageIndex;
            param["list"] = missionStoryDataList;
            param["replay"] = false;
            // Same parameters as the stage case except that stage_mission is false.
            param["stage_mission"] = false;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionStageStory, param);
        }

        /// <summary>
        /// Wait and Reward open the mission info popup. Progress opens nothing and only calls
        /// SaveMiddleStoryInfo with true for the current mission. None does nothing.
        /// </summary>
        public void OpenPopupInfo()
        {
            if (storyStartType == eStageMissionStoryStartType.Wait)
            {
                OpenPopupInfo(eMissionStatus.Wait);
            }
            else if (storyStartType == eStageMissionStoryStartType.Progress)
            {
                BF_DataManager.Instance.missionData.SaveMiddleStoryInfo(nowMissionDataInfo.missionIndex, true);
            }
            else if (storyStartType == eStageMissionStoryStartType.Reward)
            {
                OpenPopupInfo(eMissionStatus.Reward);
            }
        }

        private void OpenPopupInfo(eMissionStatus _statusType)
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["mission_data"] = nowMissionDataInfo;
            param["did_ok"] = m_didOk;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionStageInfo, param);
        }

        /// <summary>
        /// Like the private overload but for any given mission; did_ok is still the callback stored
        /// by the last check.
        /// </summary>
        public void OpenMissionStageInfo(MissionDataInfo _missionDataInfo)
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["mission_data"] = _missionDataInfo;
            param["did_ok"] = m_didOk;
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionStageInfo, param);
        }

        /// <summary>
        /// Replays a story with replay true. Rows are loaded for the given start type, not the
        /// mission's current status. A mission type other than Stage or Sudden pushes the popup
        /// with no parameters set.
        /// </summary>
        public void ReplayMissionStageStory(MissionDataInfo _missionDataInfo, eStageMissionStoryStartType _storyStartType)
        {
            missionStoryDataList.Clear();

            Parameters param = FlowNavigationHelper.SpawnParam();

            if (_missionDataInfo.missionType == (int)eMissionType.Stage)
            {
                List<tb_MissionStageStory> _tbMissionStageStoryList = TableData.Instance.GetMissionStageStory(_missionDataInfo.missionIndex, (int)_storyStartType);

                for (int i = 0; i < _tbMissionStageStoryList.Count; i++)
                {
                    MissionStoryData data = new MissionStoryData();
                    data.CopyData(_tbMissionStageStoryList[i]);
                    missionStoryDataList.Add(data);
                }                

                param["index"] = _missionDataInfo.stageIndex;
                param["list"] = missionStoryDataList;
                param["replay"] = true;
                param["stage_mission"] = true;
            }
            else if (_missionDataInfo.missionType == (int)eMissionType.Sudden)
            {
                List<tb_MissionSuddenStory> _tbMissionSuddenStoryList = TableData.Instance.GetMissionSuddenStory(_missionDataInfo.missionIndex, (int)_storyStartType);

                for (int i=0; i< _tbMissionSuddenStoryList.Count; i++)
                {
                    MissionStoryData data = new MissionStoryData();
                    data.CopyData(_tbMissionSuddenStoryList[i]);
                    missionStoryDataList.Add(data);
                }

                param["index"] = _missionDataInfo.stageIndex;
                param["list"] = missionStoryDataList;
                param["replay"] = true;
                param["stage_mission"] = false;
            }

            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionStageStory, param);
        }

        /// <summary>
        /// Acts only when the local mission data cheat is on. It repeats the sudden-first lookup
        /// for the current stage and writes the given status to the data manager.
        /// </summary>
        public void SetNowStageMissionStatusForOffLine(eMissionStatus _status)
        {
            if (BF_App.Instance.CheatUseLocalMissionData)
            {
                MissionDataInfo _missionDataInfo = BF_DataManager.Instance.missionData.GetMissionDataInfoForSudden(inGameUi.tbStage.Index);

                if(_missionDataInfo == null)
                    _missionDataInfo = BF_DataManager.Instance.missionData.GetMissionDataInfoForNowStage(inGameUi.tbStage.Index);

                BF_DataManager.Instance.missionData.EditMissionDataInfoStatus(_missionDataInfo, (int)_status);
            }
        }
    }

    /// <summary>
    /// One row of a mission story, filled from either story table so the story popup reads a single
    /// type.
    /// </summary>
    public class MissionStoryData
    {
        public int Index;
        public int StoryId;
        public int StageMissionIndex;
        public int StartType;
        public int ChatImageId;
        public string ChatImageAni;
        public int ActivePosition;
        public string LeftNpcAni;
        public int LeftNpcId;
        public int LeftNpcFace;
        public string RightNpcAni;
        public int RightNpcId;
        public int RightNpcFace;
        public int ExtraImageId;
        public int ObjectChange;
        public int BackgroundTime;
        public int ScreenEffect;
        public float AutoProgressWaitTime;
        public string SoundName;
        public float SoundWaitTime;

        public void CopyData(tb_MissionStageStory _tbData)
        {
            Index = _tbData.Index;
            StoryId = _tbData.StoryId;
            StageMissionIndex = _tbData.StageMissionIndex;
            StartType = _tbData.StartType;
            ChatImageId = _tbData.ChatImageId;
            ChatImageAni = _tbData.ChatImageAni;
            ActivePosition = _tbData.ActivePosition;
            LeftNpcAni = _tbData.LeftNpcAni;
            LeftNpcId = _tbData.LeftNpcId;
            LeftNpcFace = _tbData.LeftNpcFace;
            RightNpcAni = _tbData.RightNpcAni;
            RightNpcId = _tbData.RightNpcId;
            RightNpcFace = _tbData.RightNpcFace;
            ExtraImageId = _tbData.ExtraImageId;
            ObjectChange = _tbData.ObjectChange;
            BackgroundTime = _tbData.BackgroundTime;
            ScreenEffect = _tbData.ScreenEffect;
            AutoProgressWaitTime = _tbData.AutoProgressWaitTime;
            SoundName = _tbData.SoundName;
            SoundWaitTime = _tbData.SoundWaitTime;
        }

        public void CopyData(tb_MissionSuddenStory _tbData)
        {
            Index = _tbData.Index;
            StoryId = _tbData.StoryId;
            StageMissionIndex = _tbData.StageMissionIndex;
            StartType = _tbData.StartType;
            ChatImageId = _tbData.ChatImageId;
            ChatImageAni = _tbData.ChatImageAni;
            ActivePosition = _tbData.ActivePosition;
            LeftNpcAni = _tbData.LeftNpcAni;
            LeftNpcId = _tbData.LeftNpcId;
            LeftNpcFace = _tbData.LeftNpcFace;
            RightNpcAni = _tbData.RightNpcAni;
            RightNpcId = _tbData.RightNpcId;
            RightNpcFace = _tbData.RightNpcFace;
            ExtraImageId = _tbData.ExtraImageId;
            ObjectChange = _tbData.ObjectChange;
            BackgroundTime = _tbData.BackgroundTime;
            ScreenEffect = _tbData.ScreenEffect;
            AutoProgressWaitTime = _tbData.AutoProgressWaitTime;

            // Sudden story rows carry no sound columns, so SoundName becomes the string "0" and
            // SoundWaitTime becomes 0.
            SoundName = "0";
            SoundWaitTime = 0f;
        }
    }
}
