/*
 * Fetches the reward result of a partner fishing session from "/partner/fishingrewardresult",
 * keyed by the session index in Context.idx. The response holds that session's PartnerBitingInfo
 * and a list of RewardItem entries, each a type, index and count. Spawn an instance, fill Context,
 * then call Request.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishingResultService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishingResultService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        /// <summary>
        /// _showIndicator defaults to true and goes unchanged into NetworkService.Request.
        /// </summary>
        public WaitForResponse<PartnerFishingResultService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishingResultService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishingResultService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishingResultService>();
        }

        private static readonly string URL = "/partner/fishingrewardresult";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int idx;     // 낚시 세션 인덱스
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public PartnerBitingInfo biting_info;
            public List<RewardItem> reward_info;
        }
    }
}
