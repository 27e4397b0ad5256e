/*
 * Sends mts_idx to /mastercup/ranking/ig and receives ranking_wr as a single Param.Ranking plus
 * rankings as a list. Unlike MastercupRankingInfoService, the request has no first_rank or count,
 * so it asks for no range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MastercupRankingInGameInfoService : ProtocolServiceBase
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
			/// <summary>
			/// ranking_wr is a single entry kept separate from the list.
			/// </summary>
			public Param.Ranking ranking_wr;
			public List<Param.Ranking> rankings;
		}

		public MastercupRankingInGameInfoService()
		{
		}

		public string Url { get { return "/mastercup/ranking/ig"; } }
		public WaitForResponse<MastercupRankingInGameInfoService, MastercupRankingInGameInfoService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MastercupRankingInGameInfoService, MastercupRankingInGameInfoService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MastercupRankingInGameInfoService Spawn()
		{
			return ProtocolServicePool.Spawn<MastercupRankingInGameInfoService>();
		}
	}
}
