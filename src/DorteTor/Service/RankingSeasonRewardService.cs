/*
 * Requests the reward for one ranking season at "/ranking/season/reward", naming the season by
 * season_idx, and receives a single RankRewardRecord. Spawn an instance, set season_idx, then call
 * Request, which forwards this instance, Context and the indicator flag to NetworkService.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class RankingSeasonRewardService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public RankingSeasonRewardService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<RankingSeasonRewardService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RankingSeasonRewardService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RankingSeasonRewardService Spawn()
        {
            return ProtocolServicePool.Spawn<RankingSeasonRewardService>();
        }

        private static readonly string URL = "/ranking/season/reward";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int season_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// The record carries the rank range and the reward lists that apply to it.
            /// </summary>
            public RankRewardRecord rank_reward;
        }
    }
}
