/*
 * Requests partner fishing at "/partner/fishing" for a stage and partner, with hook_multiple
 * giving how many extra action points to spend. Spawn an instance, fill Context, then call
 * Request. The response gives the new PartnerBitingInfo session and the updated player account.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishingCastingService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishingCastingService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerFishingCastingService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishingCastingService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishingCastingService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishingCastingService>();
        }

        private static readonly string URL = "/partner/fishing";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int stage_idx;       // 스테이지 IDX
            public int partner_idx;     // 파트너 IDX
            public int hook_multiple;   // 추가 행동력 갯수
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Its end_time string can be turned into a DateTime with ProtocolExtension.GetEndTime.
            /// </summary>
            public PartnerBitingInfo biting_info;
            public Player player;
        }
    }
}
