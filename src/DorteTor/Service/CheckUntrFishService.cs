/*
 * Calls "/untrfish/check" with request and response types that declare no fields of their own, so
 * the exchange carries only what RequestContextBase and ResponseContextBase define. Use Spawn,
 * then Request, and inspect the base response.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheckUntrFishService : ProtocolServiceBase
	{
		public CheckUntrFishService.RequestContext Context = new CheckUntrFishService.RequestContext();

		public string Url { get { return "/untrfish/check"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
		}

		public WaitForResponse<CheckUntrFishService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheckUntrFishService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheckUntrFishService Spawn()
		{
			return ProtocolServicePool.Spawn<CheckUntrFishService>();
		}
	}
}
