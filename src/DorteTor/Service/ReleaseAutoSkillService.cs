/*
 * Raises an auto skill, with Url fixed at "/partner/skillUpAuto", using a skill index and a
 * material partner index. Request forwards the filled Context through NetworkService.Request. The
 * response returns the upgraded skill, Player data, granted items and partner inventory.
 */
using 
DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReleaseAutoSkillService : ProtocolServiceBase
    {
		public string Url
		{
			get { return "/partner/skillUpAuto"; }
		}

		public WaitForResponse<ReleaseAutoSkillService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ReleaseAutoSkillService, ResponseContext>(this, Context, _showIndicator);
		}

		public static ReleaseAutoSkillService Spawn()
		{
			return ProtocolServicePool.Spawn<ReleaseAutoSkillService>();
		}

		[System.Serializable]
		public class RequestContext : RequestContextBase
		{
			public int skill_idx;		//! 재료인 스킬 인덱스
			/// <summary>
			/// Unlike ReleaseActiveSkillService, this request also names a partner; if left unset,
			/// it is sent as 0.
			/// </summary>
			public int partner_idx;		//! 재료 파트너 인덱스
		}

		public RequestContext Context = new RequestContext();

		[System.Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public UserPartnerSkill user_skill;         //! 스킬업된 스킬 정보
			public Player player;						//! 골드 정보
			public List<Item> items;					//! 지급된 아이템
			public List<PartnerInven> partner_inven;	//! 재료 파트너 정보
		}
	}
}
