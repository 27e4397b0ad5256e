/*
 * Sends mission_type to /mission and receives missions as a list of Param.Mission; Spawn supplies
 * a pooled instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MissionInfoListService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// An int code that is sent as 0 when left unset.
			/// </summary>
			public int mission_type;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<Param.Mission> missions;
		}

		public MissionInfoListService()
		{
		}

		public string Url { get { return "/mission"; } }
		/// <summary>
		/// The indicator flag defaults to true.
		/// </summary>
		public WaitForResponse<MissionInfoListService, MissionInfoListService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MissionInfoListService, MissionInfoListService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MissionInfoListService Spawn()
		{
			return ProtocolServicePool.Spawn<MissionInfoListService>();
		}
	}
}
