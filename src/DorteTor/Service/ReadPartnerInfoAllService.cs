/*
 * Fetches all partner-related data in one call, with Url fixed at "/partner/partnerinfoAll". Spawn
 * yields an instance, and Request sends its empty Context through NetworkService.Request. The
 * response bundles partner status, inventory, cheer group, skill, costume and fishbowl placement
 * lists with a single int counter.
 */
using 
System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReadPartnerInfoAllService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/partner/partnerinfoAll"; }
        }

        /// <summary>
        /// Returns the WaitForResponse handle from NetworkService.Request typed to this service and
        /// ResponseContext, so the caller reads the seven fields from that handle's result.
        /// </summary>
        public WaitForResponse<ReadPartnerInfoAllService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ReadPartnerInfoAllService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ReadPartnerInfoAllService Spawn()
        {
            return ProtocolServicePool.Spawn<ReadPartnerInfoAllService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {

        }

        /// <summary>
        /// RequestContext declares no fields of its own, so nothing needs to be filled in before
        /// Request.
        /// </summary>
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<Param.Partner> partner_status; // 파트너 상태 정보
            public int partenr_bag_filled; // 파트너 조각 증가율
            public List<Param.PartnerInven> partner_inven; // 파트너 정보
            public List<Param.UserPartnerCheer> user_cheer; // 유저 파트너 응원단
            public List<Param.UserPartnerSkill> user_skill; // 파트너 스킬 (응원단에 있는 스킬)
            public List<Param.Costume> user_costume; // 파트너 코스튬
            public List<Param.UserPartnerFishBowl> user_fishbowl; // 미니파트너 위치 저장 정보
        }
    }
}
