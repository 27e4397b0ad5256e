using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 어항 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class UserPartnerFishBowl
    {
        /// <summary>
        /// Each bowl row ties one bowl id to one partner; cur_point is that pair's running total.
        /// </summary>
        public int idx;     // 인덱스
        public int user_idx;    // 슬롯주인 IDX
        public int fish_bowl_id;    // 어항 IDX
        public int partner_idx;     // 파드너 IDX
        public int cur_point;       // 어항 현재 포인트
        public bool selected;
    }
}
