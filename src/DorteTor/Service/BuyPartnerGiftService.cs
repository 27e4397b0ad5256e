/*
 * Buys a partner gift through "/partner/buygift", the one purchase in this set that is routed
 * under the partner path. It sends one shop item index and returns the player, payment details and
 * partner costume inventory. Spawn, set Context, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 파트너 선물 구매
	public class BuyPartnerGiftService : ProtocolServiceBase
	{
		public BuyPartnerGiftService.RequestContext Context = new BuyPartnerGiftService.RequestContext();

		public string Url { get { return "/partner/buygift"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// This is the only request field, and the server receives zero if it is never set.
			/// </summary>
			public int shop_item_idx;  // 상점 파트너 선물 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
			public int payment_flag;  // 0 : 무료, 1 : 유료
			public int user_payment_idx;  // 구입 유저 인덱스
			public PartnerInven partner_inven;  // 파트너 의상 정보
		}

		public WaitForResponse<BuyPartnerGiftService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<BuyPartnerGiftService, ResponseContext>(this, Context, _showIndicator);
		}

		static public BuyPartnerGiftService Spawn()
		{
			return ProtocolServicePool.Spawn<BuyPartnerGiftService>();
		}
	}
}
