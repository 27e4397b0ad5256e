/*
 * Requests an item reinforcement, with Url fixed at "/item/reinforce". The caller sets the item
 * index, cost type, coupon index and cost item index in Context, and Request sends them through
 * NetworkService.Request. The response reports a success flag plus updated Player data.
 */
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class ReinforceService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/item/reinforce"; }
        }

        public WaitForResponse<ReinforceService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ReinforceService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ReinforceService Spawn()
        {
            return ProtocolServicePool.Spawn<ReinforceService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int user_item_idx;                //! 유저 아이템 인덱스
			public int cost_Type;                    //! 필요 Type   1. 강화석, 2. 재화, 3. 정상품
			public int coupon_Index;                 //! 쿠폰 인덱스
			public int cost_Item_Idx;                //! 사용할 정상품 코스트
        }
        
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            /// <summary>
            /// success is a field of its own, so a response can arrive with it set to false. Read
            /// it rather than taking a completed call to mean the reinforcement happened.
            /// </summary>
            public bool success;
        }
    }
}
