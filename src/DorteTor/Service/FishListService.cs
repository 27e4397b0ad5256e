/*
 * Lists the fish in one tank by sending an aquarium index to "/fishTank" and receiving the fishes
 * list. Spawn, set Context.aquarium_idx, then call Request.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 수족관 물고기 정보
	public class FishListService : ProtocolServiceBase
	{
		public FishListService.RequestContext Context = new FishListService.RequestContext();

		public string Url { get { return "/fishTank"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Zero is sent if this is never assigned.
			/// </summary>
			public int aquarium_idx;  // 수조 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<Fish> fishes;
		}

		public WaitForResponse<FishListService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<FishListService, ResponseContext>(this, Context, _showIndicator);
		}

		static public FishListService Spawn()
		{
			return ProtocolServicePool.Spawn<FishListService>();
		}
	}
}
