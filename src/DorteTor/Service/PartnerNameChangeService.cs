/*
 * Renames a partner through "/partner/nameChange", sending the partner index and the new name as
 * change_name. Callers Spawn an instance, fill Context and call Request. The response carries the
 * updated partner status and the player account.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerNameChangeService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerNameChangeService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerNameChangeService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerNameChangeService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerNameChangeService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerNameChangeService>();
        }

        private static readonly string URL = "/partner/nameChange";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int partner_idx;
            /// <summary>
            /// The name is sent as a plain string; this class applies no length or content check.
            /// </summary>
            public string change_name;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Partner partner_status;
            public Player player;
        }
    }
}
