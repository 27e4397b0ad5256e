using System;
using System.Collections.Generic;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 보상 Set 헤더 정보 (Redis -> 로컬)
    /// </summary>
    [Serializable]
    public class RankRewardRecord
    {
        /// <summary>
        /// The three reward lists are parallel: entry i of each forms one reward, so they must
        /// share one length.
        /// </summary>
        public int          index;          // 인덱스
        public int          rank_type;      // 랭킹타입
        /// <summary>
        /// min_rank and max_rank bound the ranks this reward set applies to.
        /// </summary>
        public int          min_rank;       // 랭킹 범위
        public int          max_rank;       // 랭킹 범위
        public List<int>    reward_type;    // 보상 타입
        public List<int>    reward_index;   // 아이템 인덱스
        public List<int>    reward_count;   // 아이템 개수
    }
}
