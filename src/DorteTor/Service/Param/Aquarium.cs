/*
 * One aquarium's slot_count, cur_count, extend and selected state, keyed by aquarium_idx.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Aquarium
	{
		public int aquarium_idx;
		public int slot_count;
		public int cur_count;
		public int extend;
		public bool selected;
	}
}
