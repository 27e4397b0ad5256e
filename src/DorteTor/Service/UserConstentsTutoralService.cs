/*
 * Sends a contents type, with Url fixed at "/contentstutoriastate", and receives a
 * ContentsTutorialType value in contentstutorial. A spawned instance fills Context.contents_type,
 * and Request forwards it through NetworkService.Request.
 */
using 
DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class UserConstentsTutoralService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/contentstutoriastate"; }
        }

        public WaitForResponse<UserConstentsTutoralService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<UserConstentsTutoralService, ResponseContext>(this, Context, _showIndicator);
        }

        public static UserConstentsTutoralService Spawn()
        {
            return ProtocolServicePool.Spawn<UserConstentsTutoralService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// This is an int that starts at 0 on a new Context, and it is sent without any check
            /// here.
            /// </summary>
            public int contents_type; // 컨텐츠 타입
        }
        
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// The reply comes back typed as ContentsTutorialType, unlike the plain int sent in the
            /// request.
            /// </summary>
            public ContentsTutorialType contentstutorial;
        }
    }
}
