/*
 * Empties one class of user items through "/item/clear", chosen by a single item type code. The
 * response declares no fields beyond ResponseContextBase.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 유저 아이템 비우기
	public class ClearItemService : ProtocolServiceBase
	{
		public ClearItemService.RequestContext Context = new ClearItemService.RequestContext();

		public string Url { get { return "/item/clear"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// If this is left unset, 0 is sent, which by the note selects equipped items.
			/// </summary>
			public int item_type;  // 0 : 장착, 1 : 인벤토리, 2 : 보관함
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
		}

		public WaitForResponse<ClearItemService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ClearItemService, ResponseContext>(this, Context, _showIndicator);
		}

		static public ClearItemService Spawn()
		{
			return ProtocolServicePool.Spawn<ClearItemService>();
		}
	}
}
