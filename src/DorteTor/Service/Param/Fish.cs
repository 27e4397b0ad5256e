/*
 * One fish record with aquarium_idx, fish_idx, rarity, length, stage, coin, max_growth_coin and
 * is_lock, plus start, max and creation times kept as strings.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Fish
	{
		public int idx;
		public int aquarium_idx;
		public int fish_idx;
		public int fish_rarity;
		public int fish_length;
		public int stage_idx;
		public int coin;
		public int max_growth_coin;
		public bool is_lock;
		public string start_time;
		public string max_time;
		public string created;
	}
}
