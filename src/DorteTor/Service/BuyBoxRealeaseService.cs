/*
 * Describes the buyRealease shop call, which sends one index and receives the player, currencies,
 * and lists of supply boxes, items, partner inventory and reward view items.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class BuyboxRealeaseService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public BuyboxRealeaseService()
        {

        }

        public string Url
        {
            // The path is sent exactly as spelled here, so renaming it changes the server
            // endpoint.
            get { return "/shop/buyRealease";}
        }

        public WaitForResponse<BuyboxRealeaseService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<BuyboxRealeaseService, ResponseContext>(this, Context, _showIndicator);
        }

        public static BuyboxRealeaseService Spawn()
        {
            return ProtocolServicePool.Spawn<BuyboxRealeaseService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            public Currency currencies;
            /// <summary>
            /// Each list may be null when the server omits it.
            /// </summary>
            public List<SupplyBox> supply_box;
            public List<Item> item;
            public List<PartnerInven> partner_inven;
            public List<RewardBoxItem> reward_view_items;	//보상 보기
        }

    }
        
}
