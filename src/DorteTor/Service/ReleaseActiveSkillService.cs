/*
 * Posts one skill index, with Url fixed at "/partner/skillUpActive". The reply brings back the
 * updated user skill, refreshed Player data, granted items and partner inventory entries. Callers
 * Spawn, set Context.skill_idx, then await Request, which hands both to NetworkService.Request.
 */
using 
DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReleaseActiveSkillService : ProtocolServiceBase
    {
		public string Url
		{
			get { return "/partner/skillUpActive"; }
		}

		/// <summary>
		/// The indicator flag defaults to true and is passed straight through together with this
		/// instance and Context.
		/// </summary>
		public WaitForResponse<ReleaseActiveSkillService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ReleaseActiveSkillService, ResponseContext>(this, Context, _showIndicator);
		}

		public static ReleaseActiveSkillService Spawn()
		{
			return ProtocolServicePool.Spawn<ReleaseActiveSkillService>();
		}

		[System.Serializable]
		public class RequestContext : RequestContextBase
		{
            public int skill_idx;		//! 재료인 스킬 인덱스
		}

		public RequestContext Context = new RequestContext();

		[System.Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public UserPartnerSkill user_skill;         //! 유저 스킬. 	
			public Player player;						//! 나의 정보, 사용한 재화를 갱신 시켜준다.
			public List<Item> items;					//! 지급된 아이템
			public List<PartnerInven> partner_inven;	//! 룰렛 스킬 보상
		}
	}
}
