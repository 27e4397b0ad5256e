/*
 * Applies a given number of reinforcements to one user item through "/cheat/item/reinforce" and
 * receives that item back. Spawn, set the user item index and reinforce count in Context, call
 * Request, then read the item from the response.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheatItemReinForceService : ProtocolServiceBase
	{
		public CheatItemReinForceService.RequestContext Context = new CheatItemReinForceService.RequestContext();

		public string Url { get { return "/cheat/item/reinforce"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int user_item_idx;  // 유저 itme 인덱스
			public int reinforce_count;  // 강화 횟수
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Item item;  // 유저 아이템
		}

		public WaitForResponse<CheatItemReinForceService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatItemReinForceService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatItemReinForceService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatItemReinForceService>();
		}
	}
}
