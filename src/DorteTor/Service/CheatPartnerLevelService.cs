/*
 * Sets a partner's level through "/cheat/partner/lvup" and returns the resulting partner. The
 * request names only the target level, not which partner, so the partner is not chosen in this
 * class.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheatPartnerLevelService : ProtocolServiceBase
	{
		public CheatPartnerLevelService.RequestContext Context = new CheatPartnerLevelService.RequestContext();

		public string Url { get { return "/cheat/partner/lvup"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Defaults to zero if not assigned before Request is called.
			/// </summary>
			public int change_lv;  // 변경할 레벨 정보
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Partner partner;  // 파트너 정보
		}

		public WaitForResponse<CheatPartnerLevelService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatPartnerLevelService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatPartnerLevelService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatPartnerLevelService>();
		}
	}
}
