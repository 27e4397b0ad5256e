/*
 * Reads the partner bag from "/partner/bagread". Its RequestContext adds no fields, so the request
 * carries only what RequestContextBase defines, and the response returns the list of PartnerInven
 * slots. Use Spawn, then Request, which passes this instance, the empty Context and the indicator
 * flag to NetworkService.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerInventoryService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerInventoryService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        /// <summary>
        /// Nothing needs to be set on Context before calling this.
        /// </summary>
        public WaitForResponse<PartnerInventoryService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerInventoryService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerInventoryService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerInventoryService>();
        }

        private static readonly string URL = "/partner/bagread";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<PartnerInven> partner_items;
        }
    }
}
