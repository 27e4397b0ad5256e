/*
 * Takes an aquarium_idx in Context, with Url fixed at "/fishTank/sellAll". Request forwards it
 * through NetworkService.Request. The reply returns updated Player data, a nickname string and the
 * resulting Aquarium.
 */
using 
DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class SellAllFishTankService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/fishTank/sellAll"; }
        }

        public WaitForResponse<SellAllFishTankService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<SellAllFishTankService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SellAllFishTankService Spawn()
        {
            return ProtocolServicePool.Spawn<SellAllFishTankService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			public int aquarium_idx;     //! 어항 인덱스
		}

        public RequestContext Context = new RequestContext();

        /// <summary>
        /// Its fields match SellFishTankService and SellMaxFishTankService, so the three responses
        /// can be handled the same way.
        /// </summary>
        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;               //! 골드, 프리미엄 재화 반영.
			public string nickname;
            public Aquarium aquarium;
		}
    }
}
