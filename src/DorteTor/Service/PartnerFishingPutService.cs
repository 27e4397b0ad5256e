/*
 * Sends one idx to "/partner/put" and receives the resulting fish and aquarium data, the partner
 * status, the player account, and any dropped currencies, items, partner inventory entries and
 * gifts. Usage follows the pool pattern: Spawn, set Context.idx, then Request, which forwards this
 * instance and Context to NetworkService with the indicator flag.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishingPutService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishingPutService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        /// <summary>
        /// The returned WaitForResponse is parameterized by ResponseContext, which is the shape the
        /// reply is read into.
        /// </summary>
        public WaitForResponse<PartnerFishingPutService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishingPutService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishingPutService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishingPutService>();
        }

        private static readonly string URL = "/partner/put";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Fish fish;
            public Aquarium aquarium;
            public Partner partner_status;
            public Player player;
            public Currency drop_currencies;
            public List<Item> drop_items;
            public List<PartnerInven> drop_partner_invens;
            public List<Gift> drop_gifts;
        }
    }
}
