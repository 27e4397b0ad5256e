/*
 * A mission's type, group_idx, mission_idx, state and count, all ints.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Mission
	{
		public int type;
		public int group_idx;
		public int mission_idx;
		public int state;
		public int count;
	}
}
