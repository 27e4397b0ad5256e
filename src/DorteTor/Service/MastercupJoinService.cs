/*
 * Sends mts_idx to /mastercup/join. The reply declares no fields of its own, so the caller gets
 * nothing beyond what ResponseContextBase carries.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class MastercupJoinService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Defaults to 0 if it is not set before Request.
			/// </summary>
			public int mts_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
		}

		public MastercupJoinService()
		{
		}

		public string Url { get { return "/mastercup/join"; } }
		public WaitForResponse<MastercupJoinService, MastercupJoinService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MastercupJoinService, MastercupJoinService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MastercupJoinService Spawn()
		{
			return ProtocolServicePool.Spawn<MastercupJoinService>();
		}
	}
}
