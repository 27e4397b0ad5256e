/*
 * Buys a grade-tier item via "/shop/buyGradeItem". The request matches the grade mileage purchase,
 * while the response also returns the user item that was granted. Spawn an instance, set Context,
 * then wait on the WaitForResponse returned by Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 등급 아이템 구매
	public class BuyGradeItemService : ProtocolServiceBase
	{
		public BuyGradeItemService.RequestContext Context = new BuyGradeItemService.RequestContext();

		public string Url { get { return "/shop/buyGradeItem"; } }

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
			/// <summary>
			/// This is the only field that sets this response apart from the grade mileage purchase
			/// response.
			/// </summary>
			public Item item;  // 유저 아이템
		}

		public WaitForResponse<BuyGradeItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<BuyGradeItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public BuyGradeItemService Spawn()
		{
			return ProtocolServicePool.Spawn<BuyGradeItemService>();
		}
	}
}
