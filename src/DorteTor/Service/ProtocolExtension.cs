using DorteTor.Service.Param;
using System;
using UnityEngine;
using BaseFrame;

namespace DorteTor.Service
{
    /// <summary> 프로토콜 컨테스트에 대한 확장 </summary>
    public static class ProtocolExtension
    {
        // 서버에서는 서버의 시간으로 UTC 타임으로 보내다행이지만, 입 출력은 UTC 타임을 무시하고 단순 시간으로 요청하고 있다. 
        // 근본적인 시간 정보에 대한 정확한 지표가 없어 이런 방법을 택하기로 함.
        public static string GetRewardDate(this FishCollection collection)
        {
            // Parsing goes through BF_Util.GetDateTimeCheck; ToShortDateString formats by the
            // device's current culture.
            return BF_Util.GetDateTimeCheck(collection.reward_time).ToShortDateString();
        }
        
        // 서버에서는 서버의 시간으로 UTC 타임으로 보내다행이지만, 입 출력은 UTC 타임을 무시하고 단순 시간으로 요청하고 있다. 
        // 근본적인 시간 정보에 대한 정확한 지표가 없어 이런 방법을 택하기로 함.
        public static string GetCompletedDate(this FishCollection collection)
        {
            // Same parsing as the reward date, so both dates show in one format.
            return BF_Util.GetDateTimeCheck(collection.complete_time).ToShortDateString();
        }
        
        /// <summary>
        /// Returns a DateTime instead of a string, so callers can compare it against the current
        /// time.
        /// </summary>
        public static DateTime GetEndTime(this PartnerBitingInfo bitingInfo)
        {
            return BF_Util.GetDateTimeCheck(bitingInfo.end_time);
        }
    }
}
