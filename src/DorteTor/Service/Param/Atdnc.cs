/*
 * One Atdnc entry: index, id, count, and a reward given by type, index and count.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Atdnc
	{
		public int index;
		public string id;
		public int count;
		public int reward_type;
		public int reward_index;
		public int reward_count;
	}
}
