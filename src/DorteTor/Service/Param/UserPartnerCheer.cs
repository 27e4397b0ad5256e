using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 파트너 응원 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class UserPartnerCheer
    {
        /// <summary>
        /// Which entry is active is marked by selected_cheer rather than by order.
        /// </summary>
        public int index;                   // 인덱스
        public int user_idx;                // 슬롯주인 IDX
        public int partner_idx;             // 파드너 IDX
        public int cheer_id;
        public int cheer_lv;
        public bool selected_cheer;
    }
}
