/*
 * Describes the aquarium-detail call, whose reply holds one aquarium and its fish list. The
 * request context has no fields.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class AquariumDetailService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AquariumDetailService()
        {

        }

        public string Url
        {
            // GetUrl appends this string to the base URL unchanged.
            get { return "/aquarium/{aquarium_dix}";}
        }

        public WaitForResponse<AquariumDetailService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AquariumDetailService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AquariumDetailService Spawn()
        {
            return ProtocolServicePool.Spawn<AquariumDetailService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Aquarium aquarium;
            public List<Fish> fishes;
        }

    }
        
}
