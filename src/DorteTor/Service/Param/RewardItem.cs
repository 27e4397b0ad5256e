using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 낚시 세션 종료 후 획득한 보상 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class RewardItem
    {
        /// <summary>
        /// The type codes listed in the comment decide how index is read.
        /// </summary>
        public int      type;               // 보상 타입(1.재화 2.장비 3.낚시템)
        public int      index;              // 인덱스
        public int      count;              // 갯수
    }
}
