/*
 * Row type for tutorial rewards, holding reward type, index and count arrays plus an event name.
 * The rows sit in a static int-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_TutorialReward : BaseTable
	{
		public int Index;
		public int TutorialIndex;
		public int[] RewardType;
		public int[] RewardIndex;
		public int[] RewardCount;
		public String EventName;

		public tb_TutorialReward() { }

		//attribute
		public static Dictionary<int, tb_TutorialReward>.ValueCollection Objects
		{
			// A live view of Manager's values.
			get { return Manager.Values; }
		}

		public static tb_TutorialRewardManager Manager = new tb_TutorialRewardManager();
	}

	public class tb_TutorialRewardManager : Dictionary<int, tb_TutorialReward>
	{
		public tb_TutorialRewardManager() { }

		public tb_TutorialReward GetItemByIndex(int index)
		{
			// A missing key gives null rather than an exception.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
