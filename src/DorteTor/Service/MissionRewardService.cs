/*
 * Sends mission_idx to /mission/reward. The reply returns the updated mission and player, and
 * splits what was granted into currencies, exp, items, partner inventory, gifts and supply boxes.
 * It also returns next_mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class MissionRewardService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int mission_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Mission mission;
			public Param.Player player;
			public Param.Currency reward_currencies;
			public int reward_exp;
			public List<Param.Item> reward_items;
			public List<Param.PartnerInven> reward_partner_invens;
			public List<Param.Gift> reward_gifts;
			public List<Param.SupplyBox> reward_supply_boxes;
			/// <summary>
			/// Kept separate from mission, so one reply carries both the finished entry and the
			/// following one.
			/// </summary>
			public Param.Mission next_mission;
		}

		public MissionRewardService()
		{
		}

		public string Url { get { return "/mission/reward"; } }
		public WaitForResponse<MissionRewardService, MissionRewardService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<MissionRewardService, MissionRewardService.ResponseContext>(this, Context, _showIndicator);
		}

		public static MissionRewardService Spawn()
		{
			return ProtocolServicePool.Spawn<MissionRewardService>();
		}
	}
}
