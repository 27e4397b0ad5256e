/*
 * A master cup with id, name, type, a min_level to max_level range, fish and stage, plus the
 * player's join, rank and reward state.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class MasterCup
	{
		public int index;
		public int mastercup_id;
		public string name;
		public int mastercup_type;
		public int min_level;
		public int max_level;
		public int fish_index;
		public int stage;
		public bool player_joined;
		public Ranking player_rank;
		public bool player_reward_received;
		public int player_reward_index;
	}
}
