/*
 * Requests "/partner/changeFishBowl" with a fishbowl id and partner index and receives the
 * fishbowl entries to refresh as a List. The flow is Spawn from ProtocolServicePool, fill Context,
 * then Request, which forwards this instance, Context and the indicator flag to NetworkService.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishBowlChangeService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishBowlChangeService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerFishBowlChangeService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishBowlChangeService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishBowlChangeService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishBowlChangeService>();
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
            /// <summary>
            /// Declared as a List, unlike the array in PartenrFishBowlChangeService for the same
            /// path; both hold UserPartnerFishBowl entries.
            /// </summary>
            public List<UserPartnerFishBowl> user_fishbowl;     // 갱신할 어항 정보
        }
    }
}
