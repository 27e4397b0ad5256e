/*
 * Sends mission_idx to /mission/accept and receives the resulting Param.Mission, whose state and
 * count come from the reply.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class MissionAcceptService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Set this before Request; an unset value goes out as 0.
			/// </summary>
			public int mission_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Mission mission;
		}

		public MissionAcceptService()
		{
		}

		public string Url { get { return "/mission/accept"; } }
		public WaitForResponse<MissionAcceptService, MissionAcceptService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MissionAcceptService, MissionAcceptService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MissionAcceptService Spawn()
		{
			return ProtocolServicePool.Spawn<MissionAcceptService>();
		}
	}
}
