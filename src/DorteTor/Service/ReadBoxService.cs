/*
 * Asks for supply box data, with Url fixed at "/shop/buyRead". Spawn obtains an instance through
 * ProtocolServicePool, Request hands it and its empty Context to NetworkService.Request, and the
 * awaited ResponseContext carries a list of SupplyBox entries.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReadBoxService : ProtocolServiceBase
    {            
        public string Url
        {			
            get { return "/shop/buyRead"; }
        }

        /// <summary>
        /// This overload takes no indicator argument, so the flag it passes is always true.
        /// </summary>
        public WaitForResponse<ReadBoxService, ResponseContext> Request()
        {
            return NetworkService.Request<ReadBoxService, ResponseContext>(this, Context, true);
		}

        public static ReadBoxService Spawn()
        {
            return ProtocolServicePool.Spawn<ReadBoxService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<Param.SupplyBox> supply_box;
        }
    }
}
