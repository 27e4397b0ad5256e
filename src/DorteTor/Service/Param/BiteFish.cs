/*
 * Pairs a nested BiteFishInfo with is_predator, held as an int, plus bait and stage indexes.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class BiteFish
	{
		public int is_predator;
		public int bait_fish_idx;
		public BiteFishInfo bite_fish;
		public int stage_idx;
	}
}
