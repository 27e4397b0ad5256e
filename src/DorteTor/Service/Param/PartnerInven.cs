using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 파트너 가방 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class PartnerInven
    {
        /// <summary>
        /// Slot number, not item identity; the same item_idx may appear in several slots.
        /// </summary>
        public int                  idx;         // 슬롯번호
        public int                  user_idx;    // 슬롯주인 IDX
        public int                  item_idx;    // 파트너팀 고유번호
        public int                  item_type;   // 파트너 요리/경험치/재료 타입
        public int                  count;       // 갯수
        /// <summary>
        /// A deleted slot can still arrive in a list, so callers should filter on this flag.
        /// </summary>
        public bool                 deleted;     // 가방 슬롯 삭제여부
    }
}
