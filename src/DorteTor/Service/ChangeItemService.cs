/*
 * Swaps user items via "/item/change" by sending four user item index slots in one call. The
 * response declares no fields beyond ResponseContextBase, so callers get only what that base
 * carries.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 아이템 교체
	public class ChangeItemService : ProtocolServiceBase
	{
		public ChangeItemService.RequestContext Context = new ChangeItemService.RequestContext();

		public string Url { get { return "/item/change"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Any slot left unset is sent as zero, because int fields default to zero.
			/// </summary>
			public int user_item_idx_1;  // 유저 아이템 인덱스
			public int user_item_idx_2;  // 유저 아이템 인덱스
			public int user_item_idx_3;  // 유저 아이템 인덱스
			public int user_item_idx_4;  // 유저 아이템 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
		}

		public WaitForResponse<ChangeItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ChangeItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public ChangeItemService Spawn()
		{
			return ProtocolServicePool.Spawn<ChangeItemService>();
		}
	}
}
