/*
 * Requests a fishing retry for a stage, with Url fixed at "/fishing/retry". A spawned instance
 * sends stage_idx via NetworkService.Request, and the response returns RetryInfo alongside
 * refreshed Player data.
 */
using 
DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class RetryFishingService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/fishing/retry"; }
        }

        public WaitForResponse<RetryFishingService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RetryFishingService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RetryFishingService Spawn()
        {
            return ProtocolServicePool.Spawn<RetryFishingService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			public int stage_idx;
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// StageSelectService's StageExtraInfo uses this same RetryInfo type, so both replies
            /// describe retries in one shape.
            /// </summary>
            public RetryInfo retry_info;
            public Player player;
        }
    }
}
