/*
 * Two int values, max_fish_growth_time_decre and max_fish_growth_coin_incre, read by field name.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class AquariumEffectsInfo
	{
		public int max_fish_growth_time_decre;
		public int max_fish_growth_coin_incre;		
	}
}
