/*
 * Requests master cup rankings. Context names the schedule by mts_idx and the range by first_rank
 * and count. The reply carries the entries in rankings, the player's own entry, mts_status, last
 * and next renew times as strings, the player's reward state and next_rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MastercupRankingInfoService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int mts_idx;
			/// <summary>
			/// first_rank and count both default to 0 if left unset, so set them before Request.
			/// </summary>
			public int first_rank;
			public int count;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public int mts_status;
			public List<Param.Ranking> rankings;
			public Param.Ranking player_rank;
			public string last_renew_time;
			public string next_renew_time;
			public bool player_reward_received;
			public int player_reward_index;
			public int next_rank;
		}

		public MastercupRankingInfoService()
		{
		}

		public string Url { get { return "/mastercup/ranking"; } }

		public WaitForResponse<MastercupRankingInfoService, MastercupRankingInfoService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MastercupRankingInfoService, MastercupRankingInfoService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MastercupRankingInfoService Spawn()
		{
			return ProtocolServicePool.Spawn<MastercupRankingInfoService>();
		}
	}
}
