using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 튜토리얼 진행 정보
    /// </summary>
    [Serializable]
    public class Tutorial
    {
        /// <summary>
        /// Only the current step is stored; steps already passed are not listed.
        /// </summary>
        public int      idx;
        public int      current_step;
    }
}
