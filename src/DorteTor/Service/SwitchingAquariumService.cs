/*
 * Switches the current aquarium, with Url fixed at "/aquarium/changeaquariums". The caller sets
 * aquarium_idx on Context, and Request sends it through NetworkService.Request. The reply returns
 * one Aquarium object.
 */
using 
DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class SwitchingAquariumService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/aquarium/changeaquariums"; }
        }

        /// <summary>
        /// The indicator flag defaults to true and goes to NetworkService.Request along with this
        /// instance and Context.
        /// </summary>
        public WaitForResponse<SwitchingAquariumService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<SwitchingAquariumService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SwitchingAquariumService Spawn()
        {
            return ProtocolServicePool.Spawn<SwitchingAquariumService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			public int aquarium_idx;		//! 수조 인덱스
		}

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Aquarium aquarium;	//! 현재 나의 수조
		}
    }
}
