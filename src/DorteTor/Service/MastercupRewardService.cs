/*
 * Sends mts_idx to /mastercup/reward; the reply declares no fields of its own.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class MastercupRewardService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int mts_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
		}

		public MastercupRewardService()
		{
		}

		public string Url { get { return "/mastercup/reward"; } }
		/// <summary>
		/// Unlike the other services, Request takes no indicator argument and always passes true,
		/// so this call always shows the indicator.
		/// </summary>
		public WaitForResponse<MastercupRewardService, MastercupRewardService.ResponseContext> Request()
		{
			return NetworkService.Request<MastercupRewardService, MastercupRewardService.ResponseContext>(this, Context, true);
		}

		public static MastercupRewardService Spawn()
		{
			return ProtocolServicePool.Spawn<MastercupRewardService>();
		}
	}
}
