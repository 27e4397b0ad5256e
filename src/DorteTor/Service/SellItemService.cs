/*
 * Sells a user item, with Url fixed at "/item/sell". The caller sets the item index, a currency
 * type and a count in Context, and Request sends them via NetworkService.Request. The response
 * returns only refreshed Player data.
 */
using 
DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class SellItemService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/item/sell"; }
        }

        public WaitForResponse<SellItemService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<SellItemService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SellItemService Spawn()
        {
            return ProtocolServicePool.Spawn<SellItemService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int user_item_idx;   //! 판매하고자 하는 유저 아이템의 index
			public int item_type;       //! 판매시 재화 타입
			/// <summary>
			/// The count travels as a plain int with no bound checked here, and a new Context
			/// starts it at 0.
			/// </summary>
			public int item_count;      //! 판매하고자 하는 아이템 개수
		}
        
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;   //! 골드, 프리미엄 재화 반영.
        }
    }
}
