/*
 * Requests the fishbowl reward for a fishbowl and partner pair through "/partner/fishbowlreward".
 * After Spawn and filling Context, Request forwards this instance and Context to NetworkService.
 * The response returns the updated player account; the dropped currencies, items, partner
 * inventory entries and gifts; and the fishbowl entry as it stands after the reward.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishBowlRewardService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerFishBowlRewardService()
        {
        }

        /// <summary>
        /// Url is the only public way to read the private URL path.
        /// </summary>
        public string Url
        { 
            get { return URL; } 
        }

        public WaitForResponse<PartnerFishBowlRewardService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerFishBowlRewardService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerFishBowlRewardService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerFishBowlRewardService>();
        }

        private static readonly string URL = "/partner/fishbowlreward";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int fishbowl_id;
            public int partner_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            public Currency drop_currencies;
            public List<Item> drop_items;
            public List<PartnerInven> drop_partner_invens;
            public List<Gift> drop_gifts;
            public UserPartnerFishBowl user_fishbowl;
        }
    }
}
