/*
 * Row type for tiers, holding unlock level, cost and penalty level. The rows are kept in a static
 * int-keyed dictionary with a null-returning lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_Tier : BaseTable
	{
		public int Index;
		public int UnlockLv;
		public int UnlockCostIndex;
		public int UnlockCostCount;
		public int UnlockBan;
		public int StagePenaltyLevel;

		public tb_Tier() { }

		//attribute
		public static Dictionary<int, tb_Tier>.ValueCollection Objects
		{
			// A live view of Manager's values.
			get { return Manager.Values; }
		}

		public static tb_TierManager Manager = new tb_TierManager();
	}

	public class tb_TierManager : Dictionary<int, tb_Tier>
	{
		public tb_TierManager() { }

		public tb_Tier GetItemByIndex(int index)
		{
			// A missing key yields null.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
