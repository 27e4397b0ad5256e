/*
 * Reads stage information with an empty request, with Url fixed at "/stage/select". The response
 * gives a list of stage indices plus StageExtraInfo entries. Each entry bundles one stage's best
 * fish records, retry info, predator rate info, star count and clear reward flag.
 */
using 
DorteTor.Service.Param;
using System.Collections.Generic;

namespace DorteTor.Service
{
    public class StageSelectService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/stage/select"; }
        }

        public WaitForResponse<StageSelectService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<StageSelectService, ResponseContext>(this, Context, _showIndicator);
        }

        public static StageSelectService Spawn()
        {
            return ProtocolServicePool.Spawn<StageSelectService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public List<int> stage_idxes; // 스테이지 정보
			/// <summary>
			/// Each entry carries its own stage_idx, and that field is what links it to a stage.
			/// </summary>
			public List<StageExtraInfo> stage_extras;
        }

        [System.Serializable]
        public class StageExtraInfo
        {
            public int stage_idx; // 스테이지 정보
			public List<FishWRPInfo> fish_wrps; // 잡은 물고기의 최고 정보
			public RetryInfo retry_info; // 남은 재도전 정보
			public PredatorRateInfo predator_rate; // 가봉, 대왕 어종 등장 확률 업 정보
			public int star_count; // 스테이지 별 개수
			/// <summary>
			/// This is held as an int rather than a bool, so callers compare it against a number.
			/// </summary>
			public int clear_rewarded; // 클리어 보상 유무
        }
    }
}
