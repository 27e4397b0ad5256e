using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 유저 계급별 구매새품 목록(Redis->라이브)
    /// </summary>
    [Serializable]
    public class UserGradeItem
    {
        /// <summary>
        /// The purchase key and the shop index are separate fields and should not be swapped.
        /// </summary>
        public int gs_purchase_key;    // 현상금 상점 구매 키
        public int grade_shop_idx;     // 상점 인덱스
        public int allow_min_grade;    // 필요 계급
        public bool is_soldout;         // 구매 상태
    }
}
