/*
 * Reads the player's supply boxes from "/shop/buyRead" with an empty request. The response gives
 * supply_box_filled_size and a list of SupplyBox slots, each a slot index, a box kind and a count.
 * Spawn an instance, then call Request; nothing needs setting on Context.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class ReadboxesService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public ReadboxesService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<ReadboxesService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ReadboxesService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ReadboxesService Spawn()
        {
            return ProtocolServicePool.Spawn<ReadboxesService>();
        }

        private static readonly string URL = "/shop/buyRead";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// This value arrives as a separate int alongside the list and is not computed from
            /// supply_box here.
            /// </summary>
            public int supply_box_filled_size;
            public List<SupplyBox> supply_box;
        }
    }
}
