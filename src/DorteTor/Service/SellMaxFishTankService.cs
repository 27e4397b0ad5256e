/*
 * Sends an aquarium index, with Url fixed at "/fishTank/sellMax", and receives Player data, a
 * nickname and the updated Aquarium. The request and response fields are the same as
 * SellAllFishTankService; only the Url differs.
 */
using 
DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class SellMaxFishTankService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/fishTank/sellMax"; }
        }

        /// <summary>
        /// Forwards this instance, its Context and the indicator flag to NetworkService.Request.
        /// </summary>
        public WaitForResponse<SellMaxFishTankService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<SellMaxFishTankService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SellMaxFishTankService Spawn()
        {
            return ProtocolServicePool.Spawn<SellMaxFishTankService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			public int aquarium_idx;     //! 어항 인덱스
		}

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;               //! 골드, 프리미엄 재화 반영.
			public string nickname;
            public Aquarium aquarium;
		}
    }
}
