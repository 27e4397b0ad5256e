/*
 * Gives a fish to a partner's fishbowl through "/fishing/gift", naming the fishbowl, the partner
 * and the fish. The response returns the player account, the partner status and the updated
 * fishbowl entry. Follow Spawn, fill Context, then Request, which forwards this instance, Context
 * and the indicator flag to NetworkService.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PresentPartnerFishService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PresentPartnerFishService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PresentPartnerFishService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PresentPartnerFishService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PresentPartnerFishService Spawn()
        {
            return ProtocolServicePool.Spawn<PresentPartnerFishService>();
        }

        /// <summary>
        /// Unlike the other partner calls, this path sits under /fishing rather than /partner.
        /// </summary>
        private static readonly string URL = "/fishing/gift";

        #region Protocols.

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int fishbowl_id;     // 어항 인덱스
            public int partner_idx;     // 파트너 인덱스
            public int fish_idx;        // 물고기 인덱스
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            public Partner partner_status;
            public UserPartnerFishBowl user_fishbowl;
        }
        #endregion
    }
}
