using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 시즌 랭킹 데이터 (Redis -> 로컬)
    /// </summary>
    [Serializable]
    public class Ranking
    {
        /// <summary>
        /// Field names mirror the server keys; lang and pf_img must keep those exact spellings.
        /// </summary>
        public int      rank;       // 랭킹
        public string   lang;       // 국적
        public int      level;      // 레벨
        public int      grade;      // 계급
        public string   nickname;   // 닉네임
        public string   pf_img;     // 프로필 이미지
        /// <summary>
        /// Meaning depends on the ranking type, so compare scores only within one ranking.
        /// </summary>
        public int      score;      // 랭킹 정보(예. 물고기 최대 길이)
    }
}
