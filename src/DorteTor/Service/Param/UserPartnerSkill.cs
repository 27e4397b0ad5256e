using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 파트너 스킬 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class UserPartnerSkill
    {
        /// <summary>
        /// Skills are keyed by partner, and by type plus id within a partner.
        /// </summary>
        public int                  index;                  // 인덱스
        public int                  user_idx;               // 슬롯주인 IDX
        public int                  partner_idx;            // 파드너 IDX
        public int                  skill_type;
        public int                  skill_id;
        public int                  skill_reinforce_lv;
    }
}
