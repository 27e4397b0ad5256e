/*
 * Resolves a caught fish by putting it into the aquarium, calling "/fishing/put". RequestContext
 * declares no fields of its own, so callers Spawn and then call Request directly. The response
 * returns the updated player, the fish and the aquarium state.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 받은 물고기 실패 처리 (수족관에 넣기) 
	public class CaughtFishPutService : ProtocolServiceBase
	{
		public CaughtFishPutService.RequestContext Context = new CaughtFishPutService.RequestContext();

		public string Url { get { return "/fishing/put"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Player player;  // 플레이어 정보
			public Fish fish;  // 물고기 정보
			public Aquarium aquarium;  // active 물고기 정보
		}

		public WaitForResponse<CaughtFishPutService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CaughtFishPutService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CaughtFishPutService Spawn()
		{
			return ProtocolServicePool.Spawn<CaughtFishPutService>();
		}
	}
}
