/*
 * Row type for stack-boost ranges. Its static Manager and Objects hold tb_StackBoostInfoEx rows
 * rather than this class, so lookups return that type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_StackBoostInfo : BaseTable
	{
		public int Index;
		public int StackCountMin;
		public int StackCountMax;
		public int DamageRatio;

		public tb_StackBoostInfo() { }

		//attribute
		public static Dictionary<int, tb_StackBoostInfoEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}

		public static tb_StackBoostInfoManager Manager = new tb_StackBoostInfoManager();
	}

	public class tb_StackBoostInfoManager : Dictionary<int, tb_StackBoostInfoEx>
	{
		public tb_StackBoostInfoManager() { }

		/// <summary>
		/// Returns null when no row has this key.
		/// </summary>
		public tb_StackBoostInfoEx GetItemByIndex(int index)
		{
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
