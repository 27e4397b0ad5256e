/*
 * Sends user_fish_idx to /fishTank/lock and receives the affected fish as a single Param.Fish,
 * whose is_lock field holds its lock state. Spawn gives a pooled instance.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class LockFishTankService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Must be set before Request; its default is 0.
			/// </summary>
			public int user_fish_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Fish fish;
		}

		public LockFishTankService()
		{
		}

		public string Url { get { return "/fishTank/lock"; } }
		public WaitForResponse<LockFishTankService, LockFishTankService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<LockFishTankService, LockFishTankService.ResponseContext>(this, Context, _showIndicator);
		}

		public static LockFishTankService Spawn()
		{
			return ProtocolServicePool.Spawn<LockFishTankService>();
		}
	}
}
