using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 아이템 교환
	public class ExchangeItemService : ProtocolServiceBase
	{
		/// <summary>
		/// Fill all three fields before Request.
		/// </summary>
		public ExchangeItemService.RequestContext Context = new ExchangeItemService.RequestContext();

		public string Url { get { return "/item/exchange"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int item_trade_idx;  // 아이템 trade 인덱스
			/// <summary>
			/// The number of times the trade is applied.
			/// </summary>
			public int item_trade_count;  // 아이템 trade 수량
			public int user_item_idx;  // 유저 아이템 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
			/// <summary>
			/// Expect either exchange_item or exchange_partner_item to be filled, depending on the
			/// output kind.
			/// </summary>
			public Item exchange_item;  // 유저 아이템
			public PartnerInven exchange_partner_item;  // 파트너 의상 정보
			/// <summary>
			/// The spelling succes_type matches the server key; 1 means success and 2 means
			/// failure.
			/// </summary>
			public int succes_type;  // 1 : 레시피 성공, 2 : 레시피 실패
		}

		/// <summary>
		/// The indicator flag is forwarded to NetworkService.
		/// </summary>
		public WaitForResponse<ExchangeItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ExchangeItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public ExchangeItemService Spawn()
		{
			return ProtocolServicePool.Spawn<ExchangeItemService>();
		}
	}
}
