/*
 * Describes the aquarium extend call, which sends an aquarium index and gets back the player, a
 * nickname and the updated aquarium. Unlike BuyAquariumService, its reply has no fish list.
 */
using System;
using DorteTor.Service.Param;
using BaseFrame;
using UnityEngine;

namespace DorteTor.Service
{
    public class BuyAquariumSlotService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public BuyAquariumSlotService()
        {

        }

        public string Url
        {
            // GetUrl joins this path to the selected base URL.
            get { return "/aquarium/extend";}
        }

        public WaitForResponse<BuyAquariumSlotService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<BuyAquariumSlotService, ResponseContext>(this, Context, _showIndicator);
        }

        public static BuyAquariumSlotService Spawn()
        {
            return ProtocolServicePool.Spawn<BuyAquariumSlotService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// Serialized as the JSON key "aquarium_idx".
            /// </summary>
            public int aquarium_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            public string nickname;
            public Aquarium aquarium;
        }

    }
        
}
