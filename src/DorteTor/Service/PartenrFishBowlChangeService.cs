/*
 * Sends a fishbowl and partner pair to "/partner/changeFishBowl" and receives the updated fishbowl
 * entries as an array. Callers get an instance from Spawn, fill Context, then call Request, which
 * hands this object and Context to NetworkService and returns a WaitForResponse typed on
 * ResponseContext.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartenrFishBowlChangeService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartenrFishBowlChangeService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartenrFishBowlChangeService, ResponseContext> Request()
        {
            // The third argument is fixed to true here, whereas PartnerFishBowlChangeService, on
            // the same path, lets callers choose it.
            return NetworkService.Request<PartenrFishBowlChangeService, ResponseContext>(this, Context, true);
        }

        public static PartenrFishBowlChangeService Spawn()
        {
            return ProtocolServicePool.Spawn<PartenrFishBowlChangeService>();
        }

        private static readonly string URL = "/partner/changeFishBowl";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int fishbowl_id;
            public int partner_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public UserPartnerFishBowl[] user_fishbowl;     // 갱신할 어항 정보
        }
    }
}
