using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 포식자로 인한 낚시 실패 횟수(Redis->라이브)
    /// </summary>
    [Serializable]
    public class RetryInfo
    {
        /// <summary>
        /// Plain counters from the server; the client does no arithmetic on them here.
        /// </summary>
        public int count;
        public int predator_seen;
        public int remain_hp;
    }
}
