using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class FishingSuccService : ProtocolServiceBase
    {
        /// <summary>
        /// Set fish_deal and fgt_dur before Request.
        /// </summary>
        public FishingSuccService.RequestContext Context = new FishingSuccService.RequestContext();

        public string Url { get { return "/fishing/succ"; } }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// The fish size is sent as an int under the key fish_deal.
            /// </summary>
            public int fish_deal;  // 물고기 크기
            /// <summary>
            /// The fight time is given in whole seconds.
            /// </summary>
            public int fgt_dur;  // 낚시 소요 시간(초)
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// The success response shares the predator fields with FishingFailService.
            /// </summary>
            public PredatorRateInfo predator_rate;  // 낚시터 포식, 포식을 목격 정보
            public Player player;  // 플레이어 정보
            public Partner partner_status;  // 파트너 정보
            /// <summary>
            /// Partner experience gained, separate from partner_status.
            /// </summary>
            public int partner_exp;
            /// <summary>
            /// The drop fields hold everything gained from this catch, and any of the lists may be
            /// empty.
            /// </summary>
            public Currency drop_currencies;  // 획득 마일리지
            public List<Item> drop_items;  // 획득 아이템
            public List<PartnerInven> drop_partner_invens;  // 획득 파트너 의상
            public List<Gift> drop_gifts;  // 획득 파트너 선물
            public FishRecordFull world_record;  // 전체 기록
            public FishRecordFull friend_record;  // 친구 기록
            /// <summary>
            /// This is the player's best size limited to the current bait and stage.
            /// </summary>
            public int player_max_length;  // 유저의 기록 중 가장 큰 물고기 정보 (Condition: 미끼, 낚시터) 
            /// <summary>
            /// A catch can set a new record without being the best one, so the two flags are
            /// separate.
            /// </summary>
            public bool player_biting_is_new;  // 신기록 체크
            public bool player_biting_is_best;  // 최고기록 체크
            /// <summary>
            /// Filled for the deep-sea boss pull after landing.
            /// </summary>
            public AfterLandingInfo after_landing;  // 심해 보스 잡아 당기기 정보
            /// <summary>
            /// Read sudden_mission only when this flag is true.
            /// </summary>
            public bool sudden_mission_active;  // 돌발 미션 진행 상태
            public Mission sudden_mission;  // 돌발 미션 정보를 보여줄 때는 월드 인덱스만 인식해서 보여주면 됨 | 미션 완료 체크는 완료 상태 체크만 하면 됨
            /// <summary>
            /// This is a single world ranking, while mc_rankings lists the friend rankings.
            /// </summary>
            public Ranking mc_ranking_wr;  // 현재 기록 순위 정보
            public List<Ranking> mc_rankings;  // 친구 기록 순위 정보
        }

        /// <summary>
        /// The indicator flag is forwarded to NetworkService.
        /// </summary>
        public WaitForResponse<FishingSuccService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<FishingSuccService, ResponseContext>(this, Context, _showIndicator);
        }

        static public FishingSuccService Spawn()
        {
            return ProtocolServicePool.Spawn<FishingSuccService>();
        }
    }
}
