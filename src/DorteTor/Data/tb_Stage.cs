/*
 * Row type for stages, with map, fish, cost and reward fields. The rows are kept in a static
 * dictionary keyed by int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_Stage : BaseTable
	{
		public int Index;
		public string MapName;
		public string StageName;
		public int MapId;
		public int CheckStageEnd;
		public int StageId;
		public int StageType;
		public string Flag;
		/// <summary>
		/// Array fields are populated per row and may differ in length between rows.
		/// </summary>
		public int[] FishIndex;
		public int CostHook;
		public double[] MapPointPosition;
		public int TierMatch;
		public int FinalFinGroupMatch;
		public int RewardType;
		public int RewardIndex;
		public int RewardCount;
		public String EventName;
		public int UpdateType;

		public tb_Stage() { }

		//attribute
		public static Dictionary<int, tb_Stage>.ValueCollection Objects
		{
			// A live view of Manager's values.
			get { return Manager.Values; }
		}

		public static tb_StageManager Manager = new tb_StageManager();
	}

	public class tb_StageManager : Dictionary<int, tb_Stage>
	{
		public tb_StageManager() { }

		public tb_Stage GetItemByIndex(int index)
		{
			// A missing key yields null.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
