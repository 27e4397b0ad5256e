using DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    /// <summary>
    /// Claims the clear reward for one stage.
    /// </summary>
    public class StageClearRewardService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/stage/clear/reward"; }
        }

        public WaitForResponse<StageClearRewardService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<StageClearRewardService, ResponseContext>(this, Context, _showIndicator);
        }

        public static StageClearRewardService Spawn()
        {
            return ProtocolServicePool.Spawn<StageClearRewardService>();
        }

        /// <summary>
        /// stage_idx is the stage that was cleared. StageSelectService's clear_rewarded shows
        /// whether the reward has already been taken.
        /// </summary>
        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int stage_idx;   //! 스테이지 index
		}

        public RequestContext Context = new RequestContext();

        /// <summary>
        /// Each reward_* field lists only what this claim granted. player already includes the
        /// added experience, so do not add reward_exp to it again.
        /// </summary>
        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;					//! 플레이어 경험치 정보 포함 업데이트 정보
			public Currency reward_currencies;		//! 클리어 보상으로 지급된 재화 정보
			public int reward_exp;					//! 클리어 보상으로 지급된 경험치 정보
			public List<Item> reward_items;			//! 클리어 보상으로 지급된 아이템 정보 목록
			public List<PartnerInven> reward_partner_invens; //! 클리어 보상으로 지급된 파트너 목록
			/// <summary>
			/// Gifts are reported separately from items and partners.
			/// </summary>
			public List<Gift> reward_gifts;                  //! 클리어 보상으로 지급된 GIFT 목록
        }
    }
}
