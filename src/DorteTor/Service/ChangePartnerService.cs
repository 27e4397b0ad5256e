/*
 * Requests a partner change through "/partner/partnerChange", sending a partner index and a
 * user-side index, and receives partner info as a list. Spawn, set both fields, then call Request.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 파트너 교체
	public class ChangePartnerService : ProtocolServiceBase
	{
		public ChangePartnerService.RequestContext Context = new ChangePartnerService.RequestContext();

		public string Url { get { return "/partner/partnerChange"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int partner_idx;  // 파트너 인덱스
			public int item_idx;  // 파트너 item_idx 아님, 유저 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			/// <summary>
			/// The name is spelled parner_info, and code reading the reply must use that exact
			/// spelling.
			/// </summary>
			public List<Partner> parner_info;
		}

		public WaitForResponse<ChangePartnerService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ChangePartnerService, ResponseContext>(this, Context, _showIndicator);
		}

		static public ChangePartnerService Spawn()
		{
			return ProtocolServicePool.Spawn<ChangePartnerService>();
		}
	}
}
