/*
 * Buys a grade-tier partner item through "/shop/buyGradePartnerItem". The request carries the same
 * purchase key and grade index as the other grade purchases, but the response returns partner
 * costume inventory data instead of a user item. Instances come from Spawn, and Context must be
 * filled before Request is called.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 등급 파트너 아이템 구매
	public class BuyGradePartnerItemService : ProtocolServiceBase
	{
		public BuyGradePartnerItemService.RequestContext Context = new BuyGradePartnerItemService.RequestContext();

		public string Url { get { return "/shop/buyGradePartnerItem"; } }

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
			/// Holds a single PartnerInven, not a list.
			/// </summary>
			public PartnerInven partner_inven;  // 파트너 의상 정보
		}

		public WaitForResponse<BuyGradePartnerItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<BuyGradePartnerItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public BuyGradePartnerItemService Spawn()
		{
			return ProtocolServicePool.Spawn<BuyGradePartnerItemService>();
		}
	}
}
