/*
 * Has the same request and reply shape as MissionAcceptService but targets /mission/giveup:
 * mission_idx goes in and one Param.Mission comes out.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class MissionGiveupService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Must be set on Context before Request; otherwise 0 is sent.
			/// </summary>
			public int mission_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			/// <summary>
			/// A single mission comes back, not the whole list.
			/// </summary>
			public Param.Mission mission;
		}

		public MissionGiveupService()
		{
		}

		public string Url { get { return "/mission/giveup"; } }
		public WaitForResponse<MissionGiveupService, MissionGiveupService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MissionGiveupService, MissionGiveupService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MissionGiveupService Spawn()
		{
			return ProtocolServicePool.Spawn<MissionGiveupService>();
		}
	}
}
