/*
 * A caught fish entry with index, stage, rarity, length, caught_count and a nested FishRecord.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class CaughtFish
	{
		public int fish_idx;
		public int stage_idx;
		public int fish_rarity;
		public int fish_length;
		public FishRecord record;
		public int caught_count;
	}
}
