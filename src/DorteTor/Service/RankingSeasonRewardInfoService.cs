/*
 * Fetches the whole season reward table from "/ranking/season/reward/info". The request has no
 * fields. The response lists RankRewardRecord entries, each a rank type, a min to max rank range,
 * and separate lists of reward types, indices and counts. Spawn an instance, then call Request.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class RankingSeasonRewardInfoService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public RankingSeasonRewardInfoService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<RankingSeasonRewardInfoService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RankingSeasonRewardInfoService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RankingSeasonRewardInfoService Spawn()
        {
            return ProtocolServicePool.Spawn<RankingSeasonRewardInfoService>();
        }

        private static readonly string URL = "/ranking/season/reward/info";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// The three reward lists in each record are separate fields, so nothing in this type
            /// ties their lengths together.
            /// </summary>
            public List<RankRewardRecord> rank_rewards;
        }
    }
}
