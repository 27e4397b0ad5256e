/*
 * Sends a skill id and a target buff id, with Url fixed at "/partner/skillUpActiveBuff", and
 * receives the resulting UserPartnerSkill. The flow is Spawn, fill Context, then Request, which
 * forwards this service and Context to NetworkService.Request.
 */
using DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReleaseActiveSkillBuffService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/partner/skillUpActiveBuff"; }
        }

        public WaitForResponse<ReleaseActiveSkillBuffService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ReleaseActiveSkillBuffService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ReleaseActiveSkillBuffService Spawn()
        {
            return ProtocolServicePool.Spawn<ReleaseActiveSkillBuffService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			/// <summary>
			/// Both ids are 0 on a new Context and are sent as they are; nothing on this side
			/// checks them.
			/// </summary>
			public int skill_id;		// 재료인 스킬 인덱스
			public int skill_buff_id;	// 타겟 스킬 버프 인덱스
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public UserPartnerSkill user_skill;         //! 유저 스킬.
        }
    }
}
