/*
 * Same fields as ReleaseAutoSkillService, with Url fixed at "/partner/skillUpPassive". After Spawn
 * the caller sets skill_idx and partner_idx on Context, and Request hands both to
 * NetworkService.Request. The reply carries the user skill, Player, granted items and partner
 * inventory list.
 */
using 
DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReleasePassiveSkillService : ProtocolServiceBase
    {
		public string Url
		{
			get { return "/partner/skillUpPassive"; }
		}

		/// <summary>
		/// Returns the typed wait handle, so the caller reads a
		/// ReleasePassiveSkillService.ResponseContext from it.
		/// </summary>
		public WaitForResponse<ReleasePassiveSkillService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ReleasePassiveSkillService, ResponseContext>(this, Context, _showIndicator);
		}

		public static ReleasePassiveSkillService Spawn()
		{
			return ProtocolServicePool.Spawn<ReleasePassiveSkillService>();
		}

		[System.Serializable]
		public class RequestContext : RequestContextBase
		{
			public int skill_idx;		//! 재료인 스킬 인덱스
			public int partner_idx;		//! 재료 파트너 인덱스
		}

		public RequestContext Context = new RequestContext();

		[System.Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public UserPartnerSkill user_skill;         //! 유저 스킬.	
			public Player player;						//! 골드, 프리미엄 재화 반영
			public List<Item> items;					//! 지급된 아이템
			public List<PartnerInven> partner_inven;	//! 스킬을 가진 파트너 정보			
		}
	}
}
