/*
 * Uses a partner cheer through "/partner/cheerUse", sending the cheer id and partner index and
 * receiving the updated user cheer state. Spawn an instance, set both Context fields, then call
 * Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    // 파트너 칭찬 사용
    public class CheerUseService : ProtocolServiceBase
    {
        public CheerUseService.RequestContext Context = new CheerUseService.RequestContext();

        public string Url { get { return "/partner/cheerUse"; } }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// The name is cheer_id, not cheer_idx as in the cheer-up request, so code filling this
            /// request must use this exact name.
            /// </summary>
            public int cheer_id;  // 파트너 칭찬 인덱스
            public int partner_idx;  // 파트너 의상 인덱스
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public UserPartnerCheer user_cheer;  // 유저 파트너 칭찬 정보
        }

        public WaitForResponse<CheerUseService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<CheerUseService, ResponseContext>(this, Context, _showIndicator);
        }

        static public CheerUseService Spawn()
        {
            return ProtocolServicePool.Spawn<CheerUseService>();
        }
    }
}
