/*
 * Requests a bag extension through "/bag/extend". The request carries no fields of its own and the
 * response returns only the updated player, so callers Spawn and then call Request without
 * touching Context.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class ExtendBagService : ProtocolServiceBase
	{
		public ExtendBagService.RequestContext Context = new ExtendBagService.RequestContext();

		public string Url { get { return "/bag/extend"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
		}

		public WaitForResponse<ExtendBagService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ExtendBagService, ResponseContext>(this, Context, _showIndicator);
		}

		static public ExtendBagService Spawn()
		{
			return ProtocolServicePool.Spawn<ExtendBagService>();
		}
	}
}
