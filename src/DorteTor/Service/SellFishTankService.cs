/*
 * Sells a single fish, with Url fixed at "/fishTank/sell". Unlike the sellAll and sellMax
 * requests, which take an aquarium index, this one names the fish by user_fish_idx.
 * NetworkService.Request carries Context, and the response holds Player, nickname and Aquarium.
 */
using 
DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class SellFishTankService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/fishTank/sell"; }
        }

        public WaitForResponse<SellFishTankService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<SellFishTankService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SellFishTankService Spawn()
        {
            return ProtocolServicePool.Spawn<SellFishTankService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			/// <summary>
			/// This is 0 on a new Context and is sent as it is if not set.
			/// </summary>
			public int user_fish_idx;		//! 판매하고자 하는 유저 물고기 인덱스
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
