/*
 * Same request and response shape as ReleaseActiveSkillBuffService, but with Url fixed at
 * "/partner/skillUpAutoBuff". A spawned instance sends skill_id and skill_buff_id through
 * NetworkService.Request, and the response carries only the updated UserPartnerSkill.
 */
using DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReleaseAutoSkillBuffService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/partner/skillUpAutoBuff"; }
        }

        public WaitForResponse<ReleaseAutoSkillBuffService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ReleaseAutoSkillBuffService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ReleaseAutoSkillBuffService Spawn()
        {
            return ProtocolServicePool.Spawn<ReleaseAutoSkillBuffService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			public int skill_id;		// 재료인 스킬 인덱스
			public int skill_buff_id;	// 타겟 스킬 버프 인덱스
        }

        /// <summary>
        /// Context is a public field, so callers write both ids directly on it after Spawn and
        /// before Request.
        /// </summary>
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public UserPartnerSkill user_skill;         //! 유저 스킬.
        }
    }
}
