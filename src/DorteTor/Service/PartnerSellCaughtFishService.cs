/*
 * Sells a partner-caught fish, identified by idx, through "/partner/sell". The response returns
 * the partner status, the player account, and any dropped currencies, items, partner inventory
 * entries and gifts. The flow is Spawn, set Context.idx, then Request, which forwards this
 * instance and Context to NetworkService along with the indicator flag.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerSellCaughtFishService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerSellCaughtFishService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerSellCaughtFishService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerSellCaughtFishService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerSellCaughtFishService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerSellCaughtFishService>();
        }

        private static readonly string URL = "/partner/sell";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// PartnerFishingSellFishService shares this path, but this response shape has no fish
            /// or aquarium fields.
            /// </summary>
            public Partner partner_status;
            public Player player;
            public Currency drop_currencies;
            public List<Item> drop_items;
            public List<PartnerInven> drop_partner_invens;
            public List<Gift> drop_gifts;
        }
    }
}
