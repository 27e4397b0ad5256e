/*
 * Changes a partner's costume via "/partner/dresschange", sending the partner, item type and item
 * index, and receives the current costume list. Spawn an instance, set all three Context fields,
 * then call Request.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class ChangeCostumeService : ProtocolServiceBase
    {
        public ChangeCostumeService.RequestContext Context = new ChangeCostumeService.RequestContext();

        public string Url { get { return "/partner/dresschange"; } }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// All three fields default to zero unless they are set before Request is called.
            /// </summary>
            public int partner_idx;
            public int item_type;
            public int item_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<Costume> cur_costum;
        }

        public WaitForResponse<ChangeCostumeService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ChangeCostumeService, ResponseContext>(this, Context, _showIndicator);
        }

        static public ChangeCostumeService Spawn()
        {
            return ProtocolServicePool.Spawn<ChangeCostumeService>();
        }
    }
}
