/*
 * Calls with an empty request, with Url fixed at "/tierup", and receives refreshed Player data.
 * Callers Spawn an instance, await Request, then read player from the ResponseContext.
 */
using 
DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class TierUpService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/tierup"; }
        }

        public WaitForResponse<TierUpService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<TierUpService, ResponseContext>(this, Context, _showIndicator);
        }

        public static TierUpService Spawn()
        {
            return ProtocolServicePool.Spawn<TierUpService>();
        }

        /// <summary>
        /// It declares no fields, so nothing needs to be set on Context before Request is called.
        /// </summary>
        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;	// 갱신된 유저 정보
        }
    }
}
