using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    /// <summary>
    /// Reads one season's ranking page with the player's own entry.
    /// </summary>
    public class RankingSeasonInfoService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public RankingSeasonInfoService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        /// <summary>
        /// The indicator defaults to on.
        /// </summary>
        public WaitForResponse<RankingSeasonInfoService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RankingSeasonInfoService, ResponseContext>(this, Context, _showIndicator);
        }

        /// <summary>
        /// Pooled; reset all three paging fields.
        /// </summary>
        public static RankingSeasonInfoService Spawn()
        {
            return ProtocolServicePool.Spawn<RankingSeasonInfoService>();
        }

        private static readonly string URL = "/ranking/season";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// 0 requests the current season; other values follow the codes in the comment.
            /// </summary>
            public int season_idx;          // 랭킹 시즌 인덱스 (-1:이전 시즌, 0:현재 시즌, 1 이상:그 이전 시즌)
            public int first_rank;          // 요청할 랭킹 범위 최소 값
            /// <summary>
            /// With first_rank, selects a window, e.g. first_rank 11 and count 10 for the second
            /// page of ten.
            /// </summary>
            public int count;               // 요청할 랭킹 개수
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<RankingSeason> seasons;     // 서버에 존재하는 시즌 정보
            /// <summary>
            /// May differ from the requested value; read the season from here.
            /// </summary>
            public int season_idx;                  // 응답한 시즌 인덱스 (0:현재 시즌, 1이상:이후 시즌)
            public List<Ranking> rankings;          // 랭킹 데이터
            public Ranking player_rank;             // 플레이어 랭킹
            public bool player_reward_received;     // 플레이어가 보상을 수령한 적이 있는 지 체크
            /// <summary>
            /// -1 is a special case; any other value indexes rankings.
            /// </summary>
            public int player_rank_index;           // 플레이어 랭킹 인덱스 (0 ~ rankings.Count, -1일 경우 이전 시즌의 revive_rank_pos를 참조)
            /// <summary>
            /// Its meaning is set by the server; nothing here reads it.
            /// </summary>
            public int next_rank;
        }
    }
}
