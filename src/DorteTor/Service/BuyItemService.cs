/*
 * Buys a regular shop item at "/shop/buyItem", identified by one shop item index, and returns the
 * player, payment details and the resulting user item. Spawn, set Context.shop_item_idx, then call
 * Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 일반 아이템 구매
	public class BuyItemService : ProtocolServiceBase
	{
		public BuyItemService.RequestContext Context = new BuyItemService.RequestContext();

		public string Url { get { return "/shop/buyItem"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int shop_item_idx;  // 상점 아이템 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
			public int payment_flag;  // 0 : 무료, 1 : 유료
			public int user_payment_idx;  // 구입 유저 인덱스
			public Item item;  // 유저 아이템
		}

		/// <summary>
		/// The returned WaitForResponse is typed to this service and its ResponseContext.
		/// </summary>
		public WaitForResponse<BuyItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<BuyItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public BuyItemService Spawn()
		{
			return ProtocolServicePool.Spawn<BuyItemService>();
		}
	}
}
