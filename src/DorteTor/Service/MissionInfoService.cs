/*
 * Fetches a single mission: mission_idx goes to /mission/info and the reply holds one
 * Param.Mission. MissionInfoListService returns a list by type instead.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class MissionInfoService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Sent as 0 if it is not set before Request.
			/// </summary>
			public int mission_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Mission mission;
		}

		public MissionInfoService()
		{
		}

		public string Url { get { return "/mission/info"; } }
		public WaitForResponse<MissionInfoService, MissionInfoService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MissionInfoService, MissionInfoService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MissionInfoService Spawn()
		{
			return ProtocolServicePool.Spawn<MissionInfoService>();
		}
	}
}
