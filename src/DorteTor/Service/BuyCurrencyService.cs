/*
 * Sends a mileage-shop purchase for one shop item to "/shop/buy" and yields the updated player
 * plus payment details. Callers get an instance with Spawn, fill Context.shop_item_idx, then call
 * Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 마일리지 구매
	public class BuyCurrencyService : ProtocolServiceBase
	{
		/// <summary>
		/// Created once with the instance, not per Request call, so its fields must be set before
		/// Request is called.
		/// </summary>
		public BuyCurrencyService.RequestContext Context = new BuyCurrencyService.RequestContext();

		public string Url { get { return "/shop/buy"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int shop_item_idx;  // 상점 마일리지 아이템 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
			public int payment_flag;  // 0 : 무료, 1 : 유료
			public int user_payment_idx;  // 구입 유저 인덱스
		}

		public WaitForResponse<BuyCurrencyService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<BuyCurrencyService, ResponseContext>(this, Context, _showIndicator);
		}

		static public BuyCurrencyService Spawn()
		{
			return ProtocolServicePool.Spawn<BuyCurrencyService>();
		}
	}
}
