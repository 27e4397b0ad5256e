/*
 * Row type for stage penalties, where each row carries a level span and several decrement amounts.
 * The rows live in a static int-keyed dictionary with a lookup that returns null for an absent
 * key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_StagePenality : BaseTable
	{
		public int Index;
		public int MinLevel;
		public int MaxLevel;
		public int CoinDec;
		public int XpDec;
		public int RankpointDec;
		public int FightingAffectionDec;
		public int FishPresentAffectionDec;
		public int FishbowlPointDec;

		public tb_StagePenality() { }

		//attribute
		public static Dictionary<int, tb_StagePenality>.ValueCollection Objects
		{
			// A live view over Manager's values.
			get { return Manager.Values; }
		}

		public static tb_StagePenalityManager Manager = new tb_StagePenalityManager();
	}

	public class tb_StagePenalityManager : Dictionary<int, tb_StagePenality>
	{
		public tb_StagePenalityManager() { }

		public tb_StagePenality GetItemByIndex(int index)
		{
			// Returns null instead of throwing.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
