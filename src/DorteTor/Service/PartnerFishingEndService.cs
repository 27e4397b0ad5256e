/*
 * Posts to "/partner/fishingend" with a session idx and a cost_check value and receives only the
 * updated player account. Obtain the instance from Spawn, fill Context, then call Request, which
 * forwards this object, Context and the indicator flag to NetworkService.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishingEndService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishingEndService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerFishingEndService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishingEndService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishingEndService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishingEndService>();
        }

        private static readonly string URL = "/partner/fishingend";

        [Serializable]
        public class RequestContext : RequestContextBase
        {      
            public int idx;
            public int cost_check;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Player is the only field returned; no session data comes back from this call.
            /// </summary>
            public Player player;           // 계정
        }
    }
}
