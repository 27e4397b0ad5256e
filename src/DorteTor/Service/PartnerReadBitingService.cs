/*
 * Reads partner fishing sessions from "/partner/readfishing" with an empty request and receives a
 * list of PartnerBitingInfo entries. Spawn an instance and call Request; no Context field needs
 * setting first.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerReadBitingService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerReadBitingService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerReadBitingService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerReadBitingService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerReadBitingService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerReadBitingService>();
        }

        /// <summary>
        /// PartnerFishCollectionService targets the same path but reads a single flat Response
        /// instead of a list.
        /// </summary>
        private static readonly string URL = "/partner/readfishing";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Each entry's end_time can be parsed by ProtocolExtension.GetEndTime.
            /// </summary>
            public List<PartnerBitingInfo> biting_info;         // 파트너정보
        }
    }
}
