using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 일일상점 또는 펄상점에서 구매한 재화 상품 목록(Redis)
    /// </summary>
    [Serializable]
    public class UserShopProductEx
    {
        /// <summary>
        /// Purchase records key off this displayed index, so a rotation change makes older counts
        /// refer to a different product.
        /// </summary>
        public int          index;          // 로테이션이 적용된 현재 진열중인 인덱스. 구매기록과 관계됨
        public int          buy_count;      // 당일 또는 월간 구매횟수. 일일상점일 경우 하루가 지나면 이 값은 초기화됨
    }
}
