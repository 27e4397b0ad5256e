using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    /// <summary>
    /// Uses explicit Request and Response bodies instead of the WaitForResponse pattern, and hits
    /// the same URL as PartnerReadBitingService.
    /// </summary>
    public class PartnerFishCollectionService : ProtocolServiceBase
    {
        /// <summary>
        /// Both bodies live for the object's lifetime; ResponseBody is replaced when the network
        /// layer assigns ResponseObject.
        /// </summary>
        public Request      RequestBody = new Request();
        public Response     ResponseBody = new Response();

        public string Url
        {
            get { return URL; }
        }

        public RequestContextBase RequestObject
        {
            get { return RequestBody; }
        }

        public ResponseContextBase ResponseObject
        {
            get { return ResponseBody; }
            // The "as" cast leaves ResponseBody null if the assigned object is not a Response.
            set { ResponseBody = value as Response; }
        }

        /// <summary>
        /// Tells the network layer which type to deserialize into.
        /// </summary>
        public Type ResponseType
        { 
            get { return typeof(Response); }
        }

        private static readonly string URL = "/partner/readfishing";

        [Serializable]
        public class Request : RequestContextBase
        {
            /// <summary>
            /// This name is camelCase, unlike the snake_case keys elsewhere; it is sent exactly as
            /// written.
            /// </summary>
            public int stageIdx;
        }

        [Serializable]
        public class Response : ResponseContextBase
        {
            /// <summary>
            /// A flat record; the three item slots are numbered fields rather than a list.
            /// </summary>
            public int idx;             // 어항 데이터 PK
            public int user_idx;        // 유저 인덱스
            public int stage_idx;       // 스테이지 지역 인덱스
            public int fish_index;      // 파트너가 잡은 물고기 인덱스
            public int grade;           // 물고기 등급
            public int size;            // 크기
            public int exp;             // 획득한 경험치
            public int plus_exp;        // 추가 경험치
            public int coin;            // 보상 - 골드
            public int plus_coin;       // 보상 추가 - 골드
            public int partner_idx;     // 파트너 IDX
            public int cost_data;       //물고기 낚시 행동력, 행동 갯수
            /// <summary>
            /// Slots 1 to 3 are parallel groups of type, index and count; a slot may be unused.
            /// </summary>
            public int item_type1;      //물고기 아이템 타입(파트너 요리/ 경험치 증가 물품/ 파트너팀 재료)
            public int item_idx1;       //얻은 파트너 요리/ 경험치 증가 물품/ 파트너팀 재료 종류
            public int item_count1;     //얻은 파트너 요리/ 경험치 증가 물품/ 파트너팀 재료 갯수
            public int item_type2;      //물고기 아이템 타입2(파트너 요리/ 경험치 증가 물품/ 파트너팀 재료)
            public int item_idx2;       //얻은 파트너 요리2 종류
            public int item_count2;     //얻은 파트너 요리2 개수
            public int item_type3;      //물고기 아이템 타입(파트너 요리/ 경험치 증가 물품/ 파트너팀 재료)
            public int item_idx3;       //얻은 파트너 요리3 종류
            public int item_count3;     //얻은 파트너 요리3 개수
            /// <summary>
            /// Raw time strings, not parsed here.
            /// </summary>
            public string start_time;   // 시작 시간
            public string end_time;     // 종료 시간
        }
    }
}
