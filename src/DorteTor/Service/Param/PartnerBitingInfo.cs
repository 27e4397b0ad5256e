using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 파트너 시스템에 대한 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class PartnerBitingInfo
    {
        /// <summary>
        /// Field names are wire keys; renaming any field silently drops that value on
        /// deserialization.
        /// </summary>
        public int                  idx;
        public int                  user_idx;
        public int                  stage_idx;
        public int                  fish_index;
        public int                  fish_rarity;
        public int                  fish_length;
        public int                  exp;
        public int                  plus_exp;
        public int                  partner_idx;    // partner_pff_idx
        public int                  partner_exp;    // 파트너 구매 후 획득 경험치
        public int                  coin;           // 파트너 구매 후 획득 골드
        public int                  plus_coin;
        /// <summary>
        /// Sent back as cost_check to the fishing end request; its meaning is defined by the
        /// server.
        /// </summary>
        public int                  cost_data;      // 행동력(물고기 낚시), 행동 가멩
        /// <summary>
        /// Kept as a raw string; read it through GetEndTime rather than parsing it directly.
        /// </summary>
        public string               end_time;       // 파트너 구매 후 확인 한 종료시간
        public bool                 timepassing;    // 게임접속 하지 않아도 파트너 시스템 동작
    }
}
