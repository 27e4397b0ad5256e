/*
 * Resolves a caught fish by selling it for mileage through "/fishing/sell", as the alternative to
 * putting it in the aquarium. Its RequestContext declares no fields of its own, so nothing beyond
 * RequestContextBase is set before Request. The response carries only the updated player.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    // 받은 물고기 실패 처리 (마일리지로 판매)
    public class CaughtFishSellService : ProtocolServiceBase
    {
        public CaughtFishSellService.RequestContext Context = new CaughtFishSellService.RequestContext();

        public string Url { get { return "/fishing/sell"; } }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;  // 플레이어 정보
        }

        public WaitForResponse<CaughtFishSellService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<CaughtFishSellService, ResponseContext>(this, Context, _showIndicator);
        }

        static public CaughtFishSellService Spawn()
        {
            return ProtocolServicePool.Spawn<CaughtFishSellService>();
        }
    }
}
