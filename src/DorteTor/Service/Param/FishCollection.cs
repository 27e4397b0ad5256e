/*
 * A collection using CollectionFishInfo, with complete_time and reward_time as strings, unlike
 * Collection's DateTime.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class FishCollection
	{
		public int index;
		public string name;
		public int type;
		public List<CollectionFishInfo> fishes;
		public bool complete;
		public string complete_time;
		public bool rewarded;
		public string reward_time;
	}
}
