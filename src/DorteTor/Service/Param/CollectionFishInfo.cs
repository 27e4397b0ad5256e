/*
 * The same three fields as CollectionFish, used in FishCollection's list.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class CollectionFishInfo
	{
		public int fish_idx;
		public bool caught;
		public int size;
	}
}
