/*
 * Loads shop state with an empty request, with Url fixed at "/shop/v2/info". The response returns
 * event data, two lists of shop and shop-tab indices, and the UserShopProductEx product list. All
 * of it is read from the WaitForResponse handle that Request gets from NetworkService.Request.
 */
using 
DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ShopInfomaitionService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/shop/v2/info"; }
        }

        public WaitForResponse<ShopInfomaitionService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ShopInfomaitionService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ShopInfomaitionService Spawn()
        {
            return ProtocolServicePool.Spawn<ShopInfomaitionService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {

        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<Event> events;					// 쇼핑몰 이벤트 정보
			/// <summary>
			/// shop_idxes and shop_tab_idxes are independent lists of ints, and nothing in this
			/// type ties an entry in one to an entry in the other.
			/// </summary>
			public List<int> shop_idxes;//! 변경된 ShopIdxes
			public List<int> shop_tab_idxes;//! 변경된 ShopIdxes 
			public List<UserShopProductEx> products;			// 쇼핑몰 상품 정보
		}
    }
}
