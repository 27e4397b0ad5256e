/*
 * Requests a grade-tier mileage purchase at "/shop/buyGradeCurrencyItem", sending a purchase key
 * and a grade shop index. Get an instance through Spawn, set both Context fields, then call
 * Request; the response has the same shape as the plain mileage purchase.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 마일리지 등급 구매
	public class BuyGradeCurrencyItemService : ProtocolServiceBase
	{
		public BuyGradeCurrencyItemService.RequestContext Context = new BuyGradeCurrencyItemService.RequestContext();

		public string Url { get { return "/shop/buyGradeCurrencyItem"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int gs_purchase_key;  // 구글 구매 인덱스
			public int grade_shop_idx;  // 등급 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
			public int payment_flag;  // 0 : 무료, 1 : 유료
			public int user_payment_idx;  // 구입 유저 인덱스
		}

		/// <summary>
		/// _showIndicator, this instance and Context are handed unchanged to
		/// NetworkService.Request.
		/// </summary>
		public WaitForResponse<BuyGradeCurrencyItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<BuyGradeCurrencyItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public BuyGradeCurrencyItemService Spawn()
		{
			return ProtocolServicePool.Spawn<BuyGradeCurrencyItemService>();
		}
	}
}
