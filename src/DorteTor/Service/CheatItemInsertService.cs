/*
 * Inserts an item, given by index and count, through "/cheat/item/insert". The response has three
 * result slots: a user item, partner costume inventory and a supply box. Spawn an instance, set
 * both Context fields, then call Request and read whichever slots the reply fills.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheatItemInsertService : ProtocolServiceBase
	{
		public CheatItemInsertService.RequestContext Context = new CheatItemInsertService.RequestContext();

		public string Url { get { return "/cheat/item/insert"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int item_idx;  // 아이템 인덱스
			public int item_count;  // 종류에 따른 수량
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Item item;  // 유저 아이템
			public PartnerInven partner_inven;  // 파트너 의상 정보
			public SupplyBox supply_box;  // 미끼 상자 정보
		}

		public WaitForResponse<CheatItemInsertService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatItemInsertService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatItemInsertService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatItemInsertService>();
		}
	}
}
