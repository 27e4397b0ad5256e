/*
 * Four int fields: coin, max_growth_coin, present_partner_exp and partner_fishbowl_point.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class AfterLandingInfo
	{
		public int coin;
		public int max_growth_coin;
		public int present_partner_exp;
		public int partner_fishbowl_point;
	}
}
