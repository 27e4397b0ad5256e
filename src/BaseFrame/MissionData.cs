/*
 * Keeps an in-memory list of mission entries built from server mission records and static table
 * rows, and answers UI queries about it. Server updates come in through UpdateMissions, which
 * routes records to SetMissionDataInfo. If an entry with that mission index already exists, its
 * count and status are overwritten; otherwise a new entry is filled from the stage, daily, achieve
 * or sudden table plus its group row. Status changes made through SetMissionDataInfo and
 * EditMissionDataInfoStatus also recompute the entry's list sort type. Name helpers turn a table
 * format string and the group's action index and attributes into display text, middle-story flags
 * persist per mission index in player prefs, and completed missions can trigger platform
 * achievement unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorteTor.Data;
using DorteTor.Service.Param;
using static DorteTor.GameIoc;


namespace BaseFrame
{
    /// <summary>
    /// Plain serializable record of one ranking row; nothing in MissionData reads or writes it.
    /// </summary>
    [System.Serializable]
    public class MasterCupRankingInfo
    {
        public int rank;
        public int totalPlayerCount;
        public string playerNickName;
        public string playerPhotoUrl;
        public string playerFlag;
        public int playerLevel;
        public float fishSize;
        public float fishDragDistance;
    }


    public class MissionData
    {
        /// <summary>
        /// Backing store for every mission entry. Lookups and updates key on missionIndex alone,
        /// regardless of type. SetMissionDataInfo only adds an entry when no entry with that index
        /// exists, which keeps at most one entry per mission index across all mission types.
        /// </summary>
        private List<MissionDataInfo> missionDataList = new List<MissionDataInfo>();
		/// <summary>
		/// Collects server missions with state 2 for the completion notification popup;
		/// SetMissionDataInfo never touches it, and only SetNotifyCompleteMissionList appends to
		/// it.
		/// </summary>
		private List<DorteTor.Service.Param.Mission> notifyCompleteMissionList = new List<DorteTor.Service.Param.Mission>();


		/// <summary>
		/// 현재 만들어지는 Mission Data List(Main에서 확인)
		/// </summary>
		public List<MissionDataInfo> tempMissionDataList    = new List<MissionDataInfo>();
        [HideInInspector]
        public bool isAllClearStageMission  = false;


        /// <summary>
        /// Seeds the list from local tables without server data. Stage rows are passed with type 0,
        /// the type the name lookup maps to the stage table; keys below the app's start mission
        /// index become Complete and the rest Wait. Because SetMissionDataInfo updates existing
        /// indices, calling this after real data resets those statuses and counts to zero.
        /// </summary>
        public void SetMockUpData()
        {
            Dictionary<int, tb_MissionStage> missionStageRawData    = TableData.Instance.GetMissionStageRaw();
            foreach(KeyValuePair<int, tb_MissionStage> _missionStage in missionStageRawData)
            {
                // 임시 : 시작 미션
                if(_missionStage.Key < BF_App.Instance.StartMissionStoryMissionIndex)
                {
                    SetMissionDataInfo(0, 0, _missionStage.Key, 0, (int)eMissionStatus.Complete);
                }
                else
                {
			        SetMissionDataInfo(0, 0, _missionStage.Key, 0, (int)eMissionStatus.Wait);
                }
            }

            // Adds eleven daily entries with consecutive indices 30001 through 30011, all in
            // Progress with a count of zero.
            for(int i = 0; i < 11; i++)
            {
			    SetMissionDataInfo((int)eMissionType.Daily, 0, 30001 + i, 0, (int)eMissionStatus.Progress);
            }

            Dictionary<int, tb_MissionAchieve> missionAchieveRawData    = TableData.Instance.GetMissionAchieveRaw();
            foreach(KeyValuePair<int, tb_MissionAchieve> _missionAchieve in missionAchieveRawData)
            {
                // Only achieve rows with SequenceValue 1 are seeded, as Progress with a count of
                // zero.
                if(_missionAchieve.Value.SequenceValue == 1)
                {
                    SetMissionDataInfo(2, _missionAchieve.Value.GroupIndex, _missionAchieve.Key, 0, (int)eMissionStatus.Progress);
                }
            }
        }


        /// <summary>
        /// Empties only the entry list; notifyCompleteMissionList and the middle-story prefs keep
        /// their contents.
        /// </summary>
        public void ClearAllMissionDataInfo()
        {
			missionDataList.Clear();
        }


        /// <summary>
        /// Applies a batch of server records in order. Type 3 records need a stage index that only
        /// their sudden table row supplies, so it is looked up first, and type 3 records whose
        /// state is not 1 or 2 are neither stored nor updated. Every record, stored or not, still
        /// goes to CheckPlatformAchievement.
        /// </summary>
        public void UpdateMissions(List<Mission> missions)
		{
			foreach (var mission in missions)
			{
                // stageIndex를 detail속에서만 구할 수 있기 때문에 체크
                if(mission.type == 3)
                {
                    if(mission.state == 1 || mission.state == 2)
                    {
                        // This is the only path that passes a stage index; sudden entries created
                        // any other way keep stageIndex 0.
                        int stageIndex  = TableData.Instance.GetMissionSudden(mission.mission_idx).StageIndex;
			            SetMissionDataInfo(mission, stageIndex);
                    }
                }
                else
                {
			        SetMissionDataInfo(mission); 
                }
                CheckPlatformAchievement(mission);
			}
            
		}


        /// <summary>
        /// Unpacks a server mission record into the field-based overload, forwarding the optional
        /// sudden stage index unchanged.
        /// </summary>
        public void SetMissionDataInfo(DorteTor.Service.Param.Mission _mission, int _stageIndexForSudden = 0)
        {
            SetMissionDataInfo(_mission.type, _mission.group_idx, _mission.mission_idx, _mission.count, _mission.state, _stageIndexForSudden);
        }


        /// <summary>
        /// Upsert keyed by missionIndex. An existing entry gets only its count and status replaced
        /// and its sort type recomputed; its type, stage index, table values and rewards stay as
        /// first created. A new entry takes the passed type, index, count and status, has the
        /// optional fields zeroed, copies table data chosen by type, and is appended to the end of
        /// the list.
        /// </summary>
        public void SetMissionDataInfo(int _missionType, int _missionGroupIndex, int _missionIndex, int _missionNowCount, int _missionStatus, int _stageIndexForSudden = 0)
        {
			// The lookup ignores _missionType, so a record whose index matches an entry of another
			// type updates that entry.
			MissionDataInfo missionDataInfo    = missionDataList.Find(x => x.missionIndex == _missionIndex);
			if(missionDataInfo != null)
            { 
                missionDataInfo.nowCount     = _missionNowCount;
                missionDataInfo.missionStatus  = (eMissionStatus)_missionStatus;
                SetMissionListSortType(missionDataInfo);
            }
            else
            {
				MissionDataInfo newMissionDataInfo    = new MissionDataInfo();
				newMissionDataInfo.missionType        = _missionType;
				newMissionDataInfo.missionIndex       = _missionIndex;
				newMissionDataInfo.nowCount           = _missionNowCount;
				newMissionDataInfo.missionStatus      = (eMissionStatus)_missionStatus;

				// 초기화
				newMissionDataInfo.stageIndex                   = 0;
				newMissionDataInfo.middle_story_target_count	= 0;
				newMissionDataInfo.start_cond_type		        = 0;
				newMissionDataInfo.start_cond_index		        = 0;
				newMissionDataInfo.start_cond_count		        = 0;
				newMissionDataInfo.repeat_info                  = 0;
				newMissionDataInfo.daily_all_reward_type        = 0;

                // Each branch reads the mission row for the index, then the group row named by
                // that row's GroupIndex; the group supplies the action index and two attributes
                // that GetMissionName uses for display text. A type matching no branch keeps the
                // zero defaults and the constructor's three-slot zeroed reward arrays.
                if(_missionType == (int)eMissionType.Stage)
                {
                    tb_MissionStage tbMissionStage  = TableData.Instance.GetMissionStage(_missionIndex);
                    tb_MissionGroup tbMissionGroup  = TableData.Instance.GetMissionGroup(tbMissionStage.GroupIndex);

                    newMissionDataInfo.actionIndex              = tbMissionGroup.ActionIndex;
                    newMissionDataInfo.attr1_value              = tbMissionGroup.Attr1Value;
                    newMissionDataInfo.attr2_value              = tbMissionGroup.Attr2Value;
                    newMissionDataInfo.stageIndex               = tbMissionStage.StageIndex;
                    newMissionDataInfo.start_cond_index         = tbMissionStage.StartCondIndex;
                    newMissionDataInfo.start_cond_count         = tbMissionStage.StartCondCount;
                    newMissionDataInfo.middle_story_target_count  = tbMissionStage.MiddleStoryTargetCount;
                    newMissionDataInfo.target_count             = tbMissionStage.TargetCount;

					// Reward fields take whatever the stage row holds, so their length follows the
					// table rather than the constructor's three slots.
					newMissionDataInfo.rewardIndex              = tbMissionStage.RewardIndex;	
					newMissionDataInfo.rewardCount              = tbMissionStage.RewardCount;

                    newMissionDataInfo.missionStageInfoImageId = tbMissionStage.MissionInfoImgId;

                }
                else if(_missionType == (int)eMissionType.Daily)
                {
                    tb_MissionDaily tbMissionDaily  = TableData.Instance.GetMissionDaily(_missionIndex);
                    tb_MissionGroup tbMissionGroup  = TableData.Instance.GetMissionGroup(tbMissionDaily.GroupIndex);

                    newMissionDataInfo.actionIndex              = tbMissionGroup.ActionIndex;
                    newMissionDataInfo.attr1_value              = tbMissionGroup.Attr1Value;
                    newMissionDataInfo.attr2_value              = tbMissionGroup.Attr2Value;
					newMissionDataInfo.target_count				= tbMissionDaily.TargetCount;
					// A daily entry with nonzero daily_all_reward_type is hidden by
					// GetMissionDataInfolist. The entry whose value equals
					// eDaily_All_Complete_type.Complete is the one the DailyAllCompleteReward
					// methods look up.
					newMissionDataInfo.daily_all_reward_type	= tbMissionDaily.CompleteType;

					newMissionDataInfo.rewardIndex              = tbMissionDaily.RewardIndex;	
					newMissionDataInfo.rewardCount              = tbMissionDaily.RewardCount;
                }
                else if(_missionType == (int)eMissionType.Achieve)
                {
                    tb_MissionAchieve tbMissionAchieve  = TableData.Instance.GetMissionAchieve(_missionIndex);
                    tb_MissionGroup tbMissionGroup      = TableData.Instance.GetMissionGroup(tbMissionAchieve.GroupIndex);

                    newMissionDataInfo.actionIndex      = tbMissionGroup.ActionIndex;
                    newMissionDataInfo.attr1_value      = tbMissionGroup.Attr1Value;
                    newMissionDataInfo.attr2_value      = tbMissionGroup.Attr2Value;
					// repeat_info is the value GetMissionDataInfolistForAchieve filters on.
					newMissionDataInfo.repeat_info		= tbMissionAchieve.RepeatInfo;
					newMissionDataInfo.target_count		= tbMissionAchieve.TargetCount;
 
					newMissionDataInfo.rewardIndex      = tbMissionAchieve.RewardIndex;	
					newMissionDataInfo.rewardCount      = tbMissionAchieve.RewardCount;
				}
                else if(_missionType == (int)eMissionType.Sudden)
                {
                    tb_MissionSudden tbMissionSudden  = TableData.Instance.GetMissionSudden(_missionIndex);
                    tb_MissionGroup tbMissionGroup    = TableData.Instance.GetMissionGroup(tbMissionSudden.GroupIndex);

                    newMissionDataInfo.actionIndex        = tbMissionGroup.ActionIndex;
                    newMissionDataInfo.attr1_value        = tbMissionGroup.Attr1Value;
                    newMissionDataInfo.attr2_value        = tbMissionGroup.Attr2Value;
					// The stage index comes from the caller rather than the sudden row; with the
					// default argument it stays 0.
					newMissionDataInfo.stageIndex         = _stageIndexForSudden;
                    newMissionDataInfo.target_count       = tbMissionSudden.TargetCount;

					newMissionDataInfo.rewardIndex       = tbMissionSudden.RewardIndex;	
					newMissionDataInfo.rewardCount       = tbMissionSudden.RewardCount;

                    newMissionDataInfo.missionStageInfoImageId = tbMissionSudden.MissionInfoImgId;
                }
                // Setting the sort type before the add means a new entry's sort type already
                // matches its status when queries see it.
                SetMissionListSortType(newMissionDataInfo);
                missionDataList.Add(newMissionDataInfo);
			}
        }


        /// <summary>
        /// Maps each mission status to the sort type of the same name. A status outside the four
        /// cases leaves the previous sort type as it was, which for a new entry is the enum's
        /// default value.
        /// </summary>
        private void SetMissionListSortType(MissionDataInfo _missionDataInfo)
        {
            switch(_missionDataInfo.missionStatus)
            {
                case eMissionStatus.Wait :
                    _missionDataInfo.missionListSortType = eMissionListSortType.Wait;
                    break;
                case eMissionStatus.Progress :
                    _missionDataInfo.missionListSortType = eMissionListSortType.Progress;
                    break;
                case eMissionStatus.Reward :
                    _missionDataInfo.missionListSortType = eMissionListSortType.Reward;
                    break;
                case eMissionStatus.Complete :
                    _missionDataInfo.missionListSortType = eMissionListSortType.Complete;
                    break;
            }
        }


        /// <summary>
        /// Removes the first entry with that mission index; an unknown index is ignored.
        /// </summary>
        public void RemoveMissionDataInfo(int _missionIndex)
        {
            MissionDataInfo missionData  = missionDataList.Find(x => x.missionIndex == _missionIndex);
            if(missionData == null)
            {
                return;
            }

			missionDataList.Remove(missionData);
        }


		/// <summary>
		/// SHop 에서 미션 상품 획득 했을때 미션 정보 Edit
		/// </summary>
		public void EditMissionDataInfoStatus(MissionDataInfo _missionDataInfo, int _missionStatus)
		{
			// Looks the entry up again by its mission index and changes only status and sort type,
			// keeping count and table data. An entry that is no longer in the list stays
			// unchanged, even though the caller holds a reference to it.
			EditMissionDataInfoStatus(_missionDataInfo.missionType, _missionDataInfo.missionIndex, _missionStatus);
		}


        private void EditMissionDataInfoStatus(int _missionType, int _missionIndex, int _missionStatus)
        {
			MissionDataInfo missionDataInfo = missionDataList.Find(x => x.missionIndex == _missionIndex);
			if (missionDataInfo == null)
			{
				return;
			}
            missionDataInfo.missionStatus = (eMissionStatus)_missionStatus;

            SetMissionListSortType(missionDataInfo);
        }


        public List<MissionDataInfo> GetMissionDataInfolist(eMissionType _eMissionType)
        {
            return GetMissionDataInfolist((int)_eMissionType);
        }


        /// <summary>
        /// FindAll returns a new list, so adding or removing items does not alter the stored list.
        /// The entries are the same objects, though, so edits to them change stored data. For the
        /// daily type, entries with a nonzero daily_all_reward_type are filtered out.
        /// </summary>
        public List<MissionDataInfo> GetMissionDataInfolist(int _missionType)
        {
            List<MissionDataInfo> missionDataInfo	= missionDataList.FindAll(x => x.missionType == _missionType);

            // 특별 수정 사항 : Daily_All_Complete 미션은 안 보이게.
            if(_missionType == (int)eMissionType.Daily)
            {
                missionDataInfo = missionDataInfo.FindAll(x => x.daily_all_reward_type == 0);
            }
            
			if (missionDataInfo == null)
			{
				return new List<MissionDataInfo>();
			}

			return missionDataInfo;
        }


        /// <summary>
        /// Stage-type entries for one stage, in stored order.
        /// </summary>
        public List<MissionDataInfo> GetMissionDataInfolistForStage(int _stageIndex)
        {
            List<MissionDataInfo> missionDataInfo   = missionDataList.FindAll(x => x.missionType == (int)eMissionType.Stage 
                                                                                && x.stageIndex == _stageIndex);

			if (missionDataInfo == null)
			{
				return new List<MissionDataInfo>();
			}

			return missionDataInfo;
        }


        /// <summary>
        /// Picks the one stage mission to show for a stage by status priority: Reward, then
        /// Progress, then Wait, then Complete, with the earliest entry in list order winning within
        /// a status. Example: entries A Complete, B Wait, C Progress return C; once C becomes
        /// Complete, B is returned. The result is null when the stage has no matching stage entry.
        /// </summary>
        public MissionDataInfo GetMissionDataInfoForNowStage(int _stageIndex)
        {
            MissionDataInfo missionDataInfo   = missionDataList.Find(x => x.missionType == (int)eMissionType.Stage 
                                                                                && x.stageIndex == _stageIndex
                                                                                && x.missionStatus == eMissionStatus.Reward);
			if(missionDataInfo == null)
			{
				missionDataInfo    = missionDataList.Find(x => x.missionType == (int)eMissionType.Stage 
                                                                                && x.stageIndex == _stageIndex
                                                                                && x.missionStatus == eMissionStatus.Progress);
			}

			if(missionDataInfo == null)
			{
				missionDataInfo    = missionDataList.Find(x => x.missionType == (int)eMissionType.Stage 
                                                                                && x.stageIndex == _stageIndex
                                                                                && x.missionStatus == eMissionStatus.Wait);

				if(missionDataInfo == null)
				{
					missionDataInfo    = missionDataList.Find(x => x.missionType == (int)eMissionType.Stage 
																					&& x.stageIndex == _stageIndex
																					&& x.missionStatus == eMissionStatus.Complete);
				}
			}

            return missionDataInfo;
        }


        /// <summary>
        /// True when no stage entry for the stage has a status other than Complete, which includes
        /// the case where the stage has no stage entries at all. The isAllClearStageMission field
        /// is not updated here.
        /// </summary>
        public bool IsAllClearStageMission(int _stageIndex)
        {
            bool isAllClearStageMission = true;

            MissionDataInfo missionDataInfo = missionDataList.Find(x => x.missionType == (int)eMissionType.Stage 
                                                && x.stageIndex == _stageIndex
                                                && x.missionStatus != eMissionStatus.Complete);
            if(missionDataInfo != null)
            {
                isAllClearStageMission = false;
            }

            return isAllClearStageMission;
        }


        /// <summary>
        /// Achieve entries whose repeat_info, copied from the achieve table, equals the argument.
        /// </summary>
        public List<MissionDataInfo> GetMissionDataInfolistForAchieve(int _repeatInfo)
        {
            List<MissionDataInfo> missionDataInfo   = missionDataList.FindAll(x => x.missionType == (int)eMissionType.Achieve 
                                                                                && x.repeat_info == _repeatInfo);

			if (missionDataInfo == null)
			{
				return new List<MissionDataInfo>();
			}

			return missionDataInfo;
        }


        /// <summary>
        /// First sudden entry for the stage, or null; stageIndex is nonzero only for entries
        /// created through the type 3 path in UpdateMissions.
        /// </summary>
        public MissionDataInfo GetMissionDataInfoForSudden(int _stageIndex)
        {
            return missionDataList.Find(x => x.missionType == (int)eMissionType.Sudden 
                                                                                && x.stageIndex == _stageIndex);
        }


		/// <summary>
		/// 일별 완료 보상 - 미션 정보 1개
		/// </summary>
		public MissionDataInfo GetMissionDataInfoForDailyAllCompleteReward()
		{
			// The daily entry flagged as the all-complete reward, or null when none has been
			// loaded.
			return missionDataList.Find(x => x.missionType == (int)eMissionType.Daily
																				&& x.daily_all_reward_type == (int)eDaily_All_Complete_type.Complete);
        }


        /// <summary>
		/// 일별 완료 보상 - Status Edit
		/// </summary>
		public void EditMissionDataInfoStatusForDailyAllCompleteReward(eMissionStatus _status)
        {
			// Precondition: the all-complete daily entry must already be in the list, otherwise
			// Find yields null and the assignment throws a NullReferenceException.
			MissionDataInfo missionDataInfo	= missionDataList.Find(x => x.missionType == (int)eMissionType.Daily
																				&& x.daily_all_reward_type == (int)eDaily_All_Complete_type.Complete);
            missionDataInfo.missionStatus   = _status;
        }


        /// <summary>
        /// True when at least one entry of any type is in Reward status.
        /// </summary>
        public bool ExistMissionDataInfoReward()
        {
            bool isReward   = false;
            // Reward
            MissionDataInfo missionDataInfo   = missionDataList.Find(x => x.missionStatus == eMissionStatus.Reward);

            isReward        = (missionDataInfo != null);

            return isReward;
        }


        /// <summary>
        /// Runs the platform achievement check as a side effect first. It then reads the group row
        /// named by the record's group_idx for the action index and attributes, independent of any
        /// stored entry.
        /// </summary>
        public string GetCompleteMissionName(Mission _mission)
        {
             CheckPlatformAchievement(_mission);
            tb_MissionGroup tbMissionGroup  = TableData.Instance.GetMissionGroup(_mission.group_idx);   

            return GetCompleteMissionName(_mission.type, _mission.mission_idx, tbMissionGroup.ActionIndex, tbMissionGroup.Attr1Value, tbMissionGroup.Attr2Value);
        }
        /// <summary>
        /// Takes the name format and target count from the table matching the numeric type: 3
        /// sudden, 0 stage, 1 daily, 2 achieve. Any other type leaves the format empty and the
        /// target count 0.
        /// </summary>
        private string GetCompleteMissionName(int _missionType, int _missionIndex, int _actionIndex, int _attr1Value, int _attr2Value)
        {
            string missionName          = string.Empty;
            string tempMissionName      = string.Empty;
            
            string missionTitle         = string.Empty;
            int missionTargetCount      = 0;
            
            if(_missionType == 3)
			{
				tb_MissionSudden tbMissionSudden = TableData.Instance.GetMissionSudden(_missionIndex);
				missionTitle                = tbMissionSudden.GetTitle();
				tempMissionName             = tbMissionSudden.GetName();
                missionTargetCount          = tbMissionSudden.TargetCount;
			}
            else if(_missionType == 0)
			{
				tb_MissionStage tbMissionStage  = TableData.Instance.GetMissionStage(_missionIndex);
				missionTitle                = tbMissionStage.GetTitle();
				tempMissionName             = tbMissionStage.GetName();
                missionTargetCount          = tbMissionStage.TargetCount;
			}
			else if(_missionType == 1)
			{
				tb_MissionDaily tbMissionDaily	= TableData.Instance.GetMissionDaily(_missionIndex);
				missionTitle					= tbMissionDaily.GetTitle();
				tempMissionName					= tbMissionDaily.GetName();
                missionTargetCount          = tbMissionDaily.TargetCount;
			}
			else if(_missionType == 2)
			{
				tb_MissionAchieve tbMissionAchieve	= TableData.Instance.GetMissionAchieve(_missionIndex);
				missionTitle					    = tbMissionAchieve.GetTitle();
				tempMissionName					    = tbMissionAchieve.GetName();
                missionTargetCount                  = tbMissionAchieve.TargetCount;
			}

            missionName = GetMissionName(tempMissionName, _missionIndex, _attr1Value, _attr2Value, _actionIndex, missionTargetCount);

            return missionName;
        }


        public string GetMissionName(string _strFormat, MissionDataInfo _missionDataInfo)
        {
            return GetMissionName(_strFormat, _missionDataInfo.missionIndex, _missionDataInfo.attr1_value, _missionDataInfo.attr2_value, _missionDataInfo.actionIndex, _missionDataInfo.target_count);
        }



        /// <summary>
        /// Fills a localized format by action type. For certain-target actions, attr1 indexes
        /// another table (stage, fish, partner or mission item) whose name becomes {0}, with the
        /// target count as {1}. Rarity actions use attr2 as {0} and the target count as {1}.
        /// Example: attr2 3, target 5 and format "Catch {1} fish of rarity {0}" give "Catch 5 fish
        /// of rarity 3". Unlisted actions fill only {0}, with the target count.
        /// </summary>
        string GetMissionName(string _strFormat, int _missionIndex, int _attr1_value, int _attr2_value, int _actionIndex, int _target_count)
        {
			int missionIndex                            = _attr1_value;
			int missionValue                            = _attr2_value;

            string missionInfoActionIndexName           = string.Empty;
            string missionName                          = string.Empty;

            switch((MissionActionType)_actionIndex)
            {
                case MissionActionType.UserGradeNoneNoneNoneNone :
                    // For grade missions the target count is a grade level, and only the grade
                    // name fills {0}.
                    tb_UserGradeLevel tbUserGradeLevel  = tb_UserGradeLevel.Manager.GetItemByGradeLevel(_target_count);
                    missionInfoActionIndexName          = tbUserGradeLevel.GetUserGradeName();
                    missionName                         = string.Format(_strFormat, missionInfoActionIndexName);
                    break;
                case MissionActionType.FishCaughtFishAnyFishRarityEq :    
                case MissionActionType.FishCaughtFishAnyFishRarityGte :
                case MissionActionType.FishSellFishAnyFishRarityEq :
                case MissionActionType.FishPutFishAnyFishRarityEq :
                case MissionActionType.FishPresentFishAnyFishRarityEq :
                    missionName                         = string.Format(_strFormat, missionValue, _target_count);
                    break;
                case MissionActionType.ItemExchangeToolAnyRarityEq :
                    // The rarity name is read from localization under the prefix plus attr2; for
                    // example, attr2 2 reads key Common_Item_Rarity_Name_2.
                    missionInfoActionIndexName          = BF_Singleton<BF_Localization>.Instance.GetText("Common_Item_Rarity_Name_" + missionValue, eTextCategory.Common);
                    missionName                         = string.Format(_strFormat, missionInfoActionIndexName);
                    break;
                case MissionActionType.StagePlayStageCertainNoneNone :       
                case MissionActionType.StageRetryStageCertainNoneNone :       
                case MissionActionType.StageStar3ClearStageCertainNoneNone :       
                    missionInfoActionIndexName          = TableData.Instance.GetStage(missionIndex).GetName();
                    missionName                         = string.Format(_strFormat, missionInfoActionIndexName, _target_count);
                    break;
                case MissionActionType.FishCaughtFishCertainNoneNone :
                case MissionActionType.FishSellFishCertainNoneNone :
                    missionInfoActionIndexName          = TableData.Instance.GetFish(missionIndex).GetName();
                    missionName                         = string.Format(_strFormat, missionInfoActionIndexName, _target_count);
                    break;
                case MissionActionType.PartnerUnlockPartnerCertainNoneNone :
                case MissionActionType.PartnerLevelPartnerCertainNoneNone :
                case MissionActionType.PartnerPassiveSkillLevelPartnerCertainNoneNone :
                case MissionActionType.PartnerActiveSkillLevelPartnerCertainNoneNone :
                case MissionActionType.PartnerCheeringPartnerCertainNoneNone :
                case MissionActionType.PartnerPresentPartnerCertainNoneNone :
                case MissionActionType.PartnerBowlRewardPartnerCertainNoneNone :
                case MissionActionType.PartnerFishingPlayPartnerCertainNoneNone :
                    missionInfoActionIndexName          = PartnerViewModel.GetPartnerName(missionIndex);
                    missionName                         = string.Format(_strFormat, missionInfoActionIndexName, _target_count);
                    break;
                case MissionActionType.ItemGetMissionitemCertainNoneNone :       
                    missionInfoActionIndexName          = TableData.Instance.GetMissionItem(missionIndex).GetName();
                    missionName                         = string.Format(_strFormat, missionInfoActionIndexName, _target_count);
                    break;
                default :
                    missionName                         = string.Format(_strFormat, _target_count);
                    break;
            }
            return missionName;
        }


        /// <summary>
        /// Stores a per-mission flag under the middle-story key prefix joined with the mission
        /// index; CheckActiveMiddleStoryInfo reads it back.
        /// </summary>
        public void SaveMiddleStoryInfo(int _missionIndex, bool _isSave)
        {
            BF_PlayerPrefs.SetBool(BF_Define.KEY_MISSION_MIDDLE_STORY_INFO + _missionIndex, _isSave);
        }
        private bool LoadMiddleStoryInfo(int _missionIndex)
        {
            return BF_PlayerPrefs.GetBool(BF_Define.KEY_MISSION_MIDDLE_STORY_INFO + _missionIndex);
        }
        /// <summary>
        /// Deletes keys only for stage missions currently in the list; missions not loaded keep
        /// their saved flags.
        /// </summary>
        public void ClearMiddleStoryInfo()
        {
			List<MissionDataInfo> missionDataInfolist	= GetMissionDataInfolist(eMissionType.Stage);
            foreach(MissionDataInfo _missionDataInfo in missionDataInfolist)
            {
                BF_PlayerPrefs.DeleteKey(BF_Define.KEY_MISSION_MIDDLE_STORY_INFO + _missionDataInfo.missionIndex);
            }
        }
        /// <summary>
        /// True only when no flag is saved and the count equals middle_story_target_count exactly.
        /// Example: target 3 with nowCount 3 gives true until SaveMiddleStoryInfo(index, true) is
        /// called; nowCount 4 gives false because the match is exact.
        /// </summary>
        public bool CheckActiveMiddleStoryInfo(MissionDataInfo _missionDataInfo)
        {
            bool isSave      = LoadMiddleStoryInfo(_missionDataInfo.missionIndex);

            if(!isSave && _missionDataInfo.nowCount == _missionDataInfo.middle_story_target_count)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Appends records with state 2 and, when the list is non-empty, opens the notification
        /// popup with it. A null argument returns before the popup is considered. The popup
        /// receives the field's own list object, so items added by earlier calls and still present
        /// are included.
        /// </summary>
        public void SetNotifyCompleteMissionList(List<Mission> _missions)
        {
            if(_missions == null)
            {
                return ;
            }

            foreach(Mission _mission in _missions)
            {
                if(_mission.state == 2)
                {
                    notifyCompleteMissionList.Add(_mission);
                }
            }

            if( 0 < notifyCompleteMissionList.Count)
            {
                BF_UiManager.Instance.notifyCompleteMissionObj.Open(notifyCompleteMissionList);
            }
        }

        /// <summary>
        /// Forwards the record's mission index and state; states other than 2 and 3 do nothing.
        /// </summary>
        public void CheckPlatformAchievement(Mission _mission)
        {
            CheckSocialAchievementFromMission(_mission.mission_idx, _mission.state);
        }
        private void CheckSocialAchievementFromMission(int _missionIndex, int _missionState)
        {
            if (_missionState == 2 || _missionState == 3)
			{
				// Scans every platform achievement row for the first one whose MissionIndex
				// matches. That row's Index is then used as a position in
				// BF_Define.aPlatformAcievementID, so it must fall within that array.
				var platformAchieveData = TableData.Instance.GetMissionPlatformAchieveRaw().Values.ToList().Find(x => x.MissionIndex == _missionIndex);
				if (platformAchieveData != null)
				{
					var achievementID = BF_Define.aPlatformAcievementID[platformAchieveData.Index];
					// The unlock request goes to the platform game service with a null callback,
					// so its outcome is not observed here.
					MonoBehaviourSingleton<PlatformService>.Instance.Game.UnlockAchievement(achievementID, null);
				}
			}
        }
    }
}
