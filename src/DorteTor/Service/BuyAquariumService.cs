/*
 * Describes the aquarium purchase call: the request names an aquarium index, and the reply returns
 * the player, a nickname, the aquarium and its fish.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class BuyAquariumService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public BuyAquariumService()
        {

        }

        public string Url
        {
            get { return "/aquarium/buy";}
        }

        public WaitForResponse<BuyAquariumService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<BuyAquariumService, ResponseContext>(this, Context, _showIndicator);
        }

        public static BuyAquariumService Spawn()
        {
            return ProtocolServicePool.Spawn<BuyAquariumService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// The only request field. The pooled instance keeps its last value until it is set
            /// again.
            /// </summary>
            public int aquarium_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            public string nickname;
            public Aquarium aquarium;
            public List<Fish> fishes;
        }

    }
        
}
