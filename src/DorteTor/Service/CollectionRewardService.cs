/*
 * Claims the reward for one collection achievement via "/clctn/reward", sending its index and
 * receiving that single FishCollection back. Spawn, set Context.collection_idx, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CollectionRewardService : ProtocolServiceBase
	{
		public CollectionRewardService.RequestContext Context = new CollectionRewardService.RequestContext();

		public string Url { get { return "/clctn/reward"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Defaults to zero when unassigned, and zero is then what the server receives.
			/// </summary>
			public int collection_idx;  // accompli idx
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public FishCollection collection;  // accompli
		}

		public WaitForResponse<CollectionRewardService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CollectionRewardService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CollectionRewardService Spawn()
		{
			return ProtocolServicePool.Spawn<CollectionRewardService>();
		}
	}
}
