/*
 * Puts a caught fish, identified by idx, into a partner's fishbowl through "/partner/bowlinput".
 * Call Spawn, set fishbowl_id, partner_idx and idx on Context, then call Request. The response
 * bundles the updated fishbowl, the partner status and the player account with any dropped
 * currencies, items, partner inventory entries and gifts.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishBowlAddService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishBowlAddService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        /// <summary>
        /// _showIndicator defaults to true and is passed straight through as the third argument of
        /// NetworkService.Request.
        /// </summary>
        public WaitForResponse<PartnerFishBowlAddService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishBowlAddService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishBowlAddService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishBowlAddService>();
        }

        private static readonly string URL = "/partner/bowlinput";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int fishbowl_id;
            public int partner_idx;
            public int idx;         // 낚은 물고기 인덱스
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public UserPartnerFishBowl user_fishbowl;
            public Partner partner_status;
            public Player player;
            public Currency drop_currencies;
            public List<Item> drop_items;
            public List<PartnerInven> drop_partner_invens;
            public List<Gift> drop_gifts;
        }
    }
}
