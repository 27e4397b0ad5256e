/*
 * Row type for the retry table, with a static int-keyed dictionary of rows and a lookup that
 * yields null for a missing key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_Retry : BaseTable
	{
		public int Index;
		public int[] CostIndex;
		public int[] CostCount;
		public int[] DecState;

		public tb_Retry() { }

		//attribute
		public static Dictionary<int, tb_Retry>.ValueCollection Objects
		{
			// A live view of Manager's values, so rows added later appear here too.
			get { return Manager.Values; }
		}

		public static tb_RetryManager Manager = new tb_RetryManager();
	}

	public class tb_RetryManager : Dictionary<int, tb_Retry>
	{
		public tb_RetryManager() { }

		public tb_Retry GetItemByIndex(int index)
		{
			// Returns null instead of throwing KeyNotFoundException.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
