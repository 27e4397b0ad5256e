/*
 * Fetches collection data from "/clctn" with no request fields of its own and returns three lists:
 * caught fish, per-species records and achievements. Spawn, then call Request; nothing in Context
 * needs setting first.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 도감 업적 정보
	public class CollectionInfoService : ProtocolServiceBase
	{
		public CollectionInfoService.RequestContext Context = new CollectionInfoService.RequestContext();

		public string Url { get { return "/clctn"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<CaughtFish> caught_fishes;  // 유저 잡은 물고기 정보
			public List<FishWRPInfo> fish_wrps;  // 어종별 기록 정보
			/// <summary>
			/// Entries are the same FishCollection type that CollectionRewardService returns singly
			/// after a reward claim.
			/// </summary>
			public List<FishCollection> collections;  // 업적 정보
		}

		public WaitForResponse<CollectionInfoService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CollectionInfoService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CollectionInfoService Spawn()
		{
			return ProtocolServicePool.Spawn<CollectionInfoService>();
		}
	}
}
