/*
 * Turns ranking service responses into plain desc objects for the ranking UI and serves them
 * through getters. RequestSeasonRankingChart fills the season list, the selected season's rows and
 * the player's own rank block. RequestRankingReward requests the reward for that selected season
 * and keeps the returned record in _rewadedDesc. RequestRankingRewardChart loads the reward
 * brackets. State changes only inside OnSuccess handlers. Most getters dereference
 * _selectSeasonRankingDesc, which stays null until the first season request succeeds, so they and
 * RequestRankingReward must come after it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DorteTor.Service;
using DorteTor.Service.Param;
using Ranking = DorteTor.Service.Param.Ranking;

/// <summary>
/// One reward bracket: MinValue and MaxValue bound a rank range whose meaning depends on
/// RankRewardChartType. The three arrays are parallel, so position i across RewardType, RewardIndex
/// and RewardCount describes one reward.
/// </summary>
public class RankingRewardDesc
{
    public RankRewardChartType RankRewardChartType;
    public int RankingRewardIdx;
    public int MinValue;
    public int MaxValue;

    public int[] RewardType;  
    public int[] RewardIndex;   
    public int[] RewardCount;
}

/// <summary>
/// One leaderboard row; coutryMark is filled from the response's lang field.
/// </summary>
public class RankingInfoDesc
{
    public int Rank;
    public string coutryMark;
    public int UserLevel;
    public int UserGrade;
    public string UserNickname;
    public string pf_img;
    public int UserScore;
}

public class RankingSeasonDesc
{
    public int SeasonIndex;
    public int SeasonYear;
    public int SeasonMonth;
    public int SeasonOrder;

    public string SeasonTitle;
    public RankSeasonState SeasonState;
    /// <summary>
    /// Kept as the raw end_date string from the response, unparsed.
    /// </summary>
    public string SeasonEndDate;
}


/// <summary>
/// Snapshot of the season last returned by RequestSeasonRankingChart; IsWhetherRankingReward treats
/// a RewardIndex of 0 as no reward to take.
/// </summary>
public class SelectRankingSeasonInfoDesc
{
    public int SeasonIndex;
    public List<RankingInfoDesc> RankingList;
    public RankingInfoDesc MyRankingInfo;
    public bool IsMyRewarded;
    public int NextRank;
    public int RewardIndex;
    public RankSeasonState State;
}

public class RankingViewModel
{
    private List<RankingRewardDesc> _RankingRewardDesc;
    /// <summary>
    /// Set only by UpdateRewardedInfo after RequestRankingReward succeeds.
    /// </summary>
    private RankingRewardDesc _rewadedDesc;
    private List<RankingSeasonDesc> _rankingSeasonDesc;

    private SelectRankingSeasonInfoDesc _selectSeasonRankingDesc;

    public RankingViewModel()
    {
        _RankingRewardDesc = new List<RankingRewardDesc>();
        _rankingSeasonDesc = new List<RankingSeasonDesc>();
    }

    #region Get
    public int GetRankingObjectCount()
    {
        return _selectSeasonRankingDesc.RankingList.Count;
    }

    /// <summary>
    /// index must lie in 0 to GetRankingObjectCount() - 1, otherwise the list indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public RankingInfoDesc GetRankingInfo(int index)
    {
        return _selectSeasonRankingDesc.RankingList[index];
    }

    public RankingSeasonDesc GetRankingSeasonInfo()
    {
        // Matches the selected season against the season list; returns null if the list holds no
        // entry with that index.
        return _rankingSeasonDesc.Find(x => x.SeasonIndex == _selectSeasonRankingDesc.SeasonIndex);
    }
    public List<RankingSeasonDesc> GetRankingSeasonInfoList()
    {
        return _rankingSeasonDesc;
    }
    public int GetSelectRankingSeasonIndex()
    {
        return _selectSeasonRankingDesc.SeasonIndex;
    }
    public RankSeasonState GetSelectRankingSeasonState()
    {
        return _selectSeasonRankingDesc.State;
    }

    public int GetWiilRecieveRewardIndex()
    {
        return _selectSeasonRankingDesc.RewardIndex;
    }

    public RankingInfoDesc GetMyRankingData()
    {
        return _selectSeasonRankingDesc.MyRankingInfo;
    }

    public bool IsPreviousSeason()
    {
        // True once the list holds at least two seasons: 2 seasons gives true and 1 gives false.
        return _rankingSeasonDesc.Count > 1 ? true : false;
    }
    
    //결산 완료를 하겠냐
    public bool IsWhetherRankingReward()
    {
        // All three must hold: season state End, reward not yet received, and a non-zero
        // RewardIndex. For example, End, unreceived, index 3 gives true, while index 0 gives
        // false.
        var IsReward = _selectSeasonRankingDesc.State == RankSeasonState.End ? true : false;
        return IsReward &&
                !_selectSeasonRankingDesc.IsMyRewarded &&
                _selectSeasonRankingDesc.RewardIndex != 0
            ? true
            : false;
    }

    public int GetRankingRewardChartCount()
    {
        return _RankingRewardDesc.Count;
    }

    public RankingRewardDesc GetRankingRewardChart(int index)
    {
        return _RankingRewardDesc[index];
    }
    #endregion

    /// <summary>
    /// The argument is only sent as season_idx; the selected season is then taken from the
    /// response's season_idx, which later getters and RequestRankingReward use.
    /// </summary>
    public WaitForResponse RequestSeasonRankingChart(int index = 0)
    {
        var service = RankingSeasonInfoService.Spawn();
        var context = service.Context;
        context.season_idx = index;

        return service.Request()
            .OnSuccess(res =>
            {
                // The season list is replaced before the selection is built.
                // UpdateSelectRankingSeasonInfo reads res.seasons directly, so it does not depend
                // on this order, but GetRankingSeasonInfo needs both to be done.
                UpdateRankingSeasonList(res.seasons);
                UpdateSelectRankingSeasonInfo(res);
            });
    }

    private void UpdateRankingSeasonList(List<RankingSeason> season)
    {
        // Cleared first so each response replaces the list instead of adding duplicates.
        _rankingSeasonDesc.Clear();

        // Select is lazy; the mapping runs when AddRange below enumerates it.
        var rankingSeasonDesc = season.Select(x =>
        {
            RankSeasonState state;
            switch (x.status)
            {
                case (int) DorteTor.Data.RankingSeasonStatus.NotStarted:
                    state = RankSeasonState.NotStated;
                    break;
                case (int) DorteTor.Data.RankingSeasonStatus.Started:
                    state = RankSeasonState.Ing;
                    break;
                case (int) DorteTor.Data.RankingSeasonStatus.Calculating:
                    state = RankSeasonState.BeingSettled;
                    break;
                case (int) DorteTor.Data.RankingSeasonStatus.Ended:
                    state = RankSeasonState.End;
                    break;
                // Any unknown status code maps to NotStated.
                default:
                    state = RankSeasonState.NotStated;
                    break;
            }

            var desc = new RankingSeasonDesc
            {
                SeasonIndex = x.idx,
                SeasonYear = x.year,
                SeasonMonth = x.month,
                SeasonOrder = x.seq,
                SeasonState = state,
                SeasonTitle = x.title,
                SeasonEndDate = x.end_date
            };
            return desc;
        });

        _rankingSeasonDesc.AddRange(rankingSeasonDesc);
    }


    private void UpdateSelectRankingSeasonInfo(RankingSeasonInfoService.ResponseContext res)
    {
        // Also lazy; it is enumerated by the AddRange after the selection object is built.
        var rankingDesc = res.rankings.Select(x =>
        {
            var desc = new RankingInfoDesc
            {
                Rank = x.rank,
                coutryMark = x.lang,
                UserLevel = x.level,
                UserGrade = x.grade,
                UserScore = x.score,
                UserNickname = x.nickname,
                pf_img = x.pf_img
            };

            return desc;
        });

        // Precondition: res.player_rank must be present and res.seasons must contain an entry
        // whose idx equals res.season_idx, otherwise building this object throws.
        _selectSeasonRankingDesc = new SelectRankingSeasonInfoDesc
        {
            SeasonIndex = res.season_idx,
            RankingList = new List<RankingInfoDesc>(),
            MyRankingInfo = new RankingInfoDesc
            {
                Rank = res.player_rank.rank,
                coutryMark = res.player_rank.lang,
                UserLevel = res.player_rank.level,
                UserGrade = res.player_rank.grade,
                UserScore = res.player_rank.score,
                UserNickname = res.player_rank.nickname,
                pf_img = res.player_rank.pf_img
            },
            IsMyRewarded = res.player_reward_received,
            NextRank = res.next_rank,
            RewardIndex = res.player_rank_index,
            State = (RankSeasonState) res.seasons.Find(x => x.idx == res.season_idx).status
        };

        _selectSeasonRankingDesc.RankingList.AddRange(rankingDesc);
    }

    public WaitForResponse RequestRankingReward()
    {
        var service = RankingSeasonRewardService.Spawn();
        var context = service.Context;
        // Uses the selected season, so RequestSeasonRankingChart must have succeeded first.
        context.season_idx = _selectSeasonRankingDesc.SeasonIndex;

        return service.Request()
            .OnSuccess(res =>
            {
                UpdateRewardedInfo(res.rank_reward);
            });
    }

    public WaitForResponse RequestRankingRewardChart()
    {
        // No context values are set; on success the bracket list is rebuilt from res.rank_rewards.
        var service = RankingSeasonRewardInfoService.Spawn();

        return service.Request()
            .OnSuccess(res =>
            {
                UpdateRankingSeasonRewardChart(res.rank_rewards);
            });
    }

    private void UpdateRankingSeasonRewardChart(List<RankRewardRecord> rewardChart)
    {
        _RankingRewardDesc.Clear();

        var chartDesc = rewardChart.Select(x =>
        {
            RankRewardChartType type;
            // Same code-to-type mapping as UpdateRewardedInfo, with any unknown rank_type falling
            // back to None.
            switch (x.rank_type)
            {
                case (int) eRankRewardCodeType.None:
                    type = RankRewardChartType.None;
                    break;
                case (int) eRankRewardCodeType.Fix_Fix:
                    type = RankRewardChartType.FixedValue_FixedValue;
                    break;
                case (int) eRankRewardCodeType.Percent_Percent:
                    type = RankRewardChartType.PercentValue_PercentValue;
                    break;
                case (int) eRankRewardCodeType.Fix_Percent:
                    type = RankRewardChartType.FixedValue_PercentValue;
                    break;
                case (int) eRankRewardCodeType.Percent_Fix:
                    type = RankRewardChartType.PercentValue_FixedValue;
                    break;
                default:
                    type = RankRewardChartType.None;
                    break;
            }

            var desc = new RankingRewardDesc()
            {
                RankingRewardIdx = x.index,
                RankRewardChartType = type,
                MinValue = x.min_rank,
                MaxValue = x.max_rank,
                RewardIndex = x.reward_index.ToArray(),
                RewardType = x.reward_type.ToArray(),
                RewardCount = x.reward_count.ToArray()
            };
            return desc;
        });

        _RankingRewardDesc.AddRange(chartDesc);
    }

    private void UpdateRewardedInfo(RankRewardRecord rewarded)
    {
        RankRewardChartType type;
        // Keep this mapping in step with the one in UpdateRankingSeasonRewardChart, so a bracket
        // and the rewarded record get the same type for the same code.
        switch (rewarded.rank_type)
        {
            case (int) eRankRewardCodeType.None:
                type = RankRewardChartType.None;
                break;
            case (int) eRankRewardCodeType.Fix_Fix:
                type = RankRewardChartType.FixedValue_FixedValue;
                break;
            case (int) eRankRewardCodeType.Percent_Percent:
                type = RankRewardChartType.PercentValue_PercentValue;
                break;
            case (int) eRankRewardCodeType.Fix_Percent:
                type = RankRewardChartType.FixedValue_PercentValue;
                break;
            case (int) eRankRewardCodeType.Percent_Fix:
                type = RankRewardChartType.PercentValue_FixedValue;
                break;
            default:
                type = RankRewardChartType.None;
                break;
        }

        _rewadedDesc = new RankingRewardDesc()
        {
            RankingRewardIdx = rewarded.index,
            RankRewardChartType = type,
            MinValue = rewarded.min_rank,
            MaxValue = rewarded.max_rank,
            RewardCount = rewarded.reward_count.ToArray(),
            RewardIndex = rewarded.reward_index.ToArray(),
            RewardType = rewarded.reward_type.ToArray()
        };
    }
}
