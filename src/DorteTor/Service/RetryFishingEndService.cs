/*
 * Sends stage_idx through NetworkService.Request, with Url fixed at "/fishing/retryEnd".
 * ResponseContext adds no fields, so callers get only what ResponseContextBase provides.
 */
using 
DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class RetryFishingEndService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/fishing/retryEnd"; }
        }

        public WaitForResponse<RetryFishingEndService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RetryFishingEndService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RetryFishingEndService Spawn()
        {
            return ProtocolServicePool.Spawn<RetryFishingEndService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			/// <summary>
			/// This is 0 on a new Context, so set it before Request.
			/// </summary>
			public int stage_idx;
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
        }
    }
}
