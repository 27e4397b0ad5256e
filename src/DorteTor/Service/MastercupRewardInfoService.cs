/*
 * Sends mts_idx to /mastercup/reward/info and receives mastercup_rewards, a list of
 * Param.RankRewardRecord. The instance comes from ProtocolServicePool, and the reply is awaited
 * through the returned WaitForResponse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MastercupRewardInfoService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Stays 0 unless it is set before Request.
			/// </summary>
			public int mts_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<Param.RankRewardRecord> mastercup_rewards;
		}

		public MastercupRewardInfoService()
		{
		}

		public string Url { get { return "/mastercup/reward/info"; } }
		public WaitForResponse<MastercupRewardInfoService, MastercupRewardInfoService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MastercupRewardInfoService, MastercupRewardInfoService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MastercupRewardInfoService Spawn()
		{
			return ProtocolServicePool.Spawn<MastercupRewardInfoService>();
		}
	}
}
