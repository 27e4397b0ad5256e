/*
 * A per-fish caught flag and size; the same fields as CollectionFishInfo.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class CollectionFish
	{
		public int fish_idx;
		public bool caught;
		public int size;
	}
}
