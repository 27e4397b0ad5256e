/*
 * A collection with its fish list and flags; unlike FishCollection, reward_time here is a
 * DateTime, not a string.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Collection
	{
		public int index;
		public string name;
		public int type;

		public List<CollectionFish> fishes;
		public bool complete;
		public bool rewarded;
		public DateTime reward_time;
	}
}
