/*
 * Describes the aquarium-list call: an empty request and a reply with every aquarium, the combined
 * aquarium effects and a maximum-fish record. Spawn it from the pool, call Request and read the
 * ResponseContext passed to Success.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class AquariumListService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AquariumListService()
        {

        }

        public string Url
        {
            get { return "/aquarium";}
        }

        public WaitForResponse<AquariumListService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AquariumListService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AquariumListService Spawn()
        {
            return ProtocolServicePool.Spawn<AquariumListService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Fields the server omits stay at their defaults: null for objects and lists, 0 for
            /// integers.
            /// </summary>
            public List<Aquarium> aquariums;
            public AquariumEffectsInfo aquarium_effects;
            public MaxFish max_fishes;
        }

        /// <summary>
        /// A nested type only so that JSON can fill the max_fishes object by its field names.
        /// </summary>
        [Serializable]
        public class MaxFish
        {
            public int aquarium_idx;        // 총 보유 수족관 중 사용중인 수족관 번호
            public int max_count;           // 수족관 1개가 가지고 있던 최대 생선
        }
    }
        
}
