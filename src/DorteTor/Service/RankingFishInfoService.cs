/*
 * Looks up ranking data for one fish species at "/ranking/fish". The request names the species by
 * fish_idx. The response also returns a fish_idx, along with a FishRecordFull record and the
 * player's own maximum catch length. Spawn an instance, set fish_idx, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class RankingFishInfoService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public RankingFishInfoService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<RankingFishInfoService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RankingFishInfoService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RankingFishInfoService Spawn()
        {
            return ProtocolServicePool.Spawn<RankingFishInfoService>();
        }

        private static readonly string URL = "/ranking/fish";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int fish_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Comparing this with the requested fish_idx matches a reply to its request.
            /// </summary>
            public int fish_idx;                    // 물고기 종류 인덱스
            public FishRecordFull record;           // 랭킹 정보
            public int player_max_length;           // 내가 잡은 최대 길이
        }
    }
}
