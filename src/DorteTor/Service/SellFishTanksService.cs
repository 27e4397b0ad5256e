/*
 * Sends a request to sell fish tanks, given a list of user fish indexes. The instance comes from
 * the service pool through Spawn. Callers fill Context and then call Request, which passes this
 * service and Context to NetworkService. The response carries the updated player, the aquarium and
 * a list of fish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    /// <summary>
    /// 수조 판매
    /// </summary>
    public class SellFishTanksService : ProtocolServiceBase
    {
        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public List<int> user_fish_idxes;
        }

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            public Aquarium aquarium;
            public List<Fish> fishes;
        }

        public RequestContext Context = new RequestContext();

        public string Url
        {
            get { return "/fishTank/sells"; }
        }

        public WaitForResponse<SellFishTanksService, ResponseContext> Request(bool _showIndicator = true)
        {
            // Context is passed to NetworkService as it is at this moment, so it must be filled in
            // before Request is called.
            return NetworkService.Request<SellFishTanksService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SellFishTanksService Spawn()
        {
            // Instances come from ProtocolServicePool rather than being created with new.
            return ProtocolServicePool.Spawn<SellFishTanksService>();
        }
    }
}
