/*
 * Holds a fish_idx, a nested FishRecord as world_record, and player_max_length.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class FishWRPInfo
	{
		public int fish_idx;
		public FishRecord world_record;
		public int player_max_length;
	}
}
