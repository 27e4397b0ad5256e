using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 보급상자 한 종류에 대한 보상 정보(Json->라이브)
    /// </summary>
    [Serializable]
    public class RewardBoxItem
    {
        /// <summary>
        /// Unlike RewardItem, reward_type here is a bool, so the two types are not interchangeable.
        /// </summary>
        public int      type;
        public int      index;
        public int      count;
        public bool     reward_type;
    }
}
