/*
 * Caches master cup data fetched from the server for the UI: the schedule list, the reward chart
 * of one cup run, the ranking view of the selected run and the raw in-game ranking list. Each
 * Request method spawns a service, sets its context and, on success, converts the response into
 * desc objects that the getters then read. The ranking getters all read the object built by
 * RequestMasterCupRankingChart, so that request has to succeed before any of them is called.
 * Receiving a reward and joining change nothing cached here.
 */
using BaseFrame;
using DorteTor.Service;
using DorteTor.Service.Param;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// Per-cup details nested in a schedule entry, including the player's own ranking as reported
/// together with the schedule.
/// </summary>
public class MasterCupDecs
{
    public int MasterCupIndex;//마스터배 인덱스
    public BF_Enum.eMasterCupType MasterCupType;//마스터배 타입
    public int MasterCupId;// 마스터배 아이디
    public string MasterCupName;//마스터배 이름
    public int FishIndex;//물고기 인덱스
    public int StageIndex;//스테이지 인덱스
    public bool IsPlayerJoined;//참여 여부
    public RankingInfoDesc MyRankingInfo;//내 랭킹 정보
    public int MinLevel; //최소 레벨
    public int MaxLevel;//최대 레벨
}

/// <summary>
/// One scheduled run of a cup; Idx holds the server's mts_idx, the same key the ranking, reward and
/// join requests send.
/// </summary>
public class MasterCupScheduleDesc
{
    public int Idx;
    public int Seq;
    public MasterCupStatus Status;
    public string BeginDate;
    public string EndDate;
    public BF_Enum.eMasterCupType MasterCupType;
    public int MasterCupId; 
    public MasterCupDecs MasterCups; 
}

/// <summary>
/// Ranking snapshot for one selected cup run, replaced as a whole by each ranking request.
/// </summary>
public class SelectMasterCupRankingInfoDesc
{
    public List<RankingInfoDesc> RankingList;
    public RankingInfoDesc MyRankingInfo;
    public bool IsMyRewarded;
    public int NextRank;
    public int RewardIndex;
    public string NextRenewTime;
    public MasterCupStatus Status;
}

public class MasterCupViewModel
{
    public BF_Enum.eMasterCupType SelectMstCupType { get; set; }

    /// <summary>
    /// Schedule entries; the same list instance is kept and cleared on every schedule refresh.
    /// </summary>
    List<MasterCupScheduleDesc> _masterCupsDesc = new List<MasterCupScheduleDesc>();
    List<RankingRewardDesc> _MstCupRankingRewardDesc = new List<RankingRewardDesc>();
    /// <summary>
    /// Null until the first ranking request succeeds; every getter reading it throws a
    /// NullReferenceException before then.
    /// </summary>
    SelectMasterCupRankingInfoDesc _selectMstCupRankDesc = null;

    /// <summary>
    /// 게임 끝나고 배웅 랭킹을 저장해두는 List
    /// </summary>
    public List<Ranking> masterCupRankingForInGame = null;

    /// <summary>
    /// 마스터컵 정보 List
    /// </summary>
    /// <returns></returns>
    public List<MasterCupScheduleDesc> GetMasterCupListDesc()
    {
        // Returns the live list, not a copy, so a caller holding it sees its contents replaced on
        // the next schedule refresh.
        return _masterCupsDesc;
    }

    /// <summary>
    /// 현재 진행중인 마스터컵 정보
    /// </summary>
    /// <returns></returns>
    public MasterCupScheduleDesc GetNowMasterCupDesc()
    {
        // First entry whose status is IN_PROGRESS, or null when there is none.
        return _masterCupsDesc.Find(x => x.Status == MasterCupStatus.IN_PROGRESS);
    }
    
    /// <summary>
    /// 마스터컵 랭킹 보상 갯수 얻어오기
    /// </summary>
    /// <returns></returns>
    public int GetMasterCupRankRewardChartCount()
    {
        return _MstCupRankingRewardDesc.Count;
    }
    /// <summary>
    /// 마스터컵 랭킹 보상 정보 얻어오기
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RankingRewardDesc GetMasterCupRankingRewardChart(int index)
    {
        // The index has to be between 0 and GetMasterCupRankRewardChartCount() - 1, otherwise the
        // list indexer throws.
        return _MstCupRankingRewardDesc[index];
    }

    /// <summary>
    /// 마스터컵 랭킹 보상 여부 얻어오기
    /// </summary>
    /// <returns></returns>
    public bool IsWhetherRankingReward()
    {
        return _selectMstCupRankDesc.IsMyRewarded;
    }
    
    /// <summary>
    /// 마스터컵 받을 보상 인덱스 얻어오기
    /// </summary>
    /// <returns></returns>
    public int GetWiilRecieveMasterCupRankRewardIndex()
    {
        return _selectMstCupRankDesc.RewardIndex;
    }

    /// <summary>
    /// 마스터컵 랭킹 정보 갯수 얻어오기
    /// </summary>
    /// <returns></returns>
    public int GetMasterCupRankingChartCount()
    {
        return _selectMstCupRankDesc.RankingList.Count;
    }
    /// <summary>
    /// 마스터컵 내 랭킹 정보 얻어오기
    /// </summary>
    /// <returns></returns>
    public RankingInfoDesc GetMyRankingData()
    {
        return _selectMstCupRankDesc.MyRankingInfo;
    }

    /// <summary>
    /// 마스터컵 다음 갱신 시간 얻어오기
    /// </summary>
    /// <returns></returns>
    public string GetNextRenewTime()
    {
        return _selectMstCupRankDesc.NextRenewTime;
    }

    /// <summary>
    /// 선택된 마스터컵 상태 얻어오기
    /// </summary>
    /// <returns></returns>
    public MasterCupStatus GetSelectedMasterCupStatus()
    {
        return _selectMstCupRankDesc.Status;
    }

    /// <summary>
    /// 마스터컵 랭킹 정보 얻어오기
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RankingInfoDesc GetRankingInfo(int index)
    {
        // Same range rule, checked against GetMasterCupRankingChartCount().
        return _selectMstCupRankDesc.RankingList[index];
    }

    /// <summary>
    /// 마스터컵 목록 얻어오기
    /// </summary>
    public WaitForResponse RequestMasterCupInfo()
    {
        MastercupInfoService req = MastercupInfoService.Spawn();
        return req.Request(true)
            .OnSuccess(res =>
            {
                UpdateMasterCupSchedule(res.mastercup_schedules);
                return;
            });
    }
    /// <summary>
    /// Rebuilds the schedule list from the server records; when a cup's player_rank is absent, the
    /// player's own entry falls back to rank 0, the device country in lower case, level and grade
    /// 1, score 0, the local nickname and an empty profile image.
    /// </summary>
    void UpdateMasterCupSchedule(List<MasterCupSchedule> res)
    {
        // 데이터 초기화
        _masterCupsDesc.Clear();

        // Select is lazy, so this conversion runs during AddRange below; a rank of -1 from the
        // server is shown as 0 here, the same as having no rank entry.
        var temp = res.Select(x =>
        new MasterCupScheduleDesc()
        {
            Seq = x.mts_seq,
            Status = (MasterCupStatus)x.status,
            BeginDate = x.begin_date,
            EndDate = x.end_date,
            MasterCups = new MasterCupDecs()
            {
                MasterCupIndex = x.master_cup.index,
                MasterCupId = x.master_cup.mastercup_id,
                MasterCupName = x.master_cup.name,
                MasterCupType = (BF_Enum.eMasterCupType)x.master_cup.mastercup_type,
                FishIndex = x.master_cup.fish_index,
                MyRankingInfo = new RankingInfoDesc()
                {
                    Rank = x.master_cup.player_rank == null || x.master_cup.player_rank.rank == -1 ? 0 : x.master_cup.player_rank.rank,
                    coutryMark = x.master_cup.player_rank == null ? BF_DeviceLocale.GetCountry().ToLower() : x.master_cup.player_rank.lang,
                    UserLevel = x.master_cup.player_rank == null ? 1 : x.master_cup.player_rank.level,
                    UserGrade = x.master_cup.player_rank == null ? 1 : x.master_cup.player_rank.grade,  
                    UserScore = x.master_cup.player_rank == null ? 0 : x.master_cup.player_rank.score,
                    UserNickname = x.master_cup.player_rank == null ? BF_Singleton<BF_DataManager>.Instance.playerData.nickName :  x.master_cup.player_rank.nickname,
                    pf_img = x.master_cup.player_rank == null? string.Empty : x.master_cup.player_rank.pf_img
                },
                StageIndex = x.master_cup.stage,
                IsPlayerJoined = x.master_cup.player_joined,
                MinLevel = x.master_cup.min_level,
                MaxLevel = x.master_cup.max_level,
            },
            MasterCupType = (BF_Enum.eMasterCupType)x.master_cup.mastercup_type,
            Idx = x.mts_idx,
            MasterCupId = x.mastercup_id
        });

        _masterCupsDesc.AddRange(temp);
    }
    

    /// <summary>
    /// 마스터컵 진행상황 조회
    /// </summary>
    public WaitForResponse RequestMasterCupRankingChart(int idx)
    {
        MastercupRankingInfoService req = MastercupRankingInfoService.Spawn();
        req.Context.mts_idx = idx;
        return req.Request(true)
            .OnSuccess(res =>
            {
                UpdateSelectMasterCupInfo(res);
                return;
            });
    }
    
    void UpdateSelectMasterCupInfo(MastercupRankingInfoService.ResponseContext res)
    {
        // Built lazily and copied into the new object's list at the end of the method.
        var rankList = res.rankings.Select(x => new RankingInfoDesc()
        {
            Rank = x.rank,
            coutryMark = x.lang,
            UserLevel = x.level,
            UserGrade = x.grade,
            UserScore = x.score,
            UserNickname = x.nickname,
            pf_img = x.pf_img
        });
        // A new object replaces the previous one on each call, so nothing from an earlier run's
        // ranking is kept; unlike the schedule path, a player rank of -1 is kept as is, and only a
        // missing player_rank gives 0 and the same fallbacks.
        _selectMstCupRankDesc = new SelectMasterCupRankingInfoDesc()
        {
            RankingList = new List<RankingInfoDesc>(),

            MyRankingInfo = new RankingInfoDesc()
            {
                Rank = res.player_rank == null ? 0 : res.player_rank.rank,
                coutryMark = res.player_rank == null ? BF_DeviceLocale.GetCountry().ToLower() : res.player_rank.lang,
                UserLevel = res.player_rank == null ? 1 : res.player_rank.level,
                UserGrade = res.player_rank == null ? 1 :  res.player_rank.grade,
                UserScore = res.player_rank == null ? 0 : res.player_rank.score,
                UserNickname = res.player_rank == null ? BF_Singleton<BF_DataManager>.Instance.playerData.nickName :  res.player_rank.nickname,
                pf_img = res.player_rank == null? string.Empty : res.player_rank.pf_img
            },
            IsMyRewarded = res.player_reward_received,
            NextRank = res.next_rank,
            RewardIndex = res.player_reward_index,
            NextRenewTime = res.next_renew_time,
            Status = (MasterCupStatus)res.mts_status
        };
        _selectMstCupRankDesc.RankingList.AddRange(rankList);
    }

    /// <summary>
    /// 마스터컵 랭킹 보상 정보 얻어오기
    /// </summary>
    /// <returns></returns>
    public WaitForResponse RequestMasterCupRankingRewardInfo(int idx)
    {
        MastercupRewardInfoService req = MastercupRewardInfoService.Spawn();
        req.Context.mts_idx = idx;
        return req.Request(true)
            .OnSuccess(res =>
            {
                UpdateMasterCupRankRewardInfo(res.mastercup_rewards);
                return;
            });
    }

    /// <summary>
    /// Clears and rebuilds the reward chart; rank_type codes 0 to 4 map to the chart types in the
    /// switch and any other code falls back to None, so 3 gives FixedValue_PercentValue and 7 gives
    /// None.
    /// </summary>
    void UpdateMasterCupRankRewardInfo(List<RankRewardRecord> res)
    {
        _MstCupRankingRewardDesc.Clear();
        var temp = res.Select(x =>
        {
            RankRewardChartType chartType;
            switch (x.rank_type)
            {
                case 0: chartType = RankRewardChartType.None; break;
                case 1: chartType = RankRewardChartType.FixedValue_FixedValue; break;
                case 2: chartType = RankRewardChartType.PercentValue_PercentValue; break;
                case 3: chartType = RankRewardChartType.FixedValue_PercentValue; break;
                case 4: chartType = RankRewardChartType.PercentValue_FixedValue; break;
                default : chartType = RankRewardChartType.None; break;
            }
            return new RankingRewardDesc()
            {
                RankingRewardIdx = x.index,
                RankRewardChartType = chartType,
                MinValue = x.min_rank,
                MaxValue = x.max_rank,
                RewardIndex = x.reward_index.ToArray(),
                RewardType = x.reward_type.ToArray(),
                RewardCount = x.reward_count.ToArray(),
            };
        });

        _MstCupRankingRewardDesc.AddRange(temp);
    }


    /// <summary>
    /// 마스터컵 보상 받기
    /// </summary>
    /// <param name="idx"> 마스터컵 번호</param>
    /// <returns></returns>
    public WaitForResponse RequestMasterCupRecieveReward(int idx)
    {
        MastercupRewardService req = MastercupRewardService.Spawn();
        req.Context.mts_idx = idx;
        // Success leaves every cached field as it was; IsMyRewarded only changes when the ranking
        // is requested again.
        return req.Request()
            .OnSuccess(res =>
            {
                return;
            });
    }

    /// <summary>
    /// 마스터컵 참가 요청
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public WaitForResponse RequestMasterCupJoin(int idx)
    {
        MastercupJoinService req = MastercupJoinService.Spawn();
        req.Context.mts_idx = idx;
        // Joining also updates nothing cached, so IsPlayerJoined in the schedule keeps its old
        // value until the schedule is fetched again.
        return req.Request(true)
            .OnSuccess(res =>
            {
                return;
            });
    }

    /// <summary>
    /// 마스터컵 인 게임 요청
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public WaitForResponse RequestMasterCupEstimatedRanking(int idx)
    {
        MastercupRankingInGameInfoService req = MastercupRankingInGameInfoService.Spawn();
        req.Context.mts_idx = idx;
        return req.Request(true)
            .OnSuccess(res =>
            {
                // Replaces the public list with the server's ranking list for that run; it stays
                // null until the first success.
                masterCupRankingForInGame = res.rankings;
                return;
            });
    }
}
