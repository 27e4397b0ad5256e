/*
 * Requests master cup schedules with no request fields. It receives mastercup_schedules, each a
 * Param.MasterCupSchedule carrying its own nested MasterCup, together with a server_time string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MastercupInfoService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{

            public string server_time;

			/// <summary>
			/// The join, ranking and reward requests in this folder each take an int mts_idx, which
			/// is the same field name each schedule carries.
			/// </summary>
			public List<Param.MasterCupSchedule> mastercup_schedules;
		}

		public MastercupInfoService()
		{
		}

		public string Url { get { return "/mastercup"; } }
		public WaitForResponse<MastercupInfoService, MastercupInfoService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MastercupInfoService, MastercupInfoService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MastercupInfoService Spawn()
		{
			return ProtocolServicePool.Spawn<MastercupInfoService>();
		}
	}
}
