/*
 * Sends user_fish_idx together with cur_aquarium_idx and new_aquarium_idx to /fishTank/moveFish.
 * The reply returns the fish and the full aquarium list, so both aquariums' counts can be
 * refreshed from one response.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MoveFishService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int user_fish_idx;
			/// <summary>
			/// All three indexes default to 0 if they are not set.
			/// </summary>
			public int cur_aquarium_idx;
			public int new_aquarium_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Fish fish;
			public List<Param.Aquarium> aquariums;
		}

		public MoveFishService()
		{
		}

		public string Url { get { return "/fishTank/moveFish"; } }
		public WaitForResponse<MoveFishService, MoveFishService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MoveFishService, MoveFishService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MoveFishService Spawn()
		{
			return ProtocolServicePool.Spawn<MoveFishService>();
		}
	}
}
